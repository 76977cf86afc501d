using System;

namespace DORVIREN.MINDASuite.Core.Domain
{
	public static class AppConstants
	{
		public static readonly string TAG = "MINDA";

		/// <summary>
		/// The API root without a trailing slash, read from the environment variable of the same
		/// name on each use.
		/// </summary>
		public static string MINDA_API_URL
		{
			get { return Environment.GetEnvironmentVariable("MINDA_API_URL"); }
		}

		/// <summary>
		/// The MINDA web site, read from the environment variable of the same name on each use.
		/// </summary>
		public static string MINDA_WEB_URL
		{
			get { return Environment.GetEnvironmentVariable("MINDA_WEB_URL"); }
		}
	}
}
