/*
 * A PMX_PROPERTY row keyed by Code that ties a property to an extension type and an extension.
 */
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
	public class PmxProperty : PmxBusinessObject
	{
		public string Code { get; set; }

		public string Name { get; set; }

		public string ExtensionTypeCode { get; set; }

		public string ExtensionCode { get; set; }
	}
}
