using Android.App;
using Android.OS;
using DORVIREN.MINDASuite.Core.Android.Services;
using DORVIREN.MINDASuite.Core.Android.Utilities;
using DORVIREN.MINDASuite.Core.Android.Utilities.Events;
using DORVIREN.MINDASuite.Core.Infrastructure;
using DORVIREN.MINDASuite.Core.Services;

namespace DORVIREN.MINDALookup.Android
{
    /// <summary>
    /// The base of the app's screens besides HomeActivity. Each resume asks for a token and
    /// AccountManagerHelper_SignInCompleted receives the result. A screen keeps an entry on the
    /// saved activity stack while it is open, so HomeActivity can restore it after a restart.
    /// </summary>
    public class LookupBaseActivity : Activity
    {
        /// <summary>
        /// Set before base.OnCreate. When true, a screen opened with no device account closes.
        /// </summary>
        protected bool _checkForValidAccount = true;
        /// <summary>
        /// Set before base.OnCreate. When true, each resume signs in again even if a token is held.
        /// </summary>
        protected bool _forceAuthTokenCheck;

        public AccountManagerHelper AccountManagerHelper { get; set; }
        public MindaApplicationSettings MindaApplicationSettings { get; set; }
        public ApplicationStateService State { get; set; }
        public AuthTokenType TokenType { get; set; }
        public new IConnectivityService ConnectivityService { get; set; }

        protected LookupApplication LookupApplication
        {
            get { return (LookupApplication) Application; }
        }

        /// <summary>
        /// A restored screen drops its saved entry at once and records it again on resume, so a
        /// screen that closes while it is being created is not restored again.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            IoC.BuildUp(this);

            if (_checkForValidAccount && AccountManagerHelper.GetAccount() == null)
                Finish();
            if (Intent.GetBooleanExtra("IsRestore", false))
                RemoveFromStack();
        }

        protected override void OnResume()
        {
            OnResumeNoAccountManager();
            AccountManagerHelper.SignInCompleted += AccountManagerHelper_SignInCompleted;
            AccountManagerHelper.GetAuthToken(this, TokenType, true, _forceAuthTokenCheck);
        }

        /// <summary>
        /// Replaces this screen's entry, so it records the screen as it is now.
        /// </summary>
        protected void OnResumeNoAccountManager()
        {
            base.OnResume();
            RemoveFromStack();
            AddToStack();
        }

        /// <summary>
        /// A closing screen leaves the stack here, before the screen below resumes and restores
        /// what is left on it.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            AccountManagerHelper.SignInCompleted -= AccountManagerHelper_SignInCompleted;
            if (IsFinishing)
                RemoveFromStack();
        }

        protected virtual void AddToStack()
        {
            State.Task.ActivityStack.Add(new ActivityState { ClassFullName = GetType().FullName });
            State.Save();
        }

        protected virtual void RemoveFromStack()
        {
            var stack = State.Task.ActivityStack;
            var index = stack.FindLastIndex(a => a.ClassFullName == GetType().FullName);
            if (index < 0)
                return;
            stack.RemoveAt(index);
            State.Save();
        }

        /// <summary>
        /// Subclasses react to the result; the base has nothing to do with it.
        /// </summary>
        protected virtual void AccountManagerHelper_SignInCompleted(object sender, SignInCompletedEventArgs e)
        {
        }
    }
}
