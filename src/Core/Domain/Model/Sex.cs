/*
 * Seven animal sex classes; integers follow declaration order, with Female as zero.
 */
namespace DORVIREN.MINDALookup.Core.Domain.Model
{
    public enum Sex
    {
        Female,
        Male,
        Spay,
        Steer,
        Freemartin,
        Unknown,
        Vasectomised
    }
}
