/*
 * Signs a user in from a form that subclasses supply through abstract view properties. A click
 * reads the typed name and password, shows the loading layout and hands the check to a pool
 * thread; SignIn asks the view model and, on acceptance, adds the device account before closing
 * the screen. Refusals and failures hide the loading layout and show a dialog back on the UI
 * thread.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDASuite.Core.Android.Utilities;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Infrastructure;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDASuite.Core.ViewModels;

namespace DORVIREN.MINDASuite.Core.Android.MINDAAccountManager
{
	/// <summary>
	/// The sign-in screen: on success the device account is added with the credentials and the
	/// screen closes; a refusal shows SignInFailedDialog.
	/// </summary>
	public abstract class SignInBaseActivity : Activity
	{
		readonly string TAG = string.Format("{0} {1}", AppConstants.TAG, "SignInBaseActivity");
		protected SignInViewModel _viewModel;
		AccountManagerHelper _accountManagerHelper;

		protected abstract AlertDialog SignInFailedDialog { get; }
		protected abstract int Layout { get; }
		protected abstract Button SignInButton { get; }
		protected abstract Spinner EnvironmentSelector { get; }
		protected abstract Button RegisterOnlineButton { get; }
		protected abstract TextView UsernameTextView { get; }
		protected abstract TextView PasswordTextView { get; }
		protected abstract LinearLayout LoadingLayout { get; }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			_viewModel = IoC.Resolve<SignInViewModel>();
			_accountManagerHelper = IoC.Resolve<AccountManagerHelper>();

			SetContentView(Layout);
			// The environment is the one MINDA_API_URL names.
			EnvironmentSelector.Visibility = ViewStates.Gone;
			SignInButton.Click += SignInButton_Click;
			RegisterOnlineButton.Click += (sender, e) => StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(AppConstants.MINDA_WEB_URL)));
		}

		void SignInButton_Click(object sender, EventArgs e)
		{
			// The texts are read here on the UI thread, before the work moves to a pool thread.
			var username = UsernameTextView.Text;
			var password = PasswordTextView.Text;
			LoadingLayout.Visibility = ViewStates.Visible;
			ThreadPool.QueueUserWorkItem(state => SignIn(username, password));
		}

		void SignIn(string username, string password)
		{
			try
			{
				if (_viewModel.SignIn(username, password))
				{
					// The account is added before Finish is posted, so it already exists when the
					// screen below resumes and asks for a token.
					_accountManagerHelper.AddAccount(username, password);
					RunOnUiThread(Finish);
					return;
				}
				RunOnUiThread(() =>
				{
					LoadingLayout.Visibility = ViewStates.Gone;
					SignInFailedDialog.Show();
				});
			}
			catch (Exception ex)
			{
				// Any exception from the view model or the account manager ends here, whatever its
				// cause, and the user sees one message for all of them.
				LogHelper.Error(TAG, "Sign in failed: " + ex.Message);
				RunOnUiThread(() =>
				{
					LoadingLayout.Visibility = ViewStates.Gone;
					// A null handler leaves the OK button only dismissing the dialog.
					DialogContentHelper.GetBuilder(new DialogContent { Title = "Sign In Failed", Message = "MINDA could not be reached. Please try again.", PositiveButtonText = "OK" }, this, null).Show();
				});
			}
		}
	}
}
