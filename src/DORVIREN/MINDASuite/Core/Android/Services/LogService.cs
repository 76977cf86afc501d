/*
 * Passes each log call to the Android log at the matching level.
 */
using Android.Util;
using DORVIREN.MINDASuite.Core.Services;

namespace DORVIREN.MINDASuite.Core.Android.Services
{
	public class LogService : ILogService
	{
		public void Info(string tag, string message)
		{
			Log.Info(tag, message);
		}

		public void Verbose(string tag, string message)
		{
			Log.Verbose(tag, message);
		}

		public void Error(string tag, string message)
		{
			Log.Error(tag, message);
		}
	}
}
