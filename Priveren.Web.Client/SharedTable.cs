/*
 * Exposes one static Hashtable shared by all code in this assembly.
 */
using System.Collections;
using System.Web;

internal class SharedTable
{
    /// <summary>
    /// Starts null, so it must be created before any lookup.
    /// </summary>
    internal static Hashtable Items = null;
}
