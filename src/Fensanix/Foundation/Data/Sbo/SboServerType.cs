/*
 * Hana selects the HDBODBC driver; any other value selects SQL Server.
 */
namespace Fensanix.Foundation.Data.Sbo
{
	public enum SboServerType
	{
		MSSQL2008,
		Hana
	}
}
