/*
 * Abstract startup sequence shared by the platform apps. Run registers the services, settings and
 * view models, then creates the SQLite tables, and finally registers a query service over a
 * long-lived connection. CreateDatabase and RegisterQueryService share one database path.
 * Subclasses that override RegisterTypes must call the base, because it sets the IoC container.
 */
using DORVIREN.MINDALookup.Core.Services;
using DORVIREN.MINDALookup.Core.ViewModels;
using DORVIREN.MINDALookup.Core.WebService;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Infrastructure;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDASuite.Core.ViewModels;
using DORVIREN.MINDASuite.Core.WebService;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDALookup.Core.Domain.Model;
using SQLite;
using System;
using DORVIREN.MINDASuite.Core.Domain.Model;

namespace DORVIREN.MINDALookup.Core.Infrastructure
{
	public abstract class DefaultBootstrapper
	{
		/// <summary>
		/// The database file sits in the user's Personal folder. The path is joined with "/" and
		/// shared by table creation and the query service.
		/// </summary>
		readonly string databasePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/database.db";
		readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG, "Bootstrap");
		readonly string clientId = "YOUR_CLIENT_ID";
		readonly string clientSecret = "YOUR_CLIENT_SECRET";

		public virtual void Run ()
		{
			// The order matters. Tables are created before the query service opens its connection.
			// A failure in CreateDatabase rethrows, so the query service is never registered.
			RegisterTypes ();
			CreateDatabase ();
			RegisterQueryService ();
		}

		protected virtual void RegisterTypes ()
		{
			IoC.SetContainer (TinyIoC.TinyIoCContainer.Current);

			// Registers one prebuilt OAuth2Client carrying the two credential strings above.
			TinyIoC.TinyIoCContainer.Current.Register (new OAuth2Client (clientId, clientSecret));
			TinyIoC.TinyIoCContainer.Current.Register<IMindaLookupAPIService, MindaLookupAPIService> ();
			TinyIoC.TinyIoCContainer.Current.Register<IMindaAPIService, MindaAPIService> ();
			TinyIoC.TinyIoCContainer.Current.Register<RefreshHerdsAndAnimalsService, RefreshHerdsAndAnimalsService> ().AsSingleton ();

			// There is one settings instance, so every consumer sees the same values.
			TinyIoC.TinyIoCContainer.Current.Register<MindaApplicationSettings> ().AsSingleton ();

			TinyIoC.TinyIoCContainer.Current.Register<FindAnimalViewModel>();
			TinyIoC.TinyIoCContainer.Current.Register<HomeViewModel> ();

			TinyIoC.TinyIoCContainer.Current.Register<SignInViewModel> ();
			TinyIoC.TinyIoCContainer.Current.Register<HerdSelectionViewModel> ();
			TinyIoC.TinyIoCContainer.Current.Register<EssentialsViewModel> ();
			TinyIoC.TinyIoCContainer.Current.Register<ProductionViewModel> ();
			TinyIoC.TinyIoCContainer.Current.Register<ReproductionViewModel> ();
			TinyIoC.TinyIoCContainer.Current.Register<HealthViewModel> ();
			TinyIoC.TinyIoCContainer.Current.Register<ViewAnimalViewModel> ();
		}

		protected virtual void RegisterQueryService ()
		{
            // This connection stays open for as long as the container holds the service. Its
            // storeDateTimeAsTicks setting matches the one used in CreateDatabase, so DateTime
            // columns are written and read the same way.
            TinyIoC.TinyIoCContainer.Current.Register<IQueryService>(new BatchedQueryService(new SQLiteConnection(databasePath, storeDateTimeAsTicks: false)));
		}

		protected virtual void CreateDatabase ()
		{
			// Disposing the stopwatch at the end of the using block logs how long table creation
			// took.
			using (new LoggingStopwatch (TAG + " - CreateDatabase")) {
				LogHelper.Info(TAG, "Creating database.");

				try {

					using(var connection = new SQLiteConnection(databasePath, storeDateTimeAsTicks:false)) {

						// sqlite-net's CreateTable only creates missing tables and adds new
						// columns, so it is safe to run on every start with existing data.
						connection.CreateTable<Herd>();
						connection.CreateTable<Animal>();
						connection.CreateTable<AnimalCharacteristics>();
						connection.CreateTable<HerdTestInfo>();
						connection.CreateTable<Mating>();
						connection.CreateTable<Calving>();
						connection.CreateTable<Treatment>();
						connection.CreateTable<RecentAnimal>();
					}

				} catch (Exception ex) {

					LogHelper.Error(TAG, "Could not creating database:" + ex.Message);
					throw ex;

				}
			}
		}


	}
}
