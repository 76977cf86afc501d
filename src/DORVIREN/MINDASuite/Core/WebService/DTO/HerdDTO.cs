using System.Runtime.Serialization;

namespace DORVIREN.MINDASuite.Core.WebService.DTO
{
	/// <summary>
	/// A herd in the signed-in user's herd list.
	/// </summary>
	[DataContract]
	public class HerdDTO
	{
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string AnimalGroupBPNumber { get; set; }
		[DataMember]
		public string CustomerName { get; set; }
	}
}
