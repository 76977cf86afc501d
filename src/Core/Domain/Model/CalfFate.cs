/*
 * Possible outcomes for a calf, with Unknown as the last member.
 */
namespace DORVIREN.MINDALookup.Core.Domain.Model
{
    public enum CalfFate
    {
        Died,
        Sold,
        Bobbied,
        Reared,
        Unknown
    }
}
