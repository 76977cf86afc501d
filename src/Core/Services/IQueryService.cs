/*
 * Declares the local data operations the app relies on: replacing and reading herds, storing a
 * herd's animals with their matings, calvings and treatments, looking animals up by key, cow
 * number or birth id, and keeping a list of recently viewed animals. Herds are identified by an
 * animal group BP number string and animals by an integer key, which ties the herd calls to the
 * animal calls.
 */
using System;
using System.Collections.Generic;
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Domain.Model;

namespace DORVIREN.MINDALookup.Core.Services
{
    public interface IQueryService
    {
        IEnumerable<Herd> GetAllHerds();
        IEnumerable<MenuHerd> GetHerdsForMenu();
        void InsertAllHerds(IEnumerable<Herd> herds);
        void DeleteAllHerds();

        Herd GetHerd(string animalGroupBPNumber);

        Animal GetAnimal(int animalKey);
        /// <summary>
        /// Both overloads return a nullable key, so callers must handle null before passing the
        /// result to GetAnimal or the other key-based methods.
        /// </summary>
        int? GetAnimalKey(string animalGroupBPNumber, int cowNumber);
        int? GetAnimalKey(string animalGroupBPNumber, string birthId);

        Boolean AnimalsExistForHerd(string animalGroupBPNumber);
        Boolean AnimalExistsInHerd(int animalKey, string animalGroupBPNumber);

        void UpdateAllAnimals(IEnumerable<Animal> animals, string animalGroupBPNumber);
        void UpdateMatings(IEnumerable<Mating> matings, string animalGroupBPNumber);
        void UpdateCalvings(IEnumerable<Calving> calvings, string animalGroupBPNumber);
        void UpdateTreatments(IEnumerable<Treatment> treatments, string animalGroupBPNumber);

        /// <summary>
        /// These return a single record for an animal, whereas the three methods below return
        /// collections for the same key.
        /// </summary>
        Mating GetLatestMating(int animalKey);
        Calving GetLatestCalving(int animalKey);
        Treatment GetLastTreatment(int animalKey);

        IEnumerable<Calving> GetCalvings(int animalKey);
        IEnumerable<Mating> GetMatings(int animalKey);
        IEnumerable<Treatment> GetTreatments(int animalKey);

        #region recent animals (view models might touch this - shouldn't but occasionally they might)
        /// <summary>
        /// The three AddToRecentAnimals overloads accept a key, an Animal or a RecentAnimal, so
        /// callers can pass whichever form they already hold.
        /// </summary>
        IEnumerable<RecentAnimal> GetRecentAnimals();

        /// <summary>
        /// Adds animalKey to the Recent Animals table
        /// </summary>
        /// <param name="animalKey"></param>
        void AddToRecentAnimals(int animalKey);
        /// <summary>
        /// Adds animal to the Recent Animal Table
        /// </summary>
        /// <param name="animal"></param>
        void AddToRecentAnimals(Animal animal);
        /// <summary>
        /// Adds animal to the Recent Animals table
        /// </summary>
        /// <param name="animal"></param>
        void AddToRecentAnimals(RecentAnimal animal);

        /// <summary>
        /// purges the Recent Animals table
        /// </summary>
        void ClearRecentAnimals();
        #endregion
    }
}
