namespace DORVIREN.MINDASuite.Core.Domain
{
	/// <summary>
	/// What another app asked for when it opened this one, and how to hand control back.
	/// </summary>
	public class ExternalRequest
	{
		public int? AnimalKey { get; set; }
		public string ReturnLink { get; set; }
		public string HerdBP { get; set; }
		public string FriendlyAppName { get; set; }
	}
}
