/*
 * Groups DataRowModel rows under a header; the constructor starts Rows as an empty list rather
 * than null.
 */
using System.Collections.Generic;

namespace DORVIREN.MINDALookup.Core.ViewModels
{
    public class DataSectionModel
    {
        public DataSectionModel() { Rows = new List<DataRowModel>(); }
        public string Header { get; set; }
        public List<DataRowModel> Rows { get; set; }
    }
}
