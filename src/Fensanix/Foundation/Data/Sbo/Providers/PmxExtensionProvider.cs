/*
 * Reads PMX_EXTENSION rows by Code; the scan host finds its barcode controller through this
 * provider's GetBO.
 */
namespace Fensanix.Foundation.Data.Sbo.Providers
{
	using BusinessObjects;
	using Generics;

	public class PmxExtensionProvider : PmxGenericProvider<PmxExtension>
	{
		public PmxExtensionProvider( PmxDbConnection connection ) : base( connection, "PMX_EXTENSION", "Code" )
		{
		}
	}
}
