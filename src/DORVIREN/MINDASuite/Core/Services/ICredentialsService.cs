namespace DORVIREN.MINDASuite.Core.Services
{
	/// <summary>
	/// The signed-in user's stored credentials; Username is null or empty when none are stored.
	/// </summary>
	public interface ICredentialsService
	{
		string Username { get; }
		string Password { get; }

		/// <summary>
		/// Nulls forget the stored credentials.
		/// </summary>
		void SetCredentials(string username, string password);
	}
}
