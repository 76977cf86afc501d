using DORVIREN.MINDASuite.Core.Services;
using Newtonsoft.Json;

namespace DORVIREN.MINDASuite.Core.Android.Services
{
	/// <summary>
	/// The screens to restore, kept as JSON in the settings so they survive a restart. Changes
	/// to Task are kept only once Save is called.
	/// </summary>
	public class ApplicationStateService
	{
		const string Key = "ApplicationState";
		readonly ISettingsService _settingsService;

		public ApplicationStateService(ISettingsService settingsService)
		{
			_settingsService = settingsService;
			var json = settingsService.GetString(Key);
			Task = json == null ? new TaskState() : JsonConvert.DeserializeObject<TaskState>(json);
		}

		public TaskState Task { get; private set; }

		public void Save()
		{
			_settingsService.SetString(Key, JsonConvert.SerializeObject(Task));
		}

		public void Clear()
		{
			Task = new TaskState();
			Save();
		}
	}
}
