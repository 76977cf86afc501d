/*
 * Stands in for the lookup web service with canned data. Herd lists are forwarded to a wrapped
 * real service, while the animal list for any herd is a fixed set of five records built in code.
 * Each animal request first blocks the calling thread for a random two to four seconds to imitate
 * network delay, then returns a freshly built list whose dates are computed from today. The
 * records vary from full to nearly empty, so screens can be exercised with complete, partial and
 * bare animals.
 */
using System;
using System.Collections.Generic;
using DORVIREN.MINDALookup.Core.WebService.DTO;
using DORVIREN.MINDALookup.Core.Domain.Model;
using Newtonsoft.Json;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.WebService;
using DORVIREN.MINDASuite.Core.WebService.DTO;

namespace DORVIREN.MINDALookup.Core.WebService
{
    /// <summary>
    /// Implements the lookup service interface so it can be used wherever that interface is
    /// expected.
    /// </summary>
    public class DummyMindaLookupAPIService : IMindaLookupAPIService
    {
        #region fields
        /// <summary>
        /// Bounds passed to Random.Next, whose upper bound is exclusive, so each delay falls
        /// between 2000 and 3999 milliseconds.
        /// </summary>
        private const int SLEEP_MIN = 2000;
        private const int SLEEP_MAX = 4000;
        /// <summary>
        /// The wrapped service that still answers herd requests; it is set once in the constructor
        /// and, in this class, only GetUserHerds uses it.
        /// </summary>
        private IMindaAPIService _slaveService;
        /// <summary>
        /// One generator kept for the whole life of the instance and reused by every Sleep call
        /// instead of being created on each call.
        /// </summary>
        private readonly Random generator = new Random();
        #endregion

        #region ctor
        /// <summary>
        /// Takes the service that herd lookups are delegated to; there is no null check, so a null
        /// argument only shows up when GetUserHerds is called.
        /// </summary>
        public DummyMindaLookupAPIService(IMindaAPIService slaveService)
        {
            // The reference is stored as given, and that same instance serves every herd request.
            _slaveService = slaveService;
        }
        #endregion


        /// <summary>
        /// Forwards straight to the wrapped service without the artificial delay; the fully
        /// qualified return type selects the suite's herd DTO because both DTO namespaces are
        /// imported.
        /// </summary>
        public IEnumerable<DORVIREN.MINDASuite.Core.WebService.DTO.HerdDTO> GetUserHerds()
        {
            // Any exception or latency from the wrapped service reaches the caller unchanged.
            return this._slaveService.GetUserHerds(); //call the actual service
        }

        /// <summary>
        /// Ignores animalGroupBPNumber, so every herd gets the same five animals. A new list and
        /// new DTOs are built on each call, so callers can modify them without affecting later
        /// calls. Dates are relative to DateTime.Today, so test dates, calving dates and ages move
        /// with the current day.
        /// </summary>
        public IEnumerable<DORVIREN.MINDALookup.Core.WebService.DTO.AnimalDTO> GetAnimals(string animalGroupBPNumber)
        {
            // The delay comes before any data is built, so every call costs two to four seconds
            // even though building the data needs no I/O.
            Sleep();

            // The five entries in order: key 123 with the fullest data; key 5 with partial
            // production and a health-plan treatment; then keys 1, 2 and 5 with an empty
            // ProductionDTO, no calvings, matings or treatments, and a single breed portion of 16
            // sixteenths. The last three differ in birth date (yesterday, a fixed past date, one
            // year ago), and only key 2 has Sex 1 while the rest have 0. Key 5 and management
            // number 5 each appear twice in the list.
            return new List<AnimalDTO>()
            {
                new AnimalDTO()
                {
                    // Fullest record: DNA profiled, with two breed portions of 8 sixteenths each
                    // summing to 16. The latest herd test (3.4 am and 1.2 pm volume) is dated
                    // today and the previous one (2.5 and 2) yesterday. It also has season-to-date
                    // totals for 89 days in milk, an expected calving date of today, two calvings,
                    // one mating and one treatment.
                    IsDnaProfiled = true,
                    AnimalKey = 123,
                    BirthId = new BirthIdDTO()
                    {
                        Prefix = "JWPY",
                        SequenceNumber = 1234,
                        Year = 8
                    },
                    BirthDate = new DateTime(2003,4,12),
                    Breed = new List<BreedPortionDTO>()
                    {

                        new BreedPortionDTO(){BreedCode = "A",Sixteenths=8},
                        new BreedPortionDTO(){BreedCode = "B",Sixteenths=8}

                    },
                    BreedingWorth = new ConfidenceValueDTO(){Value=35,Reliability = 90},
                    ManagementNumber = 145,
                    Production = new ProductionDTO()
                    {
                        LatestTestResults = new HerdTestResultDTO()
                        {
                            AmVolume = 3.4,
                            AmVolumeIsDerived = true,
                            PmVolume = 1.2,
                            PmVolumeIsDerived = true,
                            FatIsDerived = true,
                            FatKg = 3,
                            FatPercentage = 7.8,
                            HerdTestDate = DateTime.Today,
                            ProteinIsDerived = true,
                            ProteinKg = 1.15,
                            ProteinPercentage = 3.2,
                            SolidsKg = 2.57,
                            SolidsKgIsDerived = true,
                            SomaticCellCount = 89
                        },
                        PreviousTestResults = new HerdTestResultDTO()
                        {
                            AmVolume = 2.5,
                            AmVolumeIsDerived = true,
                            PmVolume = 2,
                            PmVolumeIsDerived = true,
                            FatIsDerived = true,
                            FatKg = 5,
                            FatPercentage = 13.5,
                            HerdTestDate = DateTime.Today.AddDays(-1),
                            ProteinIsDerived = true,
                            ProteinKg = 1.25,
                            ProteinPercentage = 3.8,
                            SolidsKg = 2.45,
                            SolidsKgIsDerived = true,
                            SomaticCellCount = 95
                        },
                        SeasonToDateResults = new LactationDTO()
                        {
                            DaysInMilk = 89,
                            FatIsDerived = true,
                            FatKg = 32.7,
                            FatPercentage = 10.5,
                            ProteinIsDerived = true,
                            ProteinKg = 40.87,
                            ProteinPercentage = 12.0,
                            SolidsKg = 41.5,
                            SolidsKgIsDerived = true,
                            Volume = 75.0,
                            VolumeIsDerived = true
                        }
                    },
                    ProductionWorth = new ConfidenceValueDTO() { Value = 53.2m, Reliability = 94.5m },
                    Reproduction = new ReproductionDTO()
                    {
                        ExpectedCalvingDate = DateTime.Today,
                        Calvings = new List<CalvingDTO>()
                        {
                            new CalvingDTO()
                            {
                                // Enum members are cast to int to fill the integer fields, so each
                                // stored value is the member's position; for example, CalfSex.Bull
                                // gives 0 and CalfFate.Unknown gives 4. The second calving is
                                // dated 15 days ahead and has no comment codes, and both calvings
                                // share the same calf key and birth id.
                                BirthId = new BirthIdDTO() {Prefix = "JWPY",
                                    SequenceNumber = 5564,
                                    Year = 14
                                },
                                CalfAnimalKey = 555441,
                                CalfFate = (int)CalfFate.Unknown,
                                CalfSex = (int) CalfSex.Bull,
                                CalvingDate = DateTime.Today,
                                Comments = new List<int>() {(int) BirthingCode.BornDeadDueToCalvingDifficulty},
                                Notes = "Notes about stuff"
                            },
                            new CalvingDTO()
                            {
                                BirthId = new BirthIdDTO() {Prefix = "JWPY",
                                    SequenceNumber = 5564,
                                    Year = 14
                                },
                                CalfAnimalKey = 555441,
                                CalfFate = (int)CalfFate.Unknown,
                                CalfSex = (int) CalfSex.Bull,
                                CalvingDate = DateTime.Today.AddDays(15),
                                Comments = new List<int>() {},
                                Notes = "Notes about stuff"
                            }
                        },
                        Matings = new List<MatingDTO>()
                        {
                            new MatingDTO()
                            {
                                // The single mating sets both the mating date and the pre-mating
                                // heat date to today, so the two dates are equal.
                                MatingDate = DateTime.Today,
                                PreMatingHeatDate = DateTime.Today,
                                BullAnimalKey = 1234567,
                                BullName = "Duncan"
                            }
                        }
                    },
                    Sex = 0,
                    Treatments = new List<TreatmentDTO>()
                    {
                        new TreatmentDTO()
                        {
                            // Treatment without health-plan data: GivenDoses, ReturnToVatDate,
                            // both withholding strings and the health-plan counts are left null,
                            // and IsHealthPlan and IsCompleted default to false, while
                            // CompletedDate is still set three days ahead.
                            CompletedDate = DateTime.Today.AddDays(3),
                            CreatedDate = DateTime.Today,
                            LastTreatmentDate = DateTime.Today,
                            Condition = "CONDITION",
                            Product = "Pills",
                            DoseAmount = 5.5m,
                            DoseUnitOfMeasure = "Tonnes",
                            IsLFAffected = true,
                            IsLRAffected = true,
                            IsRFAffected = true,
                            IsRRAffected = true,
                        }
                    }
                },
                new AnimalDTO()
                {
                    IsDnaProfiled = true,
                    AnimalKey = 5,
                    BirthId = new BirthIdDTO()
                    {
                        Prefix = "JWPY",
                        SequenceNumber = 1234,
                        Year = 13
                    },
                    BirthDate = new DateTime(2003,4,12),
                    Breed = new List<BreedPortionDTO>()
                    {

                        new BreedPortionDTO(){BreedCode = "A",Sixteenths=8},
                        new BreedPortionDTO(){BreedCode = "B",Sixteenths=8}

                    },
                    BreedingWorth = new ConfidenceValueDTO(){Value=35,Reliability = 90},
                    ManagementNumber = 5,
                    Production = new ProductionDTO()
                    {
                        LatestTestResults = new HerdTestResultDTO()
                        {
                            AmVolume = 3.4,
                            AmVolumeIsDerived = true,
                            PmVolume = 1.2,
                            PmVolumeIsDerived = true,
                            FatIsDerived = true,
                            FatKg = 3,
                            FatPercentage = 7.8,
                            HerdTestDate = DateTime.Today,
                            ProteinIsDerived = true,
                            ProteinKg = 1.15,
                            ProteinPercentage = 3.2,
                            SolidsKg = 2.57,
                            SolidsKgIsDerived = true,
                            SomaticCellCount = 89
                        },
                        SeasonToDateResults = new LactationDTO()
                        {
                            DaysInMilk = 89,
                            FatIsDerived = true,
                            FatKg = 32.7,
                            FatPercentage = 10.5,
                            ProteinIsDerived = true,
                            ProteinKg = 40.87,
                            ProteinPercentage = 12.0,
                            SolidsKg = 41.5,
                            SolidsKgIsDerived = true,
                            Volume = 75.0,
                            VolumeIsDerived = true
                        }
                    },
                    ProductionWorth = new ConfidenceValueDTO() { Value = 53.2m, Reliability = 94.5m },
                    Reproduction = new ReproductionDTO()
                    {
                        Calvings = new List<CalvingDTO>()
                        {
                            new CalvingDTO()
                            {
                               // The second animal leaves PreviousTestResults and
                               // ExpectedCalvingDate unset and has an empty mating list, so views
                               // receive a partly filled record; both of its calvings carry empty
                               // comment lists.
                               BirthId = new BirthIdDTO() {Prefix = "JWPY",
                                    SequenceNumber = 5564,
                                    Year = 14
                                },
                                CalfAnimalKey = 555441,
                                CalfFate = (int)CalfFate.Unknown,
                                CalfSex = (int) CalfSex.Bull,
                                CalvingDate = DateTime.Today,
                                Comments = new List<int>(){},
                                Notes = "Notes about stuff"
                            },
                            new CalvingDTO()
                            {
                                 BirthId = new BirthIdDTO() {Prefix = "JWPY",
                                    SequenceNumber = 5564,
                                    Year = 14
                                },
                                CalfAnimalKey = 555441,
                                CalfFate = (int)CalfFate.Unknown,
                                CalfSex = (int) CalfSex.Bull,
                                CalvingDate = DateTime.Today.AddDays(15),
                                Comments = new List<int>(),
                                Notes = "Notes about stuff"
                            }
                        },
                        Matings = new List<MatingDTO>()
                    },
                    Sex = 0,
                    Treatments = new List<TreatmentDTO>()
                    {
                        new TreatmentDTO()
                        {
                            // Health-plan treatment with 0 of 5 planned doses administered, 5
                            // given doses, a milk withholding string and a return-to-vat date
                            // three days ahead; MeatWithholding stays null.
                            CompletedDate = DateTime.Today.AddDays(3),
                            CreatedDate = DateTime.Today,
                            LastTreatmentDate = DateTime.Today,
                            Condition = "CONDITION",
                            Product = "Pills",
                            DoseAmount = 5.5m,
                            DoseUnitOfMeasure = "Tonnes",
                            GivenDoses = 5,
                            HealthPlanDosesAdministered = 0,
                            HealthPlanDosesPlanned = 5,
                            IsHealthPlan = true,
                            MilkWithholding = "lalalala",
                            ReturnToVatDate = DateTime.Today.AddDays(3),
                            IsLFAffected = true,
                            IsLRAffected = true,
                            IsRFAffected = true,
                            IsRRAffected = true
                        }
                    }
                },   
                new AnimalDTO()
                {
                    IsDnaProfiled = false,
                    AnimalKey = 1,
                    BirthId = new BirthIdDTO()
                    {
                        Prefix = "JWPY",
                        SequenceNumber = 1234,
                        Year = 13
                    },
                    BirthDate = DateTime.Today.AddDays(-1),
                    Breed = new List<BreedPortionDTO>()
                    {

                        new BreedPortionDTO(){BreedCode = "Z",Sixteenths=16}

                    },
                    BreedingWorth = new ConfidenceValueDTO(){Value=100,Reliability = 99.9m},
                    ManagementNumber = 1,
                    Production = new ProductionDTO() 
                    {
                      
                        
                    },
                    ProductionWorth = new ConfidenceValueDTO(){Value=100,Reliability = 99.9m},
                    Reproduction = new ReproductionDTO() {Calvings = new List<CalvingDTO>(),Matings = new List<MatingDTO>()},
                    Sex = 0,
                    Treatments = new List<TreatmentDTO>()
                },
                new AnimalDTO()
                {
                    IsDnaProfiled = false,
                    AnimalKey = 2,
                    BirthId = new BirthIdDTO()
                    {
                        Prefix = "JWPY",
                        SequenceNumber = 1234,
                        Year = 13
                    },
                    BirthDate = new DateTime(2005,8,1),
                    Breed = new List<BreedPortionDTO>()
                    {

                        new BreedPortionDTO(){BreedCode = "Z",Sixteenths=16}

                    },
                    BreedingWorth = new ConfidenceValueDTO(){Value=100,Reliability = 99.9m},
                    ManagementNumber = 2,
                    Production = new ProductionDTO() 
                    {
                      
                        
                    },
                    ProductionWorth = new ConfidenceValueDTO(){Value=100,Reliability = 99.9m},
                    Reproduction = new ReproductionDTO() {Calvings = new List<CalvingDTO>(),Matings = new List<MatingDTO>()},
                    Sex = 1,
                    Treatments = new List<TreatmentDTO>()
                },
                new AnimalDTO()
                {
                    IsDnaProfiled = false,
                    AnimalKey = 5,
                    BirthId = new BirthIdDTO()
                    {
                        Prefix = "JWPY",
                        SequenceNumber = 1234,
                        Year = 13
                    },
                    BirthDate = DateTime.Today.AddYears(-1),
                    Breed = new List<BreedPortionDTO>()
                    {

                        new BreedPortionDTO(){BreedCode = "Z",Sixteenths=16}

                    },
                    BreedingWorth = new ConfidenceValueDTO(){Value=100,Reliability = 99.9m},
                    ManagementNumber = 5,
                    Production = new ProductionDTO() 
                    {
                      
                        
                    },
                    ProductionWorth = new ConfidenceValueDTO(){Value=100,Reliability = 99.9m},
                    Reproduction = new ReproductionDTO() {Calvings = new List<CalvingDTO>(),Matings = new List<MatingDTO>()},
                    Sex = 0,
                    Treatments = new List<TreatmentDTO>()
                }
            };
        }

        /// <summary>
        /// Blocks whichever thread calls GetAnimals for the chosen delay, and nothing else runs on
        /// that thread in the meantime.
        /// </summary>
        private void Sleep()
        {
            // For example, a draw of 3125 pauses for about 3.1 seconds; 4000 itself can never be
            // drawn.
            System.Threading.Thread.Sleep(generator.Next(SLEEP_MIN,SLEEP_MAX));
        }
    }
}
