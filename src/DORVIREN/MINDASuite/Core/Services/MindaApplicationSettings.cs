namespace DORVIREN.MINDASuite.Core.Services
{
	/// <summary>
	/// The app's settings, read and written through ISettingsService on every use, so they
	/// survive a restart and every reader sees a write at once.
	/// </summary>
	public class MindaApplicationSettings
	{
		ISettingsService _settingsService;

		public MindaApplicationSettings(ISettingsService settingsService)
		{
			_settingsService = settingsService;
		}

		public string SelectedHerdBPNumber
		{
			get { return _settingsService.GetString("SelectedHerdBPNumber"); }
			set { _settingsService.SetString("SelectedHerdBPNumber", value); }
		}

		public string Username
		{
			get { return _settingsService.GetString("Username"); }
			set { _settingsService.SetString("Username", value); }
		}

		public string UserID
		{
			get { return _settingsService.GetString("UserID"); }
			set { _settingsService.SetString("UserID", value); }
		}

		public string UserDisplayName
		{
			get { return _settingsService.GetString("UserDisplayName"); }
			set { _settingsService.SetString("UserDisplayName", value); }
		}

		public bool AcceptedTermsAndConditions
		{
			get { return _settingsService.GetString("AcceptedTermsAndConditions") == bool.TrueString; }
			set { _settingsService.SetString("AcceptedTermsAndConditions", value.ToString()); }
		}
	}
}
