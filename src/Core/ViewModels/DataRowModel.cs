/*
 * Holds one displayed value with flags for derived and de-emphasised display and an optional
 * highlight text.
 */
namespace DORVIREN.MINDALookup.Core.ViewModels
{
    public class DataRowModel
    {
        public string Value { get; set; }
        public bool Derived { get; set; }
        public bool Deemphasised { get; set; }
        public string HighlightText { get; set; }
    }
}
