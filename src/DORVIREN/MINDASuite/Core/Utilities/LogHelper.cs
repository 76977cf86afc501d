using System;
using DORVIREN.MINDASuite.Core.Infrastructure;
using DORVIREN.MINDASuite.Core.Services;

namespace DORVIREN.MINDASuite.Core.Utilities
{
	/// <summary>
	/// Writes through the registered ILogService, or to standard error when none is registered.
	/// The format is applied only when arguments are given, so text holding braces is safe.
	/// </summary>
	public static class LogHelper
	{
		public static void Info(string tag, string format, params object[] args)
		{
			Write('I', tag, format, args);
		}

		public static void Verbose(string tag, string format, params object[] args)
		{
			Write('V', tag, format, args);
		}

		public static void Error(string tag, string format, params object[] args)
		{
			Write('E', tag, format, args);
		}

		static void Write(char level, string tag, string format, object[] args)
		{
			var message = args != null && args.Length > 0 ? string.Format(format, args) : format;
			ILogService logService = null;
			try
			{
				logService = IoC.Resolve<ILogService>();
			}
			catch (Exception)
			{
				// No container yet, or no log service registered.
			}

			if (logService == null)
				Console.Error.WriteLine("{0}/{1}: {2}", level, tag, message);
			else if (level == 'I')
				logService.Info(tag, message);
			else if (level == 'V')
				logService.Verbose(tag, message);
			else
				logService.Error(tag, message);
		}
	}
}
