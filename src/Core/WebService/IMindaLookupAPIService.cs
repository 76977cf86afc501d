/*
 * Extends the shared API service contract with one call that fetches a herd's animals by its BP
 * number.
 */
using System.Collections.Generic;
using DORVIREN.MINDALookup.Core.WebService.DTO;
using DORVIREN.MINDASuite.Core.WebService;

namespace DORVIREN.MINDALookup.Core.WebService
{
    public interface IMindaLookupAPIService : IMindaAPIService
    {
        IEnumerable<AnimalDTO> GetAnimals(string animalGroupBPNumber);
    }
}
