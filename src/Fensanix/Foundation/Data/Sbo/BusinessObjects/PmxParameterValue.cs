/*
 * Declares no properties, so the generic provider would map no columns for it.
 */
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
	public class PmxParameterValue : PmxBusinessObject
	{
	}
}
