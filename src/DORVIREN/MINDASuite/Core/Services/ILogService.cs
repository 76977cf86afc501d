namespace DORVIREN.MINDASuite.Core.Services
{
	/// <summary>
	/// Where LogHelper writes; messages arrive already formatted.
	/// </summary>
	public interface ILogService
	{
		void Info(string tag, string message);
		void Verbose(string tag, string message);
		void Error(string tag, string message);
	}
}
