/*
 * A Dictionary with no members of its own; it types the controller's Parameters.
 */
namespace Fensanix.Foundation.Collections
{
	using System.Collections.Generic;

	public class PmxDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
	}
}
