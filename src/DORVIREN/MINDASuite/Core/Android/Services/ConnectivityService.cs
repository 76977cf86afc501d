/*
 * Reports whether the device has an active network that is connected, asking the system
 * connectivity manager on each read.
 */
using Android.App;
using Android.Content;
using Android.Net;
using DORVIREN.MINDASuite.Core.Services;

namespace DORVIREN.MINDASuite.Core.Android.Services
{
	public class ConnectivityService : IConnectivityService
	{
		readonly ConnectivityManager _connectivityManager;

		public ConnectivityService()
		{
			_connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
		}

		public bool IsConnected
		{
			get
			{
				var network = _connectivityManager.ActiveNetworkInfo;
				// No active network gives null, which counts as offline.
				return network != null && network.IsConnected;
			}
		}
	}
}
