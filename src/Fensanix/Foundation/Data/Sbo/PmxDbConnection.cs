namespace Fensanix.Foundation.Data.Sbo
{
	using System;
	using System.Data.Odbc;
	using System.Transactions;

	/// <summary>
	/// ODBC does not enlist in an ambient TransactionScope, so the connection does it itself: opened
	/// inside a scope, it runs its commands in a local transaction that it commits or rolls back when
	/// the scope ends, and only then closes.
	/// </summary>
	public class PmxDbConnection : IDisposable, IEnlistmentNotification
	{
		private readonly OdbcConnection m_connection;
		private OdbcTransaction m_transaction;

		public PmxDbConnection( SboConnectionString connectionStringObject, string odbcConnectionString )
		{
			ConnectionStringObject = connectionStringObject;
			m_connection = new OdbcConnection( odbcConnectionString );
		}

		public SboConnectionString ConnectionStringObject { get; private set; }

		public static TransactionScope GetNewTransactionScope()
		{
			return new TransactionScope();
		}

		public void Open()
		{
			m_connection.Open();
			if ( Transaction.Current != null )
			{
				m_transaction = m_connection.BeginTransaction();
				Transaction.Current.EnlistVolatile( this, EnlistmentOptions.None );
			}
		}

		/// <summary>
		/// The values fill the "?" placeholders in order; null is sent as NULL.
		/// </summary>
		internal OdbcCommand CreateCommand( string sql, params object[] values )
		{
			OdbcCommand command = new OdbcCommand( sql, m_connection, m_transaction );
			foreach ( object value in values )
			{
				command.Parameters.Add( new OdbcParameter { Value = value ?? DBNull.Value } );
			}
			return command;
		}

		public void Dispose()
		{
			// Inside a live transaction, the commit or rollback notification closes the connection.
			if ( m_transaction == null )
			{
				m_connection.Dispose();
			}
		}

		void IEnlistmentNotification.Prepare( PreparingEnlistment preparingEnlistment )
		{
			preparingEnlistment.Prepared();
		}

		void IEnlistmentNotification.Commit( Enlistment enlistment )
		{
			m_transaction.Commit();
			Close( enlistment );
		}

		void IEnlistmentNotification.Rollback( Enlistment enlistment )
		{
			m_transaction.Rollback();
			Close( enlistment );
		}

		void IEnlistmentNotification.InDoubt( Enlistment enlistment )
		{
			Close( enlistment );
		}

		private void Close( Enlistment enlistment )
		{
			m_transaction = null;
			m_connection.Dispose();
			enlistment.Done();
		}
	}
}
