/*
 * Holds the search inputs for finding an animal in the currently selected herd, either by tag
 * number or by a birth ID built from three parts. The constructor loads the herd named in the
 * settings, and Clear resets the inputs and pre-fills the participant code with that herd's name.
 * The mode flag and the validity properties gate the search. FindAnimalKey asks the query service
 * for the animal's key and records a found animal in the recent list.
 */
using System;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDALookup.Core.Services;
using DORVIREN.MINDASuite.Core;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDALookup.Core.Domain;

namespace DORVIREN.MINDALookup.Core.ViewModels
{
	public class FindAnimalViewModel
	{
		/// <summary>
		/// Log prefix made of the app tags and this class name, used in every stopwatch label.
		/// </summary>
		readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG, "FindAnimalViewModel");
		private IQueryService _queryService;
		
		public FindAnimalViewModel (MindaApplicationSettings settings, IQueryService queryService)
		{
			_queryService = queryService;
			
			// CurrentHerd is loaded once here and read by Clear and FindAnimalKey, so a later
			// change to the selected herd setting is not picked up.
			CurrentHerd = _queryService.GetHerd (settings.SelectedHerdBPNumber);
			
		}
		
		public Herd CurrentHerd { get; set; }
		
		/// <summary>
		/// Switches between the two search modes; Title, the labels, EmptyFields, IsValid and
		/// FindAnimalKey all follow it.
		/// </summary>
		public bool FindByBirthId { get; set; }

		public string Title {
			get {
				return FindByBirthId ? "Birth ID" : "Tag Number";
			}

		}
		
		public string FindByLabel
		{	
			get {
				return FindByBirthId ? "Change To Tag Number" : "Change To Birth ID";
			}
		}
		
		public string TypeMessageLabel {
			get {
				return FindByBirthId ? "Type the animal's birth ID" : "Type the animal's tag number";
			}
		}
		
		public bool CanNext {
			get {
				// Only checks that the fields are filled; IsValid also checks the birth ID
				// pattern, so CanNext can be true while IsValid is false.
				return !EmptyFields;
			}
		}

		public bool IsValid {
			get {
				
				return !EmptyFields && ! (FindByBirthId && !IsBirthIDValid);
			}
		}

		public bool EmptyFields {
			get {
				// In birth ID mode the year and sequence number must be non-blank; the participant
				// code is checked only through the composed BirthID.
				if (FindByBirthId) {
					return string.IsNullOrEmpty (BirthID) || string.IsNullOrWhiteSpace (BirthIDYear) || string.IsNullOrWhiteSpace (BirthIDSequenceNumber);
				}
				
				return string.IsNullOrWhiteSpace (CowNumber);
			}
		}

		public string BirthID {
			get {
				return DomainHelper.BirthId (BirthIDParticipantCode, BirthIDYear, BirthIDSequenceNumber);
			}
		}

		public string BirthIDParticipantCode {
			get;
			set;
		}

		public string BirthIDYear {
			get;
			set;
		}

		public string BirthIDSequenceNumber {
			get;
			set;
		}
		
		public bool IsBirthIDParticipantCodeValid
		{
			get 
			{
				return DomainHelper.BirthIDPrefixRegex.IsMatch(BirthIDParticipantCode);
			}
		}
		
		public bool IsBirthIDValid
		{
			get {
				return DomainHelper.BirthIDRegex.IsMatch(BirthID);
			}
		}
		
		public string CowNumber {
			get;
			set;
		}

		public DialogContent AnimalNotFoundDialog {
			get {
				string message = string.Empty;
				
				if (FindByBirthId) {
					message = "That birth ID does not exist in the current herd.";
				} else {
					message = "That tag number does not exist in the current herd.";
				}
				
				return new DialogContent {
					Title = Title + " Not Found",
					Message = message,
					PositiveButtonText = "Try again"
				};
			}
		}
		
		
		public void Clear ()
		{
			CowNumber = BirthIDYear = BirthIDSequenceNumber = string.Empty;
			// The participant code is pre-filled with the current herd's name rather than blanked.
			BirthIDParticipantCode = CurrentHerd.Name;
		}

		public int? FindAnimalKey ()
		{
			using (new LoggingStopwatch(string.Format("{0} {1}", TAG, "Find Animal"))){
			
				int? animalId;
				if (FindByBirthId) {
					using (new LoggingStopwatch(string.Format("{0} {1}", TAG, "Find Animal by Birth ID"))){
						animalId = _queryService.GetAnimalKey(CurrentHerd.AnimalGroupBPNumber, BirthID);
					}
				} else {
					using (new LoggingStopwatch(string.Format("{0} {1}", TAG, "Find Animal by CowNumber"))){
						// A tag number that is not a whole number within int range finds no animal.
						int cowNumber;
						animalId = int.TryParse(CowNumber, out cowNumber) ? _queryService.GetAnimalKey(CurrentHerd.AnimalGroupBPNumber, cowNumber) : null;
					}
				}
				
				// Only a found animal is added to recent animals. The nested stopwatches log each
				// step's time separately from the overall search.
				if (animalId != null){
					using (new LoggingStopwatch(string.Format("{0} {1}", TAG, "Add to Recent Animals"))){
						_queryService.AddToRecentAnimals(animalId.Value);	
					}
				}
				return animalId;
			}
		}
	}
}
