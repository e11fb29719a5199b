/*
 * Parses a semicolon-separated Key=Value string into the five settings that GetDirectConnection
 * needs to build its ODBC string.
 */
namespace Fensanix.Foundation.Data.Sbo
{
	using System;

	public class SboConnectionString
	{
		public string Server { get; set; }

		public SboDbSchema CompanyDBSchema { get; set; }

		public string DbUserName { get; set; }

		public string DbPassword { get; set; }

		public SboServerType ServerType { get; set; }

		/// <summary>
		/// Reads the "Key=Value;" pairs; a key that is not kept here is an error unless ignoreUnknownKeys.
		/// </summary>
		public static SboConnectionString ParseStringToObject( string connectionString, bool ignoreUnknownKeys )
		{
			SboConnectionString result = new SboConnectionString();
			// RemoveEmptyEntries stops a trailing or doubled ';' from producing an empty pair.
			foreach ( string pair in connectionString.Split( new[] { ';' }, StringSplitOptions.RemoveEmptyEntries ) )
			{
				// The pair is split at its first '=', so a value may itself contain '='. A pair
				// with no '=' gives -1 here, and the Substring call below then throws
				// ArgumentOutOfRangeException.
				int pos = pair.IndexOf( '=' );
				string key = pair.Substring( 0, pos ).Trim();
				string value = pair.Substring( pos + 1 ).Trim();
				// Keys are matched case-sensitively, and a repeated key keeps its last value.
				switch ( key )
				{
					case "Server":
						result.Server = value;
						break;
					case "CompanyDB":
						result.CompanyDBSchema = new SboDbSchema { SchemaName = value };
						break;
					case "DbUserName":
						result.DbUserName = value;
						break;
					case "DbPassword":
						result.DbPassword = value;
						break;
					case "ServerType":
						// The name is matched ignoring case, and a name that is no SboServerType
						// member throws ArgumentException.
						result.ServerType = ( SboServerType ) Enum.Parse( typeof( SboServerType ), value, true );
						break;
					default:
						if ( !ignoreUnknownKeys )
						{
							throw new ArgumentException( "Unknown connection string key: " + key );
						}
						break;
				}
			}
			return result;
		}
	}
}
