namespace Fensanix.Foundation.Barcode
{
	using GS1;

	public class BarcodeContainer
	{
		public GS1Data GS1DataObject { get; set; }

		// The whole scan, when it is not a GS1 element string.
		public string FreeBarcode { get; set; }

		public string SerialNumber { get; set; }
	}
}
