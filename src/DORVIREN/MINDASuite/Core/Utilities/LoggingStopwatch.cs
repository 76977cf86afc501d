using System;
using System.Diagnostics;

namespace DORVIREN.MINDASuite.Core.Utilities
{
	/// <summary>
	/// Times the block it wraps and logs the elapsed time when disposed.
	/// </summary>
	public class LoggingStopwatch : IDisposable
	{
		readonly string _label;
		readonly Stopwatch _stopwatch = Stopwatch.StartNew();

		public LoggingStopwatch() : this("LoggingStopwatch")
		{
		}

		public LoggingStopwatch(string label)
		{
			_label = label;
		}

		public void Dispose()
		{
			_stopwatch.Stop();
			LogHelper.Verbose(_label, "{0} ms", _stopwatch.ElapsedMilliseconds);
		}
	}
}
