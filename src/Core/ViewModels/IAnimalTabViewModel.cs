using System.Collections.Generic;

namespace DORVIREN.MINDALookup.Core.ViewModels
{
    /// <summary>
    /// Declaration order gives each tab its index, starting with Essentials at 0.
    /// </summary>
    public enum Tab
    {
        Essentials, Production, Reproduction, Health
    }


    /// <summary>
    /// Interface which defines the commands/dependencies/behavior/properties that must be implemented by the ViewModels backing 
    /// a PlatformPage.
    /// </summary>
    public interface IAnimalTabViewModel
    {
        /// <summary>
        /// The Data Sections to display on the page
        /// </summary>
        List<DataSectionModel> Data { get; set; }

        /// <summary>
        /// Loads the Data for the ViewModel
        /// </summary>
        void LoadData();
    }
}
