namespace Fensanix.Foundation.GS1
{
	/// <summary>
	/// The application identifiers that are read, valued by their number.
	/// </summary>
	public enum GS1ApplicationIdentifier
	{
		SSCC = 0,
		GTIN = 1,
		BatchNumber = 10,
		BestBeforeDate = 15,
		ExpirationDate = 17,
		SerialNumber = 21
	}
}
