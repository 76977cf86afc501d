/*
 * Sex of a calf as bull or heifer, with an Unknown member.
 */
namespace DORVIREN.MINDALookup.Core.Domain.Model
{
    public enum CalfSex
    {
        Bull,
        Heifer,
        Unknown
    }
}
