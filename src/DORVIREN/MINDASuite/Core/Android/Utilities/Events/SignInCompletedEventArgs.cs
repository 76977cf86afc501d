using System;

namespace DORVIREN.MINDASuite.Core.Android.Utilities.Events
{
	/// <summary>
	/// BadAuth: the server refused the stored credentials. Exception: the sign-in failed otherwise.
	/// </summary>
	public class SignInCompletedEventArgs : EventArgs
	{
		public SignInCompletedEventArgs(bool badAuth, bool exception, bool success)
		{
			BadAuth = badAuth;
			Exception = exception;
			Success = success;
		}

		public bool BadAuth { get; private set; }
		public bool Exception { get; private set; }
		public bool Success { get; private set; }
	}
}
