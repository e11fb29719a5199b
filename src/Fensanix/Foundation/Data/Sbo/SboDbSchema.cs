/*
 * Wraps the company database name, which is sent as Database in the ODBC string.
 */
namespace Fensanix.Foundation.Data.Sbo
{
	public class SboDbSchema
	{
		public string SchemaName { get; set; }
	}
}
