/*
 * Provider for PMX_PARAMETER_VALID_VALUES, whose key spans two columns. GetParameterValidValue
 * passes the two values to GetBO in key order, parameter code first, and returns null when no row
 * matches.
 */
namespace Fensanix.Foundation.Data.Sbo.Providers
{
	using BusinessObjects;
	using Generics;

	public class PmxParameterValidValuesProvider : PmxGenericProvider<PmxParameterValidValues>
	{
		public PmxParameterValidValuesProvider( PmxDbConnection connection ) : base( connection, "PMX_PARAMETER_VALID_VALUES", "ParameterCode", "ParameterValidValue" )
		{
		}

		public PmxParameterValidValues GetParameterValidValue( string parameterCode, string parameterValidValue )
		{
			return GetBO( parameterCode, parameterValidValue );
		}
	}
}
