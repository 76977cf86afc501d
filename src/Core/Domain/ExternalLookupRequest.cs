/*
 * Extends the external request with the tag of the tab to open first.
 */
using DORVIREN.MINDASuite.Core.Domain;

namespace DORVIREN.MINDALookup.Core.Domain
{
	public class ExternalLookupRequest :  ExternalRequest
	{
		public string Tab { get; set; }
	}
}
