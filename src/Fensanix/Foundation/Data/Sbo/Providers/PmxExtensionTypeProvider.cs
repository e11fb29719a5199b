/*
 * Generic provider for PMX_EXTENSION_TYPE rows, with Code as the single key column for both GetBO
 * and UpdateBO.
 */
namespace Fensanix.Foundation.Data.Sbo.Providers
{
	using BusinessObjects;
	using Generics;

	public class PmxExtensionTypeProvider : PmxGenericProvider<PmxExtensionType>
	{
		public PmxExtensionTypeProvider( PmxDbConnection connection ) : base( connection, "PMX_EXTENSION_TYPE", "Code" )
		{
		}
	}
}
