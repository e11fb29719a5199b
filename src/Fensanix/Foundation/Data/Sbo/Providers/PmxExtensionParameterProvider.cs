/*
 * Reads and writes PMX_EXTENSION_PARAMETER rows through the generic provider, with Code as the
 * only key column.
 */
namespace Fensanix.Foundation.Data.Sbo.Providers
{
	using BusinessObjects;
	using Generics;

	public class PmxExtensionParameterProvider : PmxGenericProvider<PmxExtensionParameter>
	{
		public PmxExtensionParameterProvider( PmxDbConnection connection ) : base( connection, "PMX_EXTENSION_PARAMETER", "Code" )
		{
		}
	}
}
