/*
 * Row type adding nothing to DataRowModel; only its type distinguishes it.
 */
namespace DORVIREN.MINDALookup.Core.ViewModels
{
	public class RightColumnTitleDataRowModel: DataRowModel
	{
		public RightColumnTitleDataRowModel ()
		{
		}
	}
}
