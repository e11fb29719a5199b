/*
 * Parses scanned barcode strings into a BarcodeContainer, for registration as an extension under
 * the code in IDs.ExtCode. GetSerialNumber reads a serial number from a GS1 element string and
 * falls back to the free barcode text when no serial was found. GetScannedData treats a bare 13-
 * or 14-digit scan as a GTIN and parses anything else as a GS1 element string. Both create the
 * container and its GS1 data when the caller passes none, fill it in place, and throw a
 * FensanixException on a parse error.
 */
namespace Fensanix.Sbo.Garratec.ZalraTra.Data.Generators.BarcodeController
{
	using System;
	using System.Reflection;
	using System.Text.RegularExpressions;

	using Foundation.Diagnostics;
	using Foundation;
	using Foundation.Barcode;
	using Foundation.Collections;
	using Foundation.Data.Sbo.BusinessObjects;
	using Foundation.Data.Sbo.Generators.BarcodeController;
	using Foundation.Data.Sbo.Providers;
	using Foundation.GS1;

	public class ZalraTraBarcodeController : SboProvider , IBarcodeController
	{
		private static readonly ILog s_log = LogProvider.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		public static class IDs
		{
			public const string ExtCode = "ARXBCC";
		}

		public ZalraTraBarcodeController()
		{
		}

		public PmxDictionary<String, PmxParameterValue> Parameters { get; set; }

		/// <summary>
		/// Always true, so SSCC validation is requested for every scan.
		/// </summary>
		public bool ValidateSSCC
		{
			get {
				return true;
			}
		}

		public BarcodeContainer GetSerialNumber(string scannedValue, BarcodeContainer barcodeContainer )
		{
			if ( barcodeContainer == null ) {
				barcodeContainer = new BarcodeContainer();
			}

			if ( barcodeContainer.GS1DataObject == null ) {
				barcodeContainer.GS1DataObject = new GS1Data();
			}

			// False here means GS1-128 parsing is not forced.
			FensanixError err = BarcodeHelper.ParseElementString( scannedValue.Trim(), false, barcodeContainer );

			if ( err != null ) {
				throw new FensanixException( err );
			}

			if ( String.IsNullOrEmpty( barcodeContainer.GS1DataObject.SerialNumber ) ) {
				if ( String.IsNullOrEmpty( barcodeContainer.FreeBarcode ) ) {
					// Thrown when the scan yields neither a GS1 serial number nor free text.
					throw new FensanixException( Foundation.GS1.FensanixErrors.InvalidApplicationIdentifierValue( s_log, GS1ApplicationIdentifier.SerialNumber ) );
				}
				barcodeContainer.SerialNumber = barcodeContainer.FreeBarcode;
			}

			return barcodeContainer;
		}

		public BarcodeContainer GetScannedData( string scannedValue, bool forceGS1_128, BarcodeContainer barcodeContainer )
		{
			if ( barcodeContainer == null )
			{
				barcodeContainer = new BarcodeContainer();
			}

			if ( barcodeContainer.GS1DataObject == null )
			{
				barcodeContainer.GS1DataObject = new GS1Data();
			}

			if ( !String.IsNullOrEmpty( scannedValue ) )
			{
				// Matches digit-only scans, such as a 13-digit EAN, once the AIM identifiers have
				// been stripped.
				const string pattern = "^[0-9]{13,14}$";
				RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace;
				Regex eanRegex = new Regex( pattern, options );
				string codeExceptAids = BarcodeHelper.StripAimIds( scannedValue );
				Match match = eanRegex.Match( codeExceptAids );
				if ( match.Success )
				{
					// Converted to a 14-digit form with "0" before being stored as the GTIN.
					BarcodeHelper.SetGTIN( GS1Helper.ConvertToEAN14( "0", codeExceptAids ), barcodeContainer );
				}
				else
				{
					FensanixError err = BarcodeHelper.ParseElementString( scannedValue.Trim(), forceGS1_128, barcodeContainer );

					if ( err != null ) {
						throw new FensanixException( err );
					}
				}
			}

			// A missing best-before date falls back to the expiration date, even when the scanned
			// value was empty.
			if ( !barcodeContainer.GS1DataObject.BestBeforeDate.HasValue ) {
				barcodeContainer.GS1DataObject.BestBeforeDate = barcodeContainer.GS1DataObject.ExpirationDate;
			}

			return barcodeContainer;
		}
	}
}
