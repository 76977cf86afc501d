/*
 * Row type adding nothing to DataRowModel; only its type distinguishes it.
 */
namespace DORVIREN.MINDALookup.Core.ViewModels
{
    public class SeparatorDataRowModel: DataRowModel
    {
        public SeparatorDataRowModel()
        {
        }
    }
}
