namespace Fensanix.Foundation.Data.Sbo.Generators.BarcodeController
{
	using System;

	using Barcode;
	using BusinessObjects;
	using Collections;

	/// <summary>
	/// What the host calls on the barcode controller that an extension of type IBC names.
	/// </summary>
	public interface IBarcodeController
	{
		PmxDictionary<String, PmxParameterValue> Parameters { get; set; }

		bool ValidateSSCC { get; }

		BarcodeContainer GetSerialNumber( string scannedValue, BarcodeContainer barcodeContainer );

		BarcodeContainer GetScannedData( string scannedValue, bool forceGS1_128, BarcodeContainer barcodeContainer );
	}
}
