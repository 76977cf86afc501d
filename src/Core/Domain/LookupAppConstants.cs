/*
 * Shared constants: the log tag, the intent and state keys for the animal key and tab index, and
 * the cap on recent animals.
 */
namespace DORVIREN.MINDALookup.Core.Domain
{
	public static class LookupAppConstants
	{
		public static readonly string TAG = "LOOKUP";
		public static readonly int MAX_RECENT_ANIMALS = 10;
		public static readonly string TAB_INDEX = "TabIndex";
		public static readonly string ANIMAL_KEY = "AnimalKey";
		public static readonly string TRACKER_ID = "UA-XXXXXXXX-X";
	}
}
