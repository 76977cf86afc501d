using SQLite;

namespace DORVIREN.MINDASuite.Core.Domain.Model
{
	/// <summary>
	/// A herd the user may see. Name is the herd's participant code.
	/// </summary>
	public class Herd
	{
		[PrimaryKey]
		public string AnimalGroupBPNumber { get; set; }
		public string Name { get; set; }
		public string CustomerName { get; set; }
	}
}
