/*
 * A PMX_EXTENSION_TYPE row keyed by Code; InterfaceType holds a type name.
 */
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
	public class PmxExtensionType : PmxBusinessObject
	{
		public string Code { get; set; }

		public string Name { get; set; }

		public string InterfaceType { get; set; }
	}
}
