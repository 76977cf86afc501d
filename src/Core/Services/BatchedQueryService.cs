/*
 * Reads and writes herd and animal records in one SQLite database through a single shared
 * connection. Every database call except the one in Dispose runs inside a lock on one object. Read
 * methods turn query results into lists while holding the lock and sort them after releasing it.
 * GetAnimal builds an animal together with its characteristics, herd test info and event lists,
 * and the recent-animals methods build on GetAnimal. The update methods first delete rows selected
 * through CurrentAnimalKeys and ButNot, then write the incoming data in batches, each batch in its
 * own transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVIREN.MINDASuite.Core.Domain.Model;
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Utilities;
using SQLite;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDALookup.Core.Domain;
using System.Linq.Expressions;
namespace DORVIREN.MINDALookup.Core.Services
{
	public class BatchedQueryService:IQueryService, IDisposable
	{
		/// <summary>
		/// Prefix for every log message and stopwatch label that this class writes.
		/// </summary>
		readonly String TAG = String.Format("{0} {1} {2}",AppConstants.TAG,LookupAppConstants.TAG,"BatchedQueryService");
		/// <summary>
		/// A C# lock can be taken again by a thread that already holds it. This lets GetAnimal call
		/// GetCalvings, and AddToRecentAnimals call GetRecentAnimals and ClearRecentAnimals, while
		/// the lock is held.
		/// </summary>
		private readonly object _lock = new object();

		private SQLiteConnection _context;

		/// <summary>
		/// Chunk size passed to Batch in UpdateAllAnimals only. The event updates pass 15 animal
		/// groups instead.
		/// </summary>
		const int BATCH_SIZE = 250;
		/// <summary>
		/// Dispose disposes this connection, so the caller should not keep using it after disposing
		/// the service.
		/// </summary>
		public BatchedQueryService (SQLiteConnection context)
		{
			this._context = context;
		}

		#region Herds

		public IEnumerable<Herd> GetAllHerds ()
		{
			lock (_lock) {
				// ToList runs the query while the lock is held. A deferred enumerable would run
				// later, outside the lock.
				return _context.Table<Herd> ().ToList ();
			}
		}

		public IEnumerable<MenuHerd> GetHerdsForMenu ()
		{
			// Every herd is mapped with IsEnabled set to true, so this method never disables a
			// menu entry.
			return GetAllHerds ().Select (x => {
				return new MenuHerd (){ 
					Name = x.Name,
					CustomerName = x.CustomerName,
					AnimalGroupBPNumber = x.AnimalGroupBPNumber,
					IsEnabled = true};

			}).ToList ();
		}

		public Herd GetHerd (String animalGroupBPNumber)
		{
			lock (_lock) {
				// Find returns null when no herd has this primary key, so callers must handle a
				// null result.
				return _context.Find<Herd> (animalGroupBPNumber);
			}
		}

		#endregion

		#region Animals


		public Animal GetAnimal (int animalKey)
		{
			lock (_lock) {
				Animal animal = null;
				// Get throws when no row matches, unlike Find. A missing animal, characteristics
				// or herd test row makes GetAnimal throw, and GetRecentAnimals relies on that
				// exception.
				_context.RunInTransaction (() => {
					animal = _context.Get<Animal> (animalKey);
					animal.Characteristics = _context.Get<AnimalCharacteristics> (animalKey);
					animal.HerdTestInfo = _context.Get<HerdTestInfo> (animalKey);
					// These helpers take the lock again, which works because the thread already
					// holds it.
					animal.Calvings = GetCalvings (animalKey).ToList ();
					animal.Matings = GetMatings (animalKey).ToList ();
					animal.Treatments = GetTreatments (animalKey).ToList ();
				});
				return animal;
			}
		}

		public Int32? GetAnimalKey (String animalGroupBPNumber, Int32 cowNumber)
		{
			lock (_lock) {
				// When no row matches, the scalar comes back as 0 and is mapped to null. Example:
				// with no cow numbered 12 in the herd the query yields 0, so the method returns
				// null. A stored key of 0 or below also reads as not found.
				var animalKey = _context.ExecuteScalar<int> ("select AnimalKey from Animal where ManagementNumber=? and AnimalGroupBPNumber=?", cowNumber, animalGroupBPNumber);
				return animalKey <= 0 ? null : (Int32?)animalKey;
			}
		}

		public Int32? GetAnimalKey (String animalGroupBPNumber, String birthId)
		{
			lock (_lock) {
				var animalKey = _context.ExecuteScalar<int> ("select AnimalKey from Animal where BirthId=? and AnimalGroupBPNumber=?", birthId, animalGroupBPNumber);
				return animalKey <= 0 ? null : (Int32?)animalKey;
			}
		}

		public Boolean AnimalsExistForHerd (String animalGroupBPNumber)
		{
			lock (_lock) {
				return _context.ExecuteScalar<int> ("select count(*) from Animal where AnimalGroupBPNumber=?", animalGroupBPNumber) > 0;
			}
		}

		public Boolean AnimalExistsInHerd (int animalKey, String animalGroupBPNumber)
		{
			Animal animal;
			lock (_lock) {
				animal = _context.Find<Animal> (animalKey);
			}
			// Find gives null for an unknown key, so an unknown animal yields false instead of an
			// exception.
			return animal != null ? animal.AnimalGroupBPNumber == animalGroupBPNumber : false;
		}

		public Mating GetLatestMating (int animalKey)
		{
			// GetMatings sorts newest first by OrderingDate, so the first element is the latest
			// mating, or null when there are none.
			return GetMatings (animalKey).FirstOrDefault ();
		}

		public Calving GetLatestCalving (int animalKey)
		{
			return GetCalvings (animalKey).FirstOrDefault ();
		}

		public Treatment GetLastTreatment (int animalKey)
		{
			return GetTreatments (animalKey).FirstOrDefault ();
		}

		public IEnumerable<Calving> GetCalvings (int animalKey)
		{
			IEnumerable<Calving> calvings;
			lock (_lock) {
				// The Where filter runs in the database. The descending sort by date happens in
				// memory after the lock is released.
				calvings = _context.Table<Calving> ().Where (c => c.AnimalKey == animalKey).ToList ();
			}
			return calvings.OrderByDescending (c => c.CalvingDate);
		}

		public IEnumerable<Mating> GetMatings (int animalKey)
		{
			IEnumerable<Mating> matings;
			lock (_lock) {
				matings = _context.Table<Mating> ().Where (m => m.AnimalKey == animalKey).ToList ();
			}
			return matings.OrderByDescending (m => m.OrderingDate);
		}

		public IEnumerable<Treatment> GetTreatments (int animalKey)
		{
			IEnumerable<Treatment> treatments;
			lock (_lock) {
				treatments = _context.Table<Treatment> ().Where (t => t.AnimalKey == animalKey).ToList ();
			}
			return treatments.OrderByDescending (t => t.EventDate);
		}

		#endregion

		#region Recent Animals

		public IEnumerable<RecentAnimal> GetRecentAnimals ()
		{
			List<RecentAnimal> recentAnimals;
			lock (_lock) {
				recentAnimals = _context.Table<RecentAnimal> ().ToList ();
			}
			// Failed entries are collected and removed after the loop, because removing from a
			// list while enumerating it with foreach throws.
			List<RecentAnimal> remove = new List<RecentAnimal> ();

			foreach (var recentAnimal in recentAnimals) {
				try {
					// A recent entry whose animal can no longer be fully loaded is dropped from
					// the result. Its table row stays until AddToRecentAnimals rewrites the table.
					recentAnimal.Animal = GetAnimal (recentAnimal.AnimalKey);
				} catch {
					LogHelper.Verbose (TAG, "Failed to get animal for recent animals list {0}", recentAnimal.AnimalKey);
					remove.Add (recentAnimal);
				}
			}

			foreach (var r in remove) {
				recentAnimals.Remove (r);
			}

			// Newest first.
			return recentAnimals.OrderByDescending (a => a.Timestamp).ToList ();
		}

		#endregion

		#region Other

		#region Herds

		public void InsertAllHerds (IEnumerable<Herd> herds)
		{
			lock (_lock) {
				_context.RunInTransaction (() => {
					foreach (var herd in herds) {
						// A herd with an existing primary key is overwritten. Herds missing from
						// the input are left in place.
						_context.InsertOrReplace (herd);
					}
				});
			}
		}

		public void DeleteAllHerds ()
		{
			lock (_lock) {
				_context.DeleteAll<Herd> ();
			}
		}

		#endregion

		#region Recent Animals

		public void AddToRecentAnimals (int animalKey)
		{
			// GetAnimal throws for an unknown key, so in that case nothing is added.
			Animal animal = GetAnimal (animalKey);

			AddToRecentAnimals (animal);
		}

		public void AddToRecentAnimals (Animal animal)
		{
			// Stamped with local time, and the recent list is ordered by this value.
			AddToRecentAnimals (new RecentAnimal (){ AnimalKey = animal.AnimalKey, Timestamp = DateTime.Now });
		}

		/// <summary>
		/// Rewrites the whole recent table. An earlier entry for the same animal is dropped so each
		/// key appears once. The newest MAX_RECENT_ANIMALS entries by Timestamp are kept, and the
		/// rest are discarded. The read, clear and insert run under one lock, so concurrent adds and
		/// readers never see the table half rewritten.
		/// </summary>
		public void AddToRecentAnimals (RecentAnimal animal)
		{
			lock (_lock) {
				// Built from GetRecentAnimals, so entries whose animal fails to load are left out
				// of the rewritten table.
				var recent = new LinkedList<RecentAnimal> (this.GetRecentAnimals ());
				var existing = recent.FirstOrDefault (a => a.AnimalKey == animal.AnimalKey);
				if (existing != null) {
					recent.Remove (existing);
				}
				// Example: the table holds keys 5 and 7 and key 5 is added again. The old entry
				// for 5 is removed and the new one, with the latest timestamp, sorts first.
				recent.AddFirst (animal);
				// The clear and the insert run under the held lock but not in one transaction.
				ClearRecentAnimals ();

				_context.InsertAll (recent.OrderByDescending (a => a.Timestamp).Take (LookupAppConstants.MAX_RECENT_ANIMALS));
			}
		}

		public void ClearRecentAnimals ()
		{
			lock (_lock) {
				_context.DeleteAll<RecentAnimal> ();
			}
		}

		#endregion

		#endregion

		#region Update Animals

		public void UpdateAllAnimals (IEnumerable<Animal> animals, String animalGroupBPNumber)
		{
			// Keys are captured before any writes and are compared against the herd's current keys
			// in the delete phase.
			int[] updatedAnimalKeys = animals.Select (animal => animal.AnimalKey).ToArray ();
			using (new LoggingStopwatch (String.Format ("{0} {1}", TAG, "Deleting animals"))) {
				lock (_lock) {
					_context.RunInTransaction (() => {
						// CurrentAnimalKeys is read inside the same transaction as the deletes
						// below.
						var animalKeys = CurrentAnimalKeys (animalGroupBPNumber).ButNot (updatedAnimalKeys);
						foreach (var animalKey in animalKeys) {
							// Delete<T> takes a primary key, so these four tables are addressed
							// directly by the animal key. The event tables are cleared by their
							// AnimalKey column with SQL.
							_context.Delete<Animal> (animalKey);
							_context.Delete<AnimalCharacteristics> (animalKey);
							_context.Delete<HerdTestInfo> (animalKey);
							_context.Delete<RecentAnimal> (animalKey);

							_context.Execute ("delete from Calving where AnimalKey=?", animalKey);
							_context.Execute ("delete from Mating where AnimalKey=?", animalKey);
							_context.Execute ("delete from Treatment where AnimalKey=?", animalKey);
						}
					});
				}
			}

			// Deletion and insertion are separate transactions. Each table in each batch also
			// commits on its own, so an exception partway through leaves the earlier batches
			// written.
			using (new LoggingStopwatch (String.Format ("{0} {1}", TAG, "Inserting/Updating Animals"))) {
				foreach (var batch in animals.Batch (BATCH_SIZE)) {
					using (new LoggingStopwatch (String.Format ("{0} {1}", TAG, "Inserting/Updating Animals Batch"))) {
						lock (_lock) {
							_context.RunInTransaction (() => {
								foreach (var animal in batch) {
									_context.InsertOrReplace (animal);
								}
							});
						}
					}
					// The lock is released between these per-table transactions.
					using (new LoggingStopwatch (String.Format ("{0} {1}", TAG, "Inserting/Updating Characteristics Batch"))) {
						lock (_lock) {
							_context.RunInTransaction (() => {
								foreach (var animal in batch) {
									_context.InsertOrReplace (animal.Characteristics);
								}
							});
						}
					}
					using (new LoggingStopwatch (String.Format ("{0} {1}", TAG, "Inserting/Updating HerdTestInfo Batch"))) {
						lock (_lock) {
							_context.RunInTransaction (() => {
								foreach (var animal in batch) {
									_context.InsertOrReplace (animal.HerdTestInfo);
								}
							});
						}
					}

				}
			}
		}




		#region Matings



		public void UpdateMatings (IEnumerable<Mating> matings, String animalGroupBPNumber)
		{
			// Distinct keys of the incoming matings, used only in the delete phase.
			var matingAnimalKeys = matings.Select (mating => mating.AnimalKey).Distinct ();

			lock (_lock) {
				_context.RunInTransaction (() => {
					var animalKeys = CurrentAnimalKeys (animalGroupBPNumber).ButNot (matingAnimalKeys);
					foreach (var animalKey in animalKeys) {

						_context.Execute ("delete from Mating where AnimalKey=?", animalKey);

					}
				});
			}

			// Grouping by AnimalKey replaces each animal's matings as a unit. Example: for animal
			// 7 with three incoming matings, its stored rows are deleted and the three are
			// inserted in the same transaction. Batch hands over 15 such groups per transaction,
			// not 15 matings.
			foreach (var batch in matings.GroupBy (x => x.AnimalKey).Batch (15)) {
				using (new LoggingStopwatch (String.Format ("{0} {1}", TAG, "Inserting/Update Matings Batch"))) {
					lock (_lock) {
						_context.RunInTransaction (() => {
							foreach (var animalMatings in batch) {
								_context.Execute ("delete from Mating where AnimalKey=?", animalMatings.Key);
								foreach (var mating in animalMatings) {
									// The group's rows were just deleted by AnimalKey, so plain
									// Insert is used.
									_context.Insert (mating);
								}
							}
						});
					}
				}
			}
		}

		#endregion

		#region Calvings

		public void UpdateCalvings (IEnumerable<Calving> calvings, String animalGroupBPNumber)
		{
			// Same two phases as UpdateMatings, applied to the Calving table.
			var calvingAnimalKeys = calvings.Select (calving => calving.AnimalKey).Distinct ();

			lock (_lock) {
				_context.RunInTransaction (() => {
					var animalKeys = CurrentAnimalKeys (animalGroupBPNumber).ButNot (calvingAnimalKeys);
					foreach (var animalKey in animalKeys) {

						_context.Execute ("delete from Calving where AnimalKey=?", animalKey);
					}
				});
			}

			// Each animal's calvings are deleted and reinserted together, with 15 animal groups
			// per transaction.
			foreach (var batch in calvings.GroupBy (x => x.AnimalKey).Batch (15)) {
				using (new LoggingStopwatch (String.Format ("{0} {1}", TAG, "Inserting/Update Calvings Batch"))) {
					lock (_lock) {
						_context.RunInTransaction (() => {
							foreach (var animalCalvings in batch) {
								_context.Execute ("delete from Calving where AnimalKey=?", animalCalvings.Key);
								foreach (var calving in animalCalvings) {
									_context.Insert (calving);
								}
							}
						});
					}
				}
			}
		}

		#endregion

		#region Treatments

		public void UpdateTreatments (IEnumerable<Treatment> treatments, String animalGroupBPNumber)
		{
			// Same two phases as UpdateMatings, applied to the Treatment table.
			var treatmentAnimalKeys = treatments.Select (treatment => treatment.AnimalKey).Distinct ();

			lock (_lock) {
				_context.RunInTransaction (() => {
					var animalKeys = CurrentAnimalKeys (animalGroupBPNumber).ButNot (treatmentAnimalKeys);
					foreach (var animalKey in animalKeys) {

						_context.Execute ("delete from Treatment where AnimalKey=?", animalKey);

					}
				});
			}

			// Each animal's treatments are deleted and reinserted together, with 15 animal groups
			// per transaction.
			foreach (var batch in treatments.GroupBy (x => x.AnimalKey).Batch (15)) {
				using (new LoggingStopwatch (String.Format ("{0} {1}", TAG, "Inserting/Update Treatments Batch"))) {
					lock (_lock) {
						_context.RunInTransaction (() => {
							foreach (var animalTreatments in batch) {
								_context.Execute ("delete from Treatment where AnimalKey=?", animalTreatments.Key);
								foreach (var treatment in animalTreatments) {
									_context.Insert (treatment);
								}
							}
						});
					}
				}
			}
		}

		#endregion

		#endregion


		#region Helpers

		/// <summary>
		/// Runs without taking the lock. It rolls back any open transaction so that pending writes
		/// are discarded rather than committed, then closes the connection.
		/// </summary>
		public void Dispose ()
		{
			if (_context != null) {
				if (_context.IsInTransaction) {
					_context.Rollback ();
				}
				_context.Dispose ();
			}
		}

		IEnumerable<int> CurrentAnimalKeys (String animalGroupBPNumber)
		{
			lock (_lock) {
				// Loads the whole Animal table and filters by herd in memory. The result is a list
				// made under the lock, so later writes don't change it.
				return _context.Table<Animal> ().ToList ().Where (a => a.AnimalGroupBPNumber == animalGroupBPNumber).Select (a => a.AnimalKey).ToList ();
			}
		}

		#endregion


	}
}
