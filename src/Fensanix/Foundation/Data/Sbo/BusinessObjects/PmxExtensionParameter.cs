/*
 * A PMX_EXTENSION_PARAMETER row keyed by Code; Sequence is an int, so GetBO converts that column
 * with Convert.ChangeType.
 */
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
	public class PmxExtensionParameter : PmxBusinessObject
	{
		public string Code { get; set; }

		public string Name { get; set; }

		public string ExtensionCode { get; set; }

		public string ConvertorCode { get; set; }

		public string GeneralParameterCode { get; set; }

		public string DefaultValue { get; set; }

		public int Sequence { get; set; }
	}
}
