namespace Fensanix.Foundation.Data.Sbo
{
	public static class PmxDbConnectionMgr
	{
		/// <summary>
		/// A connection of its own to the company database, through ODBC.
		/// </summary>
		public static PmxDbConnection GetDirectConnection( SboConnectionString connectionString )
		{
			string driver = connectionString.ServerType == SboServerType.Hana ? "HDBODBC" : "SQL Server";
			return new PmxDbConnection( connectionString, "Driver={" + driver + "};Server=" + connectionString.Server +
				";Database=" + connectionString.CompanyDBSchema.SchemaName + ";Uid=" + connectionString.DbUserName + ";Pwd=" + connectionString.DbPassword );
		}
	}
}
