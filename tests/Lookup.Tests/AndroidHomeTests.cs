using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDALookup.Android;
using DORVIREN.MINDALookup.Android.Adapters;
using DORVIREN.MINDALookup.Core.Services;
using DORVIREN.MINDALookup.Core.ViewModels;
using DORVIREN.MINDASuite.Core.Android.Utilities;
using DORVIREN.MINDASuite.Core.Infrastructure;
using Xunit;

namespace Lookup.Tests
{
	/// <summary>
	/// Home and View Animal on the stand-in phone, driven as the device drives them: signed in as
	/// farmer with herd JWPY picked, against the web API stand-in. The log (standard error) is
	/// kept to read the analytics events.
	/// </summary>
	[Collection ("web")]
	public class AndroidHomeTests : IDisposable
	{
		/// <summary>
		/// Key=value pairs appended to a "start" command, like the extras another app sends. The
		/// tests expect `friendlyname` to appear as "Touch to return to FarmApp" and `returnlink`
		/// to appear as "opened app com.example.farm" when the return link is used.
		/// </summary>
		const string Extras = "returnlink=com.example.farm friendlyname=FarmApp";
		/// <summary>
		/// Each test gets its own folder because xUnit builds a new instance per test, so no test
		/// reads another's saved phone state. `Dispose` deletes the folder.
		/// </summary>
		readonly string _data = Path.Combine (Path.GetTempPath (), "phone-" + Guid.NewGuid ().ToString ("N"));
		/// <summary>
		/// Saved so `Dispose` can restore it; HOME is process-wide and would otherwise carry a
		/// change into later tests.
		/// </summary>
		readonly string _home = Environment.GetEnvironmentVariable ("HOME");
		readonly TextWriter _error = Console.Error;
		readonly StringWriter _log = new StringWriter ();

		public AndroidHomeTests (WebServerFixture server)
		{
			// The synchronized wrapper serialises writes from several threads, so log lines
			// written off the test thread don't corrupt the StringWriter.
			Console.SetError (TextWriter.Synchronized (_log));
		}

		public void Dispose ()
		{
			Console.SetError (_error);
			Environment.SetEnvironmentVariable ("HOME", _home);
			if (Directory.Exists (_data))
				Directory.Delete (_data, true);
		}

		/// <summary>
		/// Accepts the terms, signs in as farmer and taps row 0 of the herd list, which is JWPY in
		/// the list order asserted by the start tests. The phone is left on HomeActivity.
		/// </summary>
		Phone Home ()
		{
			var phone = new Phone (_data);
			phone.Start ();
			phone.Tap ("AcceptButton");
			phone.Type ("Username", "farmer");
			phone.Type ("Password", "farmer1");
			phone.Tap ("SignInButton");
			phone.Item ("lv_selection_list", 0);
			return phone;
		}

		/// <summary>
		/// Returns the screen as it stands after the lookup: ViewAnimalActivity on a hit, or Home
		/// with an error dialog on a miss.
		/// </summary>
		static string Find (Phone phone, string tag)
		{
			phone.Type ("txtCow", tag);
			phone.Tap ("btnNext");
			return phone.Screen ();
		}

		[Fact]
		public void TheMenuShowsUserHerdsAndVersionAnotherHerdLoadsAndSignOutAsksForASignIn ()
		{
			var phone = Home ();
			Find (phone, "112");
			phone.Back ();
			// The menu is not shown yet, so an item tap on it comes back as an error string
			// instead of throwing.
			Assert.Equal ("error: llMenu is hidden\n", phone.Run ("item llMenu 1"));
			phone.Tap ("btnHerdSelection");
			var screen = phone.Screen ();
			// After viewing Cow 112 in JWPY, the menu lists both of farmer's herds with a divider
			// between them. Behind it, Home's recent list now holds that one animal.
			Assert.Contains ("[menu]\nuserText TextView \"Jim Pye\"\n", screen);
			Assert.Contains ("HerdName TextView \"JWPY\"\nHerdCustomerName TextView \"J W Pye Family Trust\"\ndivHerd View\nHerdName TextView \"KMRT\"\n", screen);
			Assert.Contains ("version TextView \"MINDA Lookup v1.0\"\n", screen);
			Assert.Contains ("titleText TextView \"JWPY J W Pye Family Trust\"", screen);
			Assert.Contains ("lstAnimals ListView rows 1\n  [0] \"112, JWPY-19-112\"\n", screen);

			// Index 1 of llMenu picks KMRT, as the new title shows. The menu closes and the recent
			// list is empty because it is kept per herd.
			phone.Item ("llMenu", 1);
			screen = phone.Screen ();
			Assert.DoesNotContain ("[menu]", screen);
			Assert.Contains ("titleText TextView \"KMRT Kauri Meadows Ltd\"", screen);
			Assert.Contains ("lstAnimals ListView rows 0\n", screen);
			// Tag 88 is found in KMRT, which shows that lookups now run against the newly picked
			// herd.
			Assert.Contains ("TitleText TextView \"Cow 88\"", Find (phone, "88"));
			phone.Back ();

			phone.Tap ("btnHerdSelection");
			phone.Tap ("signOut");
			Assert.Contains ("dialog title \"Confirmation Required\"\ndialog message \"Are you sure you wish to sign out?\"\ndialog positive \"Sign Out\"\ndialog negative \"No\"\n", phone.Screen ());
			phone.Dialog ("positive");
			// Confirming sign-out goes back to sign-in and removes the stored account.
			Assert.StartsWith ("activity SignInActivity", phone.Screen ());
			Assert.Null (AccountManagerHelper.GetAccount ());

			// A user who has no herds still signs in, but lands on herd selection with a "No Herds
			// Available" dialog.
			phone.Type ("Username", "nobody");
			phone.Type ("Password", "nobody1");
			phone.Tap ("SignInButton");
			screen = phone.Screen ();
			Assert.StartsWith ("activity HerdSelectionActivity", screen);
			Assert.Contains ("dialog title \"No Herds Available\"", screen);
			phone.Quit ();
		}

		[Fact]
		public void FindByTagNumberShowsTheTabsRecentOpensAgainAndARestartKeepsTheTab ()
		{
			var phone = Home ();
			// With an empty tag field, Next is disabled and the tap comes back as an error.
			Assert.Equal ("error: btnNext is disabled\n", phone.Run ("tap btnNext"));
			// "3a" is stored as "3", so the letter is dropped. The "done" key then looks up 3,
			// which is not in JWPY, and the field keeps focus under the error dialog.
			phone.Type ("txtCow", "3a");
			phone.Key ("txtCow", "done");
			var screen = phone.Screen ();
			Assert.Contains ("txtCow EditText \"3\" focused\n", screen);
			Assert.Contains ("dialog title \"Invalid Cow ID\"\ndialog message \"Cow ID does not exist in the current herd.\"", screen);
			phone.Dialog ("positive");

			screen = Find (phone, "112");
			Assert.StartsWith ("activity ViewAnimalActivity", screen);
			Assert.Contains ("BackButton Button \"Back\"\nTitleText TextView \"Cow 112\"\nTabHost TabHost tab 0 \"Summary\"", screen);
			Assert.Contains ("animalname TextView \"Daisy\"\nanimalid TextView \"Cow 112\"\nbirthid TextView \"JWPY-19-112\"\n", screen);
			Assert.Contains ("Header TextView \"Dam Summary\"", screen);
			Assert.Contains ("Title TextView \"Last Treatment\"\nLineOne TextView \"2/11/2026\"\n", screen);
			phone.Tab (1);
			screen = phone.Screen ();
			Assert.Contains ("LastTestOn TextView \"Last herd test 18/11/2026", screen);
			Assert.Contains ("Header TextView \"Latest Herd Test\"", screen);
			phone.Tab (2);
			Assert.Contains ("Header TextView \"Current\"", phone.Screen ());
			phone.Tab (3);
			screen = phone.Screen ();
			// The Health tab lists each treatment under its date. Because Cow 112 has treatments,
			// the no-treatments notice is absent.
			Assert.Contains ("Header TextView \"2nd November 2026\"\nDataItemsLayout LinearLayout\nTitle TextView \"Diagnosis\"\nLineOne TextView \"Lameness\"\n", screen);
			Assert.DoesNotContain ("health_info", screen);
			// These analytics events are read from the captured standard error. The user and herd
			// values are the ones of the signed-in farmer with JWPY picked.
			Assert.Contains ("action=lookup_animal label=view user=10045231 herd=40120567", _log.ToString ());
			Assert.Contains ("action=view_tab label=Health", _log.ToString ());
			phone.Back ();

			screen = Find (phone, "901");
			Assert.Contains ("TitleText TextView \"Bull 901\"", screen);
			// For a bull, the Production and Reproduction tabs are disabled and cannot be opened.
			// The Health tab shows the notice because the bull has no treatments.
			Assert.Contains ("  tab 1 \"Production\" disabled\n  tab 2 \"Reproduction\" disabled\n", screen);
			Assert.Equal ("error: tab 1 is disabled\n", phone.Run ("tab 1"));
			phone.Tab (3);
			Assert.Contains ("health_info TextView \"This animal has had no health treatments since the start of last season.\"", phone.Screen ());
			phone.Back ();

			// The recent list puts the newest animal first: 901 was viewed after 112, so row 1
			// reopens Cow 112.
			Assert.Contains ("lstAnimals ListView rows 2\n  [0] \"901, JWPY-24-901\"\n  [1] \"112, JWPY-19-112\"\n", phone.Screen ());
			phone.Item ("lstAnimals", 1);
			Assert.Contains ("TitleText TextView \"Cow 112\"", phone.Screen ());
			phone.Tab (1);
			phone.Quit ();

			// A new phone over the same data folder reopens Cow 112 on the Production tab picked
			// before quitting. Back then falls through to HomeActivity.
			phone = new Phone (_data);
			phone.Start ();
			screen = phone.Screen ();
			Assert.StartsWith ("activity ViewAnimalActivity", screen);
			Assert.Contains ("TitleText TextView \"Cow 112\"\nTabHost TabHost tab 1 \"Production\"", screen);
			phone.Back ();
			Assert.StartsWith ("activity HomeActivity", phone.Screen ());
			phone.Quit ();
		}

		/// <summary>
		/// The tag/birth-ID switch shows only while the keyboard is up; the birth-ID form starts
		/// with the herd's code and focus on the year; switching back clears the form.
		/// </summary>
		[Fact]
		public void FindByBirthIdThroughTheSwitchTheKeyboardShows ()
		{
			var phone = Home ();
			// The tag/birth-ID switch is hidden until the tag field is tapped, so checking a radio
			// button before then is an error.
			Assert.DoesNotContain ("radioGroup", phone.Screen ());
			Assert.Equal ("error: FindByBirthID is hidden\n", phone.Run ("check FindByBirthID"));
			phone.Tap ("txtCow");
			Assert.Contains ("radioGroup RadioGroup\nbtnToggleView RadioButton \"Tag number\" checked\nFindByBirthID RadioButton \"Birth ID\"\n", phone.Screen ());

			phone.Check ("FindByBirthID");
			var screen = phone.Screen ();
			Assert.DoesNotContain ("txtCow", screen);
			Assert.Contains ("txtBirthIdParticipant EditText \"JWPY\"\ntxtBirthIdYear EditText \"\" hint \"YY\" focused\n", screen);
			Assert.Contains ("FindByBirthID RadioButton \"Birth ID\" checked\n", screen);
			phone.Type ("txtBirthIdYear", "19");
			// Typing the two-digit year moves focus on to the sequence field. Next stays disabled
			// until a number is entered.
			Assert.Contains ("txtBirthIdSequence EditText \"\" hint \"Number\" focused\nbtnNext ImageButton disabled\n", phone.Screen ());
			phone.Type ("txtBirthIdSequence", "112");
			phone.Tap ("btnNext");
			Assert.Contains ("TitleText TextView \"Cow 112\"", phone.Screen ());
			phone.Back ();

			// After coming back from the animal the keyboard is down, so the switch is hidden
			// again, while the birth-ID form is still showing.
			Assert.DoesNotContain ("radioGroup", phone.Screen ());
			// A year typed before switching back to tag number is not kept: the form returns
			// empty, with focus on the tag field.
			phone.Type ("txtBirthIdYear", "20");
			phone.Check ("btnToggleView");
			screen = phone.Screen ();
			Assert.DoesNotContain ("txtBirthId", screen);
			Assert.Contains ("txtCow EditText \"\" hint \"Animal Tag Number\" focused\nbtnNext ImageButton disabled\n", screen);
			Assert.Contains ("radioGroup RadioGroup\n", screen);
			phone.Tap ("btnHerdSelection");
			Assert.DoesNotContain ("radioGroup", phone.Screen ());
			phone.Quit ();
		}

		[Fact]
		public void SyncDisablesTheButtonUntilTheRefreshEndsAndOfflineSaysSo ()
		{
			var phone = Home ();
			// Leaving Home and starting it again must not subscribe a second handler. The check
			// reads the private RefreshStart delegate by reflection and expects exactly one entry
			// in its invocation list.
			phone.Back ();
			phone.Start ();
			var refreshStart = typeof (RefreshHerdsAndAnimalsService).GetField ("RefreshStart", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.Single (((Delegate)refreshStart.GetValue (IoC.Resolve<RefreshHerdsAndAnimalsService> ())).GetInvocationList ());
			phone.Tap ("btnSync");
			Assert.Contains ("btnSync Button \"Sync\" disabled animating\n", phone.Screen ());
			// Polls up to 30 times, because the refresh runs in the background. The final
			// assertion fails if Sync is still disabled after that.
			for (var i = 0; i < 30 && phone.Screen ().Contains ("btnSync Button \"Sync\" disabled"); i++)
				phone.Wait (1);
			Assert.Contains ("btnSync Button \"Sync\"\n", phone.Screen ());

			// Offline, Sync never becomes disabled; the tap only shows a connection message.
			phone.Network (false);
			phone.Tap ("btnSync");
			var screen = phone.Screen ();
			Assert.Contains ("btnSync Button \"Sync\"\n", screen);
			Assert.Contains ("dialog message \"MINDA Lookup can't connect to the internet to download this herd.\"", screen);
			phone.Quit ();
		}

		[Fact]
		public void AnotherAppOpensAnAnimalOnItsTabAndIsReturnedTo ()
		{
			var phone = Home ();
			// Opens animal 5120341 in the herd shown by the "herd" value, on the Health tab. The
			// back button then reads "Home" and a return label is shown.
			phone.Run ("start " + Extras + " herd=40120567 tab=Health animalkey=5120341");
			var screen = phone.Screen ();
			Assert.Contains ("BackButton Button \"Home\"\nTitleText TextView \"Cow 112\"\nReturnLabel TextView \"Touch to return to FarmApp\"\nTabHost TabHost tab 3 \"Health\"", screen);
			Assert.Equal ("opened app com.example.farm\n", phone.Run ("tap ReturnLabel"));
			// The return link works once: a second tap opens nothing and returns an empty string.
			Assert.Equal ("", phone.Run ("tap ReturnLabel"));

			// A key that matches no animal leaves the app on Home with the return link still
			// offered.
			phone.Run ("start " + Extras + " herd=40120567 animalkey=x");
			screen = phone.Screen ();
			Assert.StartsWith ("activity HomeActivity", screen);
			Assert.Contains ("linkReturn TextView \"Touch to return to FarmApp\"", screen);

			// Rosie is in KMRT, not in JWPY.
			phone.Run ("start " + Extras + " herd=40120567 animalkey=5133088");
			screen = phone.Screen ();
			Assert.StartsWith ("activity HomeActivity", screen);
			Assert.Contains ("linkReturn TextView \"Touch to return to FarmApp\"", screen);
			Assert.Contains ("dialog title \"Invalid Cow ID\"", screen);
			// Dismissing the error dialog sends the user straight back to the calling app.
			Assert.Equal ("opened app com.example.farm\n", phone.Run ("dialog positive"));

			// A herd number that the signed-in user has no access to gives the "Invalid Herd"
			// dialog, which also returns to the caller.
			phone.Run ("start " + Extras + " herd=99999999 animalkey=5120341");
			Assert.Contains ("dialog title \"Invalid Herd\"\ndialog message \"You do not have permission to access this herd.\"", phone.Screen ());
			Assert.Equal ("opened app com.example.farm\n", phone.Run ("dialog positive"));
			Assert.Contains ("action=external_animal_lookup label=FarmApp", _log.ToString ());
			Assert.Contains ("action=return_to_external_app", _log.ToString ());
			phone.Quit ();
		}

		/// <summary>
		/// Joins the text of each visible TextView, each followed by "|", in depth-first order.
		/// Visibility is checked on each view on its own, so the children of a hidden group are
		/// still walked. For example, a row showing an empty label and then "x" gives "|x|".
		/// </summary>
		static string Texts (View view)
		{
			var text = view as TextView;
			var group = view as ViewGroup;
			var result = view.Visibility != ViewStates.Visible ? "" : text != null ? text.Text + "|" : "";
			for (var i = 0; group != null && i < group.ChildCount; i++)
				result += Texts (group.GetChildAt (i));
			return result;
		}

		[Fact]
		public void EachDataRowTakesTheViewOfItsMostDerivedType ()
		{
			// Needs only a started phone to supply an activity for the adapter; no sign-in is
			// done.
			var phone = new Phone (_data);
			phone.Start ();
			var section = new DataSectionModel { Header = "Latest" };
			section.Rows.AddRange (new DataRowModel[] {
				new SeparatorDataRowModel { Value = "unseen" },
				new RightColumnTitleDataRowModel { Value = "Season TD" },
				new TwoColumnDataRowModel { Label = "Fat (kg)", Value = "1.06", Value2 = "138", Derived2 = true },
				new LabelledDataRowModel { Label = "Health Plan", Value = "1 of 2", HighlightText = "In progress" },
				new LabelledDataRowModel { Label = "", Value = "In progress: 1 of 2", HighlightText = "In progress" },
				new DataRowModel { Value = "No information available" }
			});
			// The adapter builds a new view for section 0 because no view is passed in for reuse.
			// It adds one child under DataItemsLayout for each row, in row order.
			var view = new DataSectionAdapter (phone.TopActivity, new List<DataSectionModel> { section }).GetView (0, null, null);
			Assert.Equal ("Latest|", Texts (view.FindViewById (Resource.Id.Header)));
			var rows = view.FindViewById<LinearLayout> (Resource.Id.DataItemsLayout);
			Assert.Equal (6, rows.ChildCount);
			// The separator row becomes a plain View with no text, so its "unseen" value is not
			// displayed.
			Assert.Equal (typeof (View), rows.GetChildAt (0).GetType ());
			Assert.Equal ("Season TD|", Texts (rows.GetChildAt (1).FindViewById (Resource.Id.Title)));
			// Derived2 adds a "(derived)" label after the second value.
			Assert.Equal ("Fat (kg)|1.06|138|(derived)|", Texts (rows.GetChildAt (2)));
			Assert.Equal ("Health Plan|1 of 2|In progress|", Texts (rows.GetChildAt (3)));
			// With an empty label, the label still gives an empty entry, and the highlight text is
			// not expected in the row.
			Assert.Equal ("|In progress: 1 of 2|", Texts (rows.GetChildAt (4)));
			// A plain DataRowModel has no Title view, only LineOne.
			Assert.Null (rows.GetChildAt (5).FindViewById (Resource.Id.Title));
			Assert.Equal ("No information available|", Texts (rows.GetChildAt (5).FindViewById (Resource.Id.LineOne)));
			phone.Quit ();
		}
	}
}
