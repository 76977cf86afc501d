using System;
using System.Threading;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDASuite.Core.Services
{
	/// <summary>
	/// A background thread wakes every given number of milliseconds and runs JustDoIt when the
	/// interval has passed since the last run (the first run comes soon after Start), or after
	/// ForceNext. It never runs while suspended, runs one at a time, and logs what a run throws.
	/// </summary>
	public abstract class BackgroundWorker
	{
		readonly string _name;
		readonly TimeSpan _interval;
		readonly int _milliseconds;
		readonly object _lock = new object();
		Thread _thread;
		bool _suspended;
		bool _forceNext;
		DateTime? _lastRun;

		public event Action Suspended;

		protected BackgroundWorker(string name, TimeSpan interval, int milliseconds)
		{
			_name = name;
			_interval = interval;
			_milliseconds = milliseconds;
		}

		public abstract void JustDoIt();

		/// <summary>
		/// Starts the thread once; later calls do nothing.
		/// </summary>
		public void Start()
		{
			lock (_lock)
			{
				if (_thread != null)
					return;
				_thread = new Thread(Loop) { IsBackground = true, Name = _name };
				_thread.Start();
			}
		}

		public void ForceNext()
		{
			lock (_lock)
			{
				_forceNext = true;
			}
		}

		public void Suspend()
		{
			lock (_lock)
			{
				_suspended = true;
			}
			var handler = Suspended;
			if (handler != null)
				handler();
		}

		public void Resume()
		{
			lock (_lock)
			{
				_suspended = false;
			}
		}

		void Loop()
		{
			while (true)
			{
				Thread.Sleep(_milliseconds);
				lock (_lock)
				{
					if (_suspended || !(_forceNext || _lastRun == null || DateTime.UtcNow - _lastRun.Value >= _interval))
						continue;
					_forceNext = false;
					_lastRun = DateTime.UtcNow;
				}
				try
				{
					JustDoIt();
				}
				catch (Exception ex)
				{
					LogHelper.Error(_name, "Run failed: " + ex);
				}
			}
		}
	}
}
