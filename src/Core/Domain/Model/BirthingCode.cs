/*
 * Lists the codes that can be attached to a calving record; no explicit values are given, so each
 * member's integer is its position counting from zero.
 */
namespace DORVIREN.MINDALookup.Core.Domain.Model
{
    public enum BirthingCode
    {
        /// <summary>
        /// Reordering or inserting members shifts every later integer, which changes the meaning of
        /// any code already stored or sent as an int.
        /// </summary>
        Caesarean,
        AbortedCalf,
        BrainDamagedRetardedSpastic,
        BowelOrIntestineAbnormality,
        CalfBlind,
        BreathingDifficulties,
        CalfTooLarge,
        CleftPalate,
        ComplexVertebralMalformation,
        BornDeadDueToCalvingDifficulty,
        DiedWithin1To4DaysDueToCalvingDifficulty,
        DiedAfter4DaysDueToCalvingDifficulty,
        DiedNotDueToCalvingDifficulty,
        DifficultToRearWontDrink,
        EstimatedCalvingDate,
        Hernia,
        InducedCalf,
        Mulefoot,
        MummifiedCalf,
        MalpresentationBreech,
        OtherDeformityExtraMissingLimbsEtc,
        ParalysedLegs,
        Polled,
        PrematureCalf,
        ReferToComment,
        RedFacto,
        StillBorn,
        Scours,
        SpinalDeformity,
        ShortJaw,
        SwollenJoints,
        TailDeformityNoTail,
        TwistedFeet,
        CalfWeakAndOrSmall,
        ExtraTeats
    }
}
