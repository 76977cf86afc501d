/*
 * Holds one herd's menu entry: names, group number and whether selectable.
 */
namespace DORVIREN.MINDASuite.Core.Domain.Model
{
	public class MenuHerd
	{
		public string Name { get; set; }
		public string CustomerName { get; set; }
		public string AnimalGroupBPNumber { get; set; }
		public bool IsEnabled { get; set; }
	}
}
