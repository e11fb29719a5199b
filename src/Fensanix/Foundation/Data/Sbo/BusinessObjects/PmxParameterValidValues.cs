/*
 * A PMX_PARAMETER_VALID_VALUES row, keyed by ParameterCode and ParameterValidValue together.
 */
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
	public class PmxParameterValidValues : PmxBusinessObject
	{
		public string ParameterCode { get; set; }

		public string ParameterValidValue { get; set; }

		public string ParameterValidValueDescription { get; set; }
	}
}
