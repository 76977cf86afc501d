using System.Collections.Generic;

namespace DORVIREN.MINDASuite.Core.Android.Services
{
	/// <summary>
	/// The app's screens above its home screen, bottom first.
	/// </summary>
	public class TaskState
	{
		public TaskState()
		{
			ActivityStack = new List<ActivityState>();
		}

		public List<ActivityState> ActivityStack { get; set; }
	}
}
