using System.Runtime.Serialization;

namespace DORVIREN.MINDASuite.Core.WebService.DTO
{
	/// <summary>
	/// The token endpoint's answer; Error is set when the request is refused.
	/// </summary>
	[DataContract]
	public class TokenDTO
	{
		[DataMember(Name = "access_token")]
		public string AccessToken { get; set; }
		[DataMember(Name = "user_id")]
		public string UserID { get; set; }
		[DataMember(Name = "display_name")]
		public string DisplayName { get; set; }
		[DataMember(Name = "error")]
		public string Error { get; set; }
	}
}
