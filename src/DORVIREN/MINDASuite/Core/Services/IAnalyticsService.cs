namespace DORVIREN.MINDASuite.Core.Services
{
	public interface IAnalyticsService
	{
		/// <summary>
		/// Fire and forget; label may be null.
		/// </summary>
		void TrackEvent(string category, string userId, string herdBPNumber, string action, string label);
	}
}
