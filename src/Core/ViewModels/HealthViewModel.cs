/*
 * Turns an animal's treatment list into dated sections for a health history tab. LoadData walks
 * Animal.Treatments in list order and opens a new section whenever the calendar date changes;
 * treatments that share a date go in one section with separators between them. DateDisplay gives
 * each section its heading. Diagnoses and treatments get different sets of rows, and with no
 * treatments Data stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVIREN.MINDALookup.Core.ViewModels;
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDALookup.Shared;

namespace DORVIREN.MINDALookup.Core.ViewModels
{
	public class HealthViewModel : IAnimalTabViewModel
	{
		/// <summary>
		/// Text for the case where LoadData leaves Data empty.
		/// </summary>
		public readonly string NoDataMessage = "This animal has had no health treatments since the start of last season.";
		private Animal _animal;
		
		public HealthViewModel()
		{
		}
		
		public Animal Animal
		{
			get { return _animal; }
			set { _animal = value; }
		}
		
		public List<DataSectionModel> Data{ get; set; }
		
		public string DateDisplay(DateTime datetime)
		{
			// Today and Yesterday are checked against the local clock. Other dates use a two-digit
			// day, the day suffix, the full month name and the year, and a leading zero is then
			// stripped, so day 5 shows as 5 plus its suffix instead of 05.
			if (datetime.Date == DateTime.Now.Date) return "Today";
			if (datetime.Date == DateTime.Now.Date.AddDays(-1d)) return "Yesterday";
				
			var dateTimeDisplay = string.Format("{0:dd}{1} {0:MMMM yyyy}", datetime.Date, datetime.Day.GetDaySuffix());
			if (dateTimeDisplay.StartsWith("0"))
			{
				dateTimeDisplay = dateTimeDisplay.Substring(1, dateTimeDisplay.Length-1);
			}
			return dateTimeDisplay;
		}

		public void LoadData()
		{
			// Data is rebuilt on every call, and Animal must be set.
			Data = new List<DataSectionModel>();
			
			if (! Animal.Treatments.Any())
				return;
			
			LogHelper.Info ("HealthViewModel", "Number of treatments: {0}",Animal.Treatments.Count);
			// Starting from DateTime.MinValue lets the first treatment open the first section.
			// Grouping compares each treatment only with the one before it, so same-date
			// treatments that are not next to each other in the list land in separate sections.
			DateTime datetime = DateTime.MinValue;
			DataSectionModel section = new DataSectionModel();
			foreach (var treatment in Animal.Treatments)
			{
				if (treatment.EventDate.Date != datetime.Date)
				{
					section = new DataSectionModel{ Header = DateDisplay (treatment.EventDate) };
					datetime = treatment.EventDate;
					Data.Add(section);
				} else
				{
					// A further treatment on the same date goes in the same section after a
					// separator row.
					section.Rows.Add(new SeparatorDataRowModel());
					
				}
				
				if (treatment.IsDiagnosis)
				{
					LogHelper.Info ("HealthViewModel", "Treatment: {0}",treatment.Condition);
					section.Rows.Add(new LabelledDataRowModel{Label = "Diagnosis", Value = treatment.Condition});
					section.Rows.Add(new LabelledDataRowModel{Label = "Notes", Value = "Diagnosis only"});
					if (!string.IsNullOrEmpty(treatment.QuartersAffected))
						section.Rows.Add(new LabelledDataRowModel{Label = "Quarters", Value = treatment.QuartersAffected});
				} else
				{
					LogHelper.Info ("HealthViewModel", "Treatment: {0}",treatment.Product);
					section.Rows.Add(new LabelledDataRowModel{Label = "Diagnosis", Value = treatment.Condition});
					section.Rows.Add(new LabelledDataRowModel{Label = "Product", Value = treatment.Product});
					if (treatment.IsHealthPlan)
						section.Rows.Add(new LabelledDataRowModel{Label = "Health Plan", Value = treatment.HealthPlanProgress, HighlightText = "In progress"});
					if (!string.IsNullOrEmpty(treatment.DoseDescription))
						section.Rows.Add(new LabelledDataRowModel{Label = "Dosage", Value = treatment.DoseDescription});
					if (!string.IsNullOrEmpty(treatment.QuartersAffected))
						section.Rows.Add(new LabelledDataRowModel{Label = "Quarters", Value = treatment.QuartersAffected});
					// With a note, meat withholding follows as an unlabelled row; without one,
					// meat withholding takes the Notes label itself.
					if (!string.IsNullOrEmpty(treatment.Note))
					{
						section.Rows.Add(new LabelledDataRowModel{Label = "Notes", Value = treatment.Note});
						if ( !string.IsNullOrEmpty(treatment.MeatWithholdingLabel))
							section.Rows.Add(new LabelledDataRowModel{Label = string.Empty, Value = treatment.MeatWithholdingLabel});
					}
					else if (!string.IsNullOrEmpty(treatment.MeatWithholdingLabel))
						section.Rows.Add(new LabelledDataRowModel{Label = "Notes", Value = treatment.MeatWithholdingLabel});
				}
			}
		}

	}
}
