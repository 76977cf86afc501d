using System;
using Android.App;
using Android.Runtime;
using DORVIREN.MINDASuite.Core.Services;

namespace DORVIREN.MINDASuite.Core.Android
{
	/// <summary>
	/// The base of a MINDA app's Application. It resolves nothing itself: the app's bootstrapper
	/// runs after base.OnCreate, and its BuildUp fills ConnectivityService.
	/// </summary>
	public abstract class MindaApplication : Application
	{
		protected MindaApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public new IConnectivityService ConnectivityService { get; set; }

		public abstract void StartServices();

		public abstract void SuspendServices();

		public abstract void ResumeServices();
	}
}
