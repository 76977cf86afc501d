namespace DORVIREN.MINDASuite.Core.Services
{
	/// <summary>
	/// Persistent key/value store; values survive a restart of the app.
	/// </summary>
	public interface ISettingsService
	{
		/// <summary>
		/// Null when the key has no value.
		/// </summary>
		string GetString(string key);

		/// <summary>
		/// Null removes the value.
		/// </summary>
		void SetString(string key, string value);
	}
}
