namespace DORVIREN.MINDASuite.Core.Services
{
	/// <summary>
	/// Holds the access token; null when none is held, and setting null forgets it.
	/// </summary>
	public interface IAuthorizationTokenService
	{
		string AuthToken { get; set; }
	}
}
