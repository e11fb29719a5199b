/*
 * Looks up the PMX_EXTENSION row with code ARXBCC, creates an instance of the type its Type column
 * names, casts it to IBarcodeController and hands it the command-line scan. The connection is
 * closed before the scan is handled, and the controller's Parameters are never set. With --serial,
 * only the serial number of the second argument is printed; otherwise the GS1 fields and
 * FreeBarcode are printed. A FensanixException is printed as its message.
 */
namespace ScanBarcode
{
	using System;

	using Fensanix.Foundation;
	using Fensanix.Foundation.Barcode;
	using Fensanix.Foundation.Data.Sbo;
	using Fensanix.Foundation.Data.Sbo.BusinessObjects;
	using Fensanix.Foundation.Data.Sbo.Generators.BarcodeController;
	using Fensanix.Foundation.Data.Sbo.Providers;
	using Fensanix.Foundation.GS1;

	/// <summary>
	/// Does the host's part: loads the barcode controller registered as extension ARXBCC and passes it
	/// the scan. Usage: ScanBarcode [--serial] scan
	/// </summary>
	internal class Program
	{
		/// <summary>
		/// The string is parsed with unknown keys ignored, so only Server, CompanyDB, DbUserName,
		/// DbPassword and ServerType take effect.
		/// </summary>
		private const string CONNECTION_STRING = "Server=localhost;CompanyDB=SBODemoUS;ExtraDB=PMX_SBODemoUS;UseTrusted=False;DbUserName=sa;DbPassword=<DB_PASSWORD>;UserName=manager;Password=<PASSWORD>;Pooling=True;MinPoolSize=2;MaxPoolSize=10;ServerType=MSSQL2008;DBCultureInfo=en-US;LicenseServer=localhost:30000";

		private static void Main( string[] args )
		{
			IBarcodeController controller;
			using ( PmxDbConnection conn = PmxDbConnectionMgr.GetDirectConnection( SboConnectionString.ParseStringToObject( CONNECTION_STRING, true ) ) )
			{
				conn.Open();
				using ( PmxExtension extension = new PmxExtensionProvider( conn ).GetBO( "ARXBCC" ) )
				{
					// With throwOnError set, a type name that does not resolve throws instead of
					// returning null.
					controller = ( IBarcodeController ) Activator.CreateInstance( Type.GetType( extension.Type, true ) );
				}
			}

			try
			{
				if ( args[ 0 ] == "--serial" )
				{
					Console.WriteLine( "Serial: " + controller.GetSerialNumber( args[ 1 ], null ).SerialNumber );
					return;
				}

				BarcodeContainer container = controller.GetScannedData( args[ 0 ], false, null );
				GS1Data data = container.GS1DataObject;
				Console.WriteLine( "GTIN: {0}\nSSCC: {1}\nBatch: {2}\nBest before: {3:yyyy-MM-dd}\nExpiration: {4:yyyy-MM-dd}\nSerial: {5}\nFree barcode: {6}",
					data.GTIN, data.SSCC, data.BatchNumber, data.BestBeforeDate, data.ExpirationDate, data.SerialNumber, container.FreeBarcode );
			}
			catch ( FensanixException ex )
			{
				Console.WriteLine( ex.Message );
			}
		}
	}
}
