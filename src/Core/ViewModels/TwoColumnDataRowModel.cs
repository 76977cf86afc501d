/*
 * Labelled row carrying a second label, value and derived flag beside the first.
 */
namespace DORVIREN.MINDALookup.Core.ViewModels
{
	public class TwoColumnDataRowModel: LabelledDataRowModel
	{
		public string Label2 { get; set; }
		public string Value2 { get; set; }
		public bool Derived2 { get; set; }
	}
}
