/*
 * Adds the Android-specific services to the TinyIoC container on top of the shared registrations.
 * Only the type registration step is overridden, so Run still goes on to build the database and
 * register the query service afterwards.
 */
using DORVIREN.MINDALookup.Core.Infrastructure;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDASuite.Core.Android;
using DORVIREN.MINDASuite.Core.Android.Services;
using DORVIREN.MINDASuite.Core.Android.Utilities;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Services;
using TinyIoC;

namespace DORVIREN.MINDALookup.Android.Infrastructure
{
    public class AndroidBootstrapper : DefaultBootstrapper
    {
        /// <summary>
        /// Log tag made of two shared constants followed by the class name.
        /// </summary>
        readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG, "AndroidBootstrapper");

        protected override void RegisterTypes()
        {
            global::Android.Util.Log.Info(TAG, "Registering types with IoC container.");

            // The base call comes first because it points IoC at TinyIoCContainer.Current, and the
            // shared registrations are made there before these Android ones are added.
            base.RegisterTypes();

            // AsSingleton makes the container hand out one shared instance per registration for
            // the life of the process.
            TinyIoCContainer.Current.Register<IAuthorizationTokenService, AndroidAuthTokenService>().AsSingleton();
            TinyIoCContainer.Current.Register<ISettingsService, AndroidSettingsService>().AsSingleton();
            TinyIoCContainer.Current.Register<ILogService, LogService>().AsSingleton();
            TinyIoCContainer.Current.Register<ICredentialsService, ApplicationCredentialsService>().AsSingleton();
            TinyIoCContainer.Current.Register<ApplicationStateService, ApplicationStateService>().AsSingleton();
            TinyIoCContainer.Current.Register<AccountManagerHelper>().AsSingleton();
            // Registers a fixed value, so any constructor that asks for an AuthTokenType receives
            // AuthTokenType.Lookup.
            TinyIoCContainer.Current.Register<AuthTokenType>(AuthTokenType.Lookup);
            TinyIoCContainer.Current.Register<IMindaAuthorizationService, MindaAuthorizationService>().AsSingleton();
            TinyIoCContainer.Current.Register<IConnectivityService, ConnectivityService>().AsSingleton();
            // Registers an instance built here, so every resolve of IAnalyticsService returns this
            // same object.
            TinyIoCContainer.Current.Register<IAnalyticsService, GoogleAnalyticsService>(new GoogleAnalyticsService("nz.co.minda.lookup", LookupAppConstants.TRACKER_ID));
        }
    }
}
