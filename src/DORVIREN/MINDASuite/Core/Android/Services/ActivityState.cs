using System.Collections.Generic;

namespace DORVIREN.MINDASuite.Core.Android.Services
{
	/// <summary>
	/// A screen to restore: its class and the string extras it is started with again.
	/// </summary>
	public class ActivityState
	{
		public ActivityState()
		{
			Data = new Dictionary<string, string>();
		}

		public string ClassFullName { get; set; }
		public Dictionary<string, string> Data { get; set; }
	}
}
