/*
 * Generic provider for PMX_PROPERTY rows, keyed on the Code column alone.
 */
namespace Fensanix.Foundation.Data.Sbo.Providers
{
	using BusinessObjects;
	using Generics;

	public class PmxPropertyProvider : PmxGenericProvider<PmxProperty>
	{
		public PmxPropertyProvider( PmxDbConnection connection ) : base( connection, "PMX_PROPERTY", "Code" )
		{
		}
	}
}
