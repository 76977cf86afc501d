/*
 * Shows one animal's details on a four-tab screen. OnCreate parses the animal key from a string
 * extra and loads it through ViewModel.GetAnimal, and it closes the screen if either step fails.
 * Only after a successful load does Initialise inflate the layout, build the tabs and fill each
 * tab from its own sub-view-model, calling that sub-view-model's LoadData before reading any of
 * its fields. AddToStack saves the current tab and animal key into the persisted activity stack,
 * and every tab change rebuilds that entry. When LookupApplication.ExternalRequest is set, it adds
 * a return label and can choose the opening tab.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDALookup.Android.Adapters;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDALookup.Core.ViewModels;
using DORVIREN.MINDASuite.Core.Android.Services;
using DORVIREN.MINDASuite.Core.Android.Utilities;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDALookup.Android
{
	[Activity(Label = "View Animal",
		ConfigurationChanges = ConfigChanges.Orientation,
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class ViewAnimalActivity : LookupBaseActivity
	{
		/// <summary>
		/// Joins the app-wide tag, the lookup tag and the class name with spaces, and is the tag
		/// for every log line in this activity.
		/// </summary>
		private readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG, "ViewAnimalActivity");

		/// <summary>
		/// Filled by TryParse in OnCreate. If parsing fails it is left at 0, but the activity
		/// finishes before it is used.
		/// </summary>
		private int animalKey;

		public ViewAnimalViewModel ViewModel { get; set; } 

		protected override void OnCreate(Bundle bundle)
		{
			LogHelper.Info(TAG, "On create");
			base.OnCreate(bundle);
			
			// The key arrives as a string extra, not an int. A missing or non-numeric value
			// finishes the activity before any layout is set, so none of the view lookups below
			// run.
			if (!Int32.TryParse(Intent.GetStringExtra(LookupAppConstants.ANIMAL_KEY), out animalKey))
			{
				Finish();
				return;
			}
			// ViewModel must be non-null by the time base.OnCreate returns, because it is used
			// directly here.
			try
			{
				ViewModel.GetAnimal(animalKey);
			}
			catch
			{
				LogHelper.Error(TAG, "Could not load animal {0} from the database", animalKey);
				Finish();
				return;
			}

			// Reached only after the animal has loaded, since every tab reads from ViewModel.
			Initialise();
		}

		/// <summary>
		/// Stores the class full name, the current tab index and the raw animal-key extra, then
		/// saves the state. The TabChanged handler in BuildTabHost calls RemoveFromStack before
		/// this, so the stored tab index follows the visible tab.
		/// </summary>
		protected override void AddToStack()
		{
			var tabHost = FindViewById<TabHost>(Resource.Id.TabHost);

			var activityState = new ActivityState{ClassFullName = GetType().FullName};
			// The tab host is null before the layout is inflated, so the index falls back to 0.
			activityState.Data[LookupAppConstants.TAB_INDEX] = (tabHost != null ? tabHost.CurrentTab : 0).ToString();
			activityState.Data[LookupAppConstants.ANIMAL_KEY] = Intent.GetStringExtra(LookupAppConstants.ANIMAL_KEY);

			State.Task.ActivityStack.Add(activityState);
			State.Save();
		}

		private void Initialise()
		{
			// Must run before BuildTabHost and every FindViewById below, because those lookups
			// return null until the layout is set.
			SetContentView(Resource.Layout.ViewAnimalActivity);
			BuildTabHost();

			FindViewById<TextView>(Resource.Id.TitleText).Text = ViewModel.Title;
			
			FindViewById<Button>(Resource.Id.BackButton).Click += BackButton_Click;

			// Invisible hides the button but keeps its space in the layout, unlike Gone.
			FindViewById<Button>(Resource.Id.UseButton).Visibility = ViewStates.Invisible;
			// The label is shown only when an external request carries a non-empty ReturnLink.
			// Tapping it runs the application's ReturnLink_Click handler.
			if (LookupApplication.ExternalRequest != null && !string.IsNullOrEmpty(LookupApplication.ExternalRequest.ReturnLink))
			{
				var label = FindViewById<TextView>(Resource.Id.ReturnLabel);
				label.Visibility = ViewStates.Visible;
				label.Text = "Touch to return to " + LookupApplication.ExternalRequest.FriendlyAppName;
				label.Click += LookupApplication.ReturnLink_Click;
			}
			else
			{
				FindViewById<TextView>(Resource.Id.ReturnLabel).Visibility = ViewStates.Gone;
			}

			// The "external" extra changes only the button text. Both labels still lead to GoBack.
			var externalRequest = Intent.GetBooleanExtra("external", false);
			FindViewById<Button>(Resource.Id.BackButton).Text = externalRequest ? "Home" : "Back";

			InitialiseEssentials();
			InitialiseProduction();
			InitialiseReproduction();
			InitialiseHealth();

			// Clearing AnimalKey keeps the request's ReturnLink, so the return label stays.
			// Selecting by tag runs after the TAB_INDEX restore in BuildTabHost, so it overrides
			// that restore; the tag must be one of the four tab tags.
			if (LookupApplication.ExternalRequest != null)
			{
				LookupApplication.ExternalRequest.AnimalKey = null;
				if (LookupApplication.ExternalRequest.Tab != null)
				{
					FindViewById<TabHost>(Resource.Id.TabHost).SetCurrentTabByTag(LookupApplication.ExternalRequest.Tab);
				}
			}
		}

		private void BuildTabHost()
		{
			var host = FindViewById<TabHost>(Resource.Id.TabHost);
			// A TabHost found by id has to be set up before any tab is added.
			host.Setup();

			// The tag strings here are what SetCurrentTabByTag matches against.
			var summaryTabSpec = host.NewTabSpec("Summary");
			summaryTabSpec.SetContent(Resource.Id.EssentialTab);
			summaryTabSpec.SetIndicator(BuildTabView("Summary", host.Context, Resource.Drawable.SummaryIcon, false));
			host.AddTab(summaryTabSpec);

			var productionTabSpec = host.NewTabSpec("Production");
			productionTabSpec.SetContent(Resource.Id.ProductionTab);
			// For male animals the Production and Reproduction indicators are drawn disabled, and
			// the matching tab children are disabled further down.
			productionTabSpec.SetIndicator(BuildTabView("Production", host.Context, Resource.Drawable.ProductionIcon, ViewModel.AnimalIsMale));
			host.AddTab(productionTabSpec);

			var reproductionTabSpec = host.NewTabSpec("Reproduction");
			reproductionTabSpec.SetContent(Resource.Id.ReproductionTab);
			reproductionTabSpec.SetIndicator(BuildTabView("Reproduction", host.Context, Resource.Drawable.ReproIcon, ViewModel.AnimalIsMale));
			host.AddTab(reproductionTabSpec);

			var healthTabSpec = host.NewTabSpec("Health");
			healthTabSpec.SetContent(Resource.Id.HealthTab);
			healthTabSpec.SetIndicator(BuildTabView("Health", host.Context, Resource.Drawable.HealthIcon, false));
			host.AddTab(healthTabSpec);

			// Clears each tab's default background so the indicator drawable alone shows the
			// state.
			for (var i = 0; i < host.TabWidget.TabCount; i++)
			{
				host.TabWidget.GetChildAt(i).SetBackgroundColor(global::Android.Graphics.Color.Transparent);
			}

			if (ViewModel.AnimalIsMale)
			{
				// Indices 1 and 2 are Production and Reproduction because of the AddTab order
				// above. Changing that order requires changing these indices.
				host.TabWidget.GetChildAt(1).Enabled = false;
				host.TabWidget.GetChildAt(2).Enabled = false;
			}

			int tabIndex;
			// Restores the saved tab before the TabChanged handler is attached, so the restore
			// does not rebuild the stack entry or send a tracking call.
			if (Int32.TryParse(Intent.GetStringExtra(LookupAppConstants.TAB_INDEX), out tabIndex))
			{
				host.CurrentTab = tabIndex;
			}

			host.TabChanged += (sender, args) =>
				{
					RemoveFromStack();
					AddToStack();

					// The cast requires the Tab enum values to match the tab positions 0 to 3.
					ViewModel.TrackTabView((Tab) host.CurrentTab);
				};
		}

		/// <summary>
		/// Inflates one tab indicator with no parent. The icon is wrapped in a TabIconStateDrawable
		/// that receives the AmlaGreen colour, a second colour that is lagray when disabled and
		/// lagreen otherwise, and the disabled flag.
		/// </summary>
		private View BuildTabView(string text, Context context, int resourceID, bool disabled)
		{
			var view = LayoutInflater.From(context).Inflate(Resource.Layout.TabView, null);

			view.FindViewById<TextView>(Resource.Id.TabText).Text = text;
			view.FindViewById<TextView>(Resource.Id.TabText).SetTextColor(Resources.GetColorStateList(Resource.Drawable.TabColourChange));
			var image = view.FindViewById<ImageView>(Resource.Id.TabImage);
			image.SetImageDrawable(new TabIconStateDrawable(new Drawable[] {Resources.GetDrawable(resourceID)}, 
				                                            Resources.GetColor(Resource.Color.AmlaGreen),
															disabled ? Resources.GetColor(Resource.Color.lagray) : Resources.GetColor(Resource.Color.lagreen),
															disabled));

			return view;
		}

		/// <summary>
		/// The hardware back key and the on-screen back button both end here, and both simply
		/// finish the activity.
		/// </summary>
		private void GoBack()
		{
			Finish();
		}

		protected override void OnStart()
		{
			base.OnStart();
		}
			
		/// <summary>
		/// Repeats the visibility rule from Initialise on each resume, so the label follows the
		/// current ExternalRequest. The label's text and click handler are set only in Initialise.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();
			if (LookupApplication.ExternalRequest != null && !string.IsNullOrEmpty(LookupApplication.ExternalRequest.ReturnLink))
			{
				var label = FindViewById<TextView>(Resource.Id.ReturnLabel);
				label.Visibility = ViewStates.Visible;
			}
			else
			{
				FindViewById<TextView>(Resource.Id.ReturnLabel).Visibility = ViewStates.Gone;
			}
		}

		private void InitialiseEssentials()
		{
			ViewModel.EssentialsViewModel.LoadData();

			InitialiseEssentialsAnimalCharacteristics();

			var layout = FindViewById<LinearLayout>(Resource.Id.EssentialData);
			// Clearing first keeps repeated calls from duplicating rows.
			layout.RemoveAllViews();

			var adapter = new DataSectionAdapter(this, ViewModel.EssentialsViewModel.Data);
			// Each adapter row is built with no recycled view and added straight into the
			// LinearLayout, so every row exists at once.
			for (var i = 0; i < adapter.Count; i++)
			{
				layout.AddView(adapter.GetView(i, null, null));
			}
		}

		private void InitialiseEssentialsAnimalCharacteristics()
		{
			var nameText = FindViewById<TextView>(Resource.Id.animalname);
			var coldevalueText = FindViewById<TextView>(Resource.Id.coldevalue);
			var prodevalueText = FindViewById<TextView>(Resource.Id.prodevalue);

			FindViewById<TextView>(Resource.Id.animalid).Text = ViewModel.EssentialsViewModel.AnimalID;
			FindViewById<TextView>(Resource.Id.birthid).Text = ViewModel.EssentialsViewModel.BirthID;
			nameText.Text = ViewModel.EssentialsViewModel.Name;
			coldevalueText.Text = ViewModel.EssentialsViewModel.BreedingWorth;
			prodevalueText.Text = ViewModel.EssentialsViewModel.ProductionWorth;
			FindViewById<TextView>(Resource.Id.breedmakeup).Text = ViewModel.EssentialsViewModel.BreedMakeUp;
			FindViewById<TextView>(Resource.Id.age).Text = ViewModel.EssentialsViewModel.Age;
			// Invisible keeps the icon's space, so the layout does not shift when the marker is
			// hidden.
			FindViewById<ImageView>(Resource.Id.genemarkericon).Visibility = ViewModel.EssentialsViewModel.ShowGeneMarker ? ViewStates.Visible : ViewStates.Invisible;
		}

		private void InitialiseProduction()
		{
			ViewModel.ProductionViewModel.LoadData();

			InitialiseProductionHeader();
			
			var layout = FindViewById<LinearLayout>(Resource.Id.two_column_data_layout);
			layout.RemoveAllViews();

			var adapter = new DataSectionAdapter(this, ViewModel.ProductionViewModel.Data);
			for (var i = 0; i < adapter.Count; i++)
			{
				layout.AddView(adapter.GetView(i, null, null));
			}
		}

		private void InitialiseProductionHeader()
		{
			// The whole header is hidden when none of the three flags is set. Otherwise each line
			// is shown or hidden by its own flag.
			if (!ViewModel.ProductionViewModel.ShowDrySince && 
				!ViewModel.ProductionViewModel.ShowDaysInMilk &&
				!ViewModel.ProductionViewModel.ShowLastHerdTest)
			{
				FindViewById<LinearLayout>(Resource.Id.ProductionHeader).Visibility = ViewStates.Gone;
				return;
			}
			
			FindViewById<LinearLayout>(Resource.Id.ProductionHeader).Visibility = ViewStates.Visible;
			FindViewById<TextView>(Resource.Id.DrySince).Text = ViewModel.ProductionViewModel.DrySince; 
			FindViewById<TextView>(Resource.Id.DrySince).Visibility = 
				ViewModel.ProductionViewModel.ShowDrySince ? ViewStates.Visible : ViewStates.Gone;

			// The StyleWord result is parsed by Html.FromHtml, so the <b> and </b> tags it is
			// given render as bold rather than as literal text.
			FindViewById<TextView>(Resource.Id.DaysInMilk).SetText(global::Android.Text.Html.FromHtml(ViewModel.ProductionViewModel.DaysInMilkDisplay.StyleWord("<b>", "</b>", 3)), TextView.BufferType.Normal);
			FindViewById<TextView>(Resource.Id.DaysInMilk).Visibility = 
				ViewModel.ProductionViewModel.ShowDaysInMilk ? ViewStates.Visible : ViewStates.Gone;

			FindViewById<TextView>(Resource.Id.LastTestOn).SetText(global::Android.Text.Html.FromHtml(ViewModel.ProductionViewModel.LastHerdTestDiplay.StyleWord("<b>", "</b>", 4)), TextView.BufferType.Normal);
		}
		
		private void InitialiseReproduction()
		{
			ViewModel.ReproductionViewModel.LoadData();

			var layout = FindViewById<LinearLayout>(Resource.Id.ReproTab);
			layout.RemoveAllViews();

			var adapter = new DataSectionAdapter(this, ViewModel.ReproductionViewModel.Data);
			for (var i = 0; i < adapter.Count; i++)
			{
				layout.AddView(adapter.GetView(i, null, null));
			}
		}

		private void InitialiseHealth()
		{
			ViewModel.HealthViewModel.LoadData();

			var layout = FindViewById<LinearLayout>(Resource.Id.HealthData);
			layout.RemoveAllViews();

			var adapter = new DataSectionAdapter(this, ViewModel.HealthViewModel.Data);
			for (var i = 0; i < adapter.Count; i++)
			{
				layout.AddView(adapter.GetView(i, null, null));
			}
			// The message is visible only when the health data has no entries.
			FindViewById<TextView>(Resource.Id.health_info).Text = ViewModel.HealthViewModel.NoDataMessage;
			FindViewById<TextView>(Resource.Id.health_info).Visibility = ViewModel.HealthViewModel.Data.Any() ? ViewStates.Gone : ViewStates.Visible;
		}

		/// <summary>
		/// Does not call the base method. It finishes through GoBack instead.
		/// </summary>
		public override void OnBackPressed()
		{
			GoBack();
		}

		void BackButton_Click (object sender, EventArgs e)
		{
			GoBack();
		}
	}
}
