namespace Fensanix.Foundation.Data.Sbo.Providers.Generics
{
	using System;
	using System.Data.Odbc;
	using System.Linq;
	using System.Reflection;

	using BusinessObjects;

	/// <summary>
	/// Reads and writes the business objects of one table, whose columns are named like their properties.
	/// </summary>
	public class PmxGenericProvider<TBusinessObject> : SboProvider where TBusinessObject : PmxBusinessObject, new()
	{
		private static readonly PropertyInfo[] s_properties = typeof( TBusinessObject ).GetProperties();
		private static readonly string s_columns = String.Join( ", ", s_properties.Select( property => property.Name ) );

		private readonly string m_tableName;
		private readonly string[] m_keyColumns;
		private readonly string m_keyCondition;

		public PmxGenericProvider( PmxDbConnection connection, string tableName, params string[] keyColumns ) : base( connection )
		{
			m_tableName = tableName;
			m_keyColumns = keyColumns;
			m_keyCondition = String.Join( " AND ", keyColumns.Select( column => column + " = ?" ) );
		}

		/// <summary>
		/// The row whose key columns hold keyValues, in their order; null when there is none.
		/// </summary>
		public TBusinessObject GetBO( params string[] keyValues )
		{
			string sql = "SELECT " + s_columns + " FROM " + m_tableName + " WHERE " + m_keyCondition;
			using ( OdbcCommand command = Connection.CreateCommand( sql, keyValues ) )
			using ( OdbcDataReader reader = command.ExecuteReader() )
			{
				if ( !reader.Read() )
				{
					return null;
				}

				TBusinessObject businessObject = new TBusinessObject();
				for ( int i = 0; i < s_properties.Length; i++ )
				{
					if ( !reader.IsDBNull( i ) )
					{
						s_properties[ i ].SetValue( businessObject, Convert.ChangeType( reader.GetValue( i ), s_properties[ i ].PropertyType ) );
					}
				}
				return businessObject;
			}
		}

		public TBusinessObject GetNewBO()
		{
			return new TBusinessObject();
		}

		public void AddBO( TBusinessObject businessObject )
		{
			string sql = "INSERT INTO " + m_tableName + " ( " + s_columns + " ) VALUES ( " + String.Join( ", ", s_properties.Select( property => "?" ) ) + " )";
			Execute( sql, s_properties.Select( property => property.GetValue( businessObject ) ).ToArray() );
		}

		/// <summary>
		/// Writes the row with the business object's key. skipNullValues leaves the columns of null
		/// properties as they are; mustExist makes an update that finds no row an error.
		/// </summary>
		public void UpdateBO( TBusinessObject businessObject, bool skipNullValues, bool mustExist )
		{
			PropertyInfo[] columns = s_properties.Where( property => !m_keyColumns.Contains( property.Name ) && ( !skipNullValues || property.GetValue( businessObject ) != null ) ).ToArray();
			string sql = "UPDATE " + m_tableName + " SET " + String.Join( ", ", columns.Select( property => property.Name + " = ?" ) ) + " WHERE " + m_keyCondition;
			object[] values = columns.Select( property => property.GetValue( businessObject ) )
				.Concat( m_keyColumns.Select( column => typeof( TBusinessObject ).GetProperty( column ).GetValue( businessObject ) ) ).ToArray();

			if ( Execute( sql, values ) == 0 && mustExist )
			{
				throw new FensanixException( new FensanixError( "No row of " + m_tableName + " to update" ) );
			}
		}

		private int Execute( string sql, object[] values )
		{
			using ( OdbcCommand command = Connection.CreateCommand( sql, values ) )
			{
				return command.ExecuteNonQuery();
			}
		}
	}
}
