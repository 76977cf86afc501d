// Stands in for the Google Analytics tracker: writes each tracked event to the log.
using Android.Util;
using DORVIREN.MINDASuite.Core.Services;

namespace DORVIREN.MINDASuite.Core.Android.Services
{
	public class GoogleAnalyticsService : IAnalyticsService
	{
		readonly string _packageName;
		readonly string _trackerId;

		public GoogleAnalyticsService(string packageName, string trackerId)
		{
			_packageName = packageName;
			_trackerId = trackerId;
		}

		public void TrackEvent(string category, string userId, string herdBPNumber, string action, string label)
		{
			Log.Info("Analytics", string.Format("{0} {1}: category={2} action={3} label={4} user={5} herd={6}",
				_trackerId, _packageName, category, action, label, userId, herdBPNumber));
		}
	}
}
