/*
 * Provides the herd list and the dialog texts for choosing a herd. LoadHerds runs the refresh
 * service's herd download and then reads every herd back through the query service, so Herds holds
 * the stored herds after that download call returns. SignOut clears recent animals before signing
 * out through the authorization service.
 */
using System.Collections.Generic;
using System.Linq;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Domain.Model;
using DORVIREN.MINDASuite.Core;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDALookup.Core.Services;
using DORVIREN.MINDALookup.Core.Domain;

namespace DORVIREN.MINDALookup.Core.ViewModels
{
	public class HerdSelectionViewModel
	{
		readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG, "HerdSelectionViewModel");
		public readonly string NoAvailableHerdsMessage = "You don’t have any herds available.";
		
		private IQueryService _queryService;
		private List<Herd> _herds;
		private IMindaAuthorizationService _authorizationService;
		private RefreshHerdsAndAnimalsService _refreshService;
		
		public HerdSelectionViewModel (IQueryService queryService, IMindaAuthorizationService authorizationService, RefreshHerdsAndAnimalsService refreshService)
		{
			_queryService = queryService;
			_refreshService = refreshService;
			_authorizationService = authorizationService;
			// Starting with an empty list lets Herds be read before LoadHerds runs.
			ClearHerds();
		}
		
		public List<Herd> Herds {
			// The getter substitutes a new empty list for null, so readers never get null.
			get {return _herds ?? new List<Herd>();}
			set {_herds = value;}
		}
		
		/// <summary>
		/// Downloads the herds and then loads them
		/// </summary>
		public void LoadHerds ()
		{
			_refreshService.DownloadHerdsSync();
			// ToList copies the query result into a new list.
			Herds = _queryService.GetAllHerds ().ToList ();
			LogHelper.Info(TAG, "Herds {0}", Herds != null ? Herds.Count.ToString() : "NULL");
		}
		
		public void SignOut ()
		{
			// Recent animals are cleared before the authorization service signs out.
			_queryService.ClearRecentAnimals ();
			_authorizationService.SignOut();
		}

		public void ClearHerds ()
		{
			Herds = new List<Herd>();
		}

		public DialogContent NoInternetConnectionDialog {
			get {
				// Each dialog property builds a new DialogContent on every read; the two error
				// dialogs offer Retry and Cancel.
				return new DialogContent {
					Title = "Error",
					Message = "MINDA Lookup can't connect to the internet to get your herds.",
					PositiveButtonText = "Retry",
					NegativeButtonText = "Cancel"
				};
			}
		}

		public DialogContent MINDAWebErrorLoadingHerdsDialog {
			get {
				return new DialogContent {
					Title = "Error",
					Message = "The MINDA on the web has encountered an error and is currently unable to load your herds.",
					PositiveButtonText = "Retry",
					NegativeButtonText = "Cancel"
				};
			}
		}

		public DialogContent NoHerdsAvailableDialog {
			get {
				return new DialogContent {
					Title = "No Herds Available",
					Message = "There are currently no herds available for MINDA Lookup.",
					PositiveButtonText = "Why?",
					NegativeButtonText = "Cancel"
				};
			}
		}
	}
}
