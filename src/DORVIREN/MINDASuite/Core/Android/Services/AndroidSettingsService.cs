/*
 * Stores string settings in a private shared-preferences file, where a missing key reads as null
 * and writing null deletes the key.
 */
using Android.App;
using Android.Content;
using DORVIREN.MINDASuite.Core.Services;

namespace DORVIREN.MINDASuite.Core.Android.Services
{
	/// <summary>
	/// Settings kept in the app's shared preferences.
	/// </summary>
	public class AndroidSettingsService : ISettingsService
	{
		readonly ISharedPreferences _preferences;

		public AndroidSettingsService()
		{
			_preferences = Application.Context.GetSharedPreferences("MindaSettings", FileCreationMode.Private);
		}

		public string GetString(string key)
		{
			// A key that was never set, or was removed, gives null.
			return _preferences.GetString(key, null);
		}

		public void SetString(string key, string value)
		{
			var editor = _preferences.Edit();
			// Removing rather than storing null keeps GetString returning null for it.
			if (value == null)
				editor.Remove(key);
			else
				editor.PutString(key, value);
			// Commit writes synchronously before returning.
			editor.Commit();
		}
	}
}
