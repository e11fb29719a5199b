/*
 * Integration tests that run against a live company database: they run a Program's entry point and
 * AddUpdate helpers, then read the rows back through the providers. The second test runs inside a
 * TransactionScope that is never completed, so disposing the scope rolls back the enlisted local
 * transaction and the final check finds no TST row.
 */
namespace Fensanix.Tests
{
	using System;
	using System.ComponentModel;
	using System.Reflection;
	using System.Transactions;

	using AddUpdateScript;
	using Fensanix.Foundation.Data.Sbo;
	using Fensanix.Foundation.Data.Sbo.BusinessObjects;
	using Fensanix.Foundation.Data.Sbo.Generators.BarcodeController;
	using Fensanix.Foundation.Data.Sbo.Providers;
	using Fensanix.Sbo.Garratec.ZalraTra.Data.Generators.BarcodeController;
	using Xunit;

	// Runs against the company database that stubs/start-db starts.
	public class AddUpdateScriptTests
	{
		/// <summary>
		/// The constants supply the parameter's valid values, and their Description attributes
		/// supply the descriptions; Hidden has no Description, and the test expects no row for it.
		/// </summary>
		private static class Modes
		{
			[Description( "First mode" )]
			public const string First = "F";

			[Description( "Second mode" )]
			public const string Second = "S";

			public const string Hidden = "H";
		}

		private static PmxDbConnection Connect()
		{
			// The connection string is read by name from a private static field through
			// reflection, so renaming that field or changing its binding breaks every test here.
			string connectionString = ( string ) typeof( Program ).GetField( "CONNECTION_STRING", BindingFlags.NonPublic | BindingFlags.Static ).GetValue( null );
			PmxDbConnection conn = PmxDbConnectionMgr.GetDirectConnection( SboConnectionString.ParseStringToObject( connectionString, true ) );
			conn.Open();
			return conn;
		}

		[Fact]
		public void MainRegistersTheControllerAndUpdatesItOnARerun()
		{
			MethodInfo main = typeof( Program ).Assembly.EntryPoint;
			// Runs the entry point with an empty argument array, then checks the row it wrote.
			main.Invoke( null, new object[] { new string[ 0 ] } );
			using ( PmxDbConnection conn = Connect() )
			{
				PmxExtensionProvider provider = new PmxExtensionProvider( conn );
				PmxExtension extension = provider.GetBO( "ARXBCC" );
				Assert.Equal( "IBC", extension.ExtensionTypeCode );
				Assert.Equal( typeof( ZalraTraBarcodeController ), Type.GetType( extension.Type ) );
				extension.Name = "Renamed";
				// skipNullValues false rewrites every non-key column, and mustExist makes a
				// missing row throw.
				provider.UpdateBO( extension, false, true );
			}

			// The second run is expected to set the name back, which shows that a rerun updates
			// the existing row.
			main.Invoke( null, new object[] { new string[ 0 ] } );
			using ( PmxDbConnection conn = Connect() )
			{
				Assert.Equal( "ZalraTra Bar Code Controller", new PmxExtensionProvider( conn ).GetBO( "ARXBCC" ).Name );
			}
		}

		[Fact]
		public void HelpersAddThenUpdateAndAScopeWithoutCompleteWritesNothing()
		{
			// The connection opens inside the scope, so it begins a local transaction and enlists
			// in the scope; disposing the connection leaves it open until the rollback closes it.
			using ( TransactionScope scope = PmxDbConnection.GetNewTransactionScope() )
			using ( PmxDbConnection conn = Connect() )
			{
				Program.AddUpdateExtensionType( "TST", "Old", typeof( IBarcodeController ), conn );
				// The same code used twice checks that the second call updates the row rather than
				// inserting another.
				Program.AddUpdateExtensionType( "TST", "New", typeof( IBarcodeController ), conn );
				PmxExtensionType extensionType = new PmxExtensionTypeProvider( conn ).GetBO( "TST" );
				Assert.Equal( "New", extensionType.Name );
				Assert.Equal( typeof( IBarcodeController ), Type.GetType( extensionType.InterfaceType ) );

				Program.AddUpdateProperty( "TSTPROP", "Old", "TST", "EXT1", conn );
				Program.AddUpdateProperty( "TSTPROP", "New", "TST", "EXT2", conn );
				PmxProperty property = new PmxPropertyProvider( conn ).GetBO( "TSTPROP" );
				// The test expects the name to change while ExtensionCode keeps the first call's
				// EXT1.
				Assert.Equal( new[] { "New", "EXT1" }, new[] { property.Name, property.ExtensionCode } );

				Program.AddUpdateExtensionParameter( "TSTPAR", "Old", "EXT1", "CONV", "1", "GEN", 5, conn );
				Program.AddUpdateExtensionParameter( "TSTPAR", "New", "EXT1", "CONV", "2", conn );
				PmxExtensionParameter parameter = new PmxExtensionParameterProvider( conn ).GetBO( "TSTPAR" );
				// After the shorter overload, GeneralParameterCode is expected to equal the
				// parameter's own code and Sequence to be 0, not the earlier GEN and 5.
				Assert.Equal( new[] { "New", "2", "TSTPAR", "0" }, new[] { parameter.Name, parameter.DefaultValue, parameter.GeneralParameterCode, parameter.Sequence.ToString() } );

				Program.AddUpdateParameterValidValues( "TSTPAR", typeof( Modes ), conn );
				// Overwrites the description taken from the First constant's attribute.
				Program.AddUpdateParameterValidValue( "TSTPAR", Modes.First, "Changed", conn );
				PmxParameterValidValuesProvider validValues = new PmxParameterValidValuesProvider( conn );
				Assert.Equal( "Changed", validValues.GetParameterValidValue( "TSTPAR", Modes.First ).ParameterValidValueDescription );
				Assert.Equal( "Second mode", validValues.GetParameterValidValue( "TSTPAR", Modes.Second ).ParameterValidValueDescription );
				Assert.Null( validValues.GetParameterValidValue( "TSTPAR", Modes.Hidden ) );
			}

			// A fresh connection outside the scope sees only committed data.
			using ( PmxDbConnection conn = Connect() )
			{
				Assert.Null( new PmxExtensionTypeProvider( conn ).GetBO( "TST" ) );
			}
		}
	}
}
