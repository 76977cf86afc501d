/*
 * Three assistance levels from none to major, each given a readable label through a Description
 * attribute.
 */
using System.ComponentModel;

namespace DORVIREN.MINDALookup.Core.Domain.Model
{
    /// <summary>
    /// Assistance Level
    /// </summary>
    public enum AssistanceLevel
    {
        [Description("No assistance")]
        None,
        [Description("Minor assistance")]
        Minor,
        [Description("Major assistance")]
        Major
    }
}
