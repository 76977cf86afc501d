namespace DORVIREN.MINDASuite.Core.Android.Utilities
{
	/// <summary>
	/// The kind of auth token an app keeps on the device account.
	/// </summary>
	public class AuthTokenType
	{
		public static readonly AuthTokenType Lookup = new AuthTokenType("nz.co.minda.lookup");

		AuthTokenType(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
