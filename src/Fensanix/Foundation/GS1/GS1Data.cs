/*
 * The fields read from a GS1 element string; a field whose identifier was not scanned keeps its
 * default of null.
 */
namespace Fensanix.Foundation.GS1
{
	using System;

	public class GS1Data
	{
		public string SSCC { get; set; }

		public string GTIN { get; set; }

		public string BatchNumber { get; set; }

		public DateTime? BestBeforeDate { get; set; }

		public DateTime? ExpirationDate { get; set; }

		public string SerialNumber { get; set; }
	}
}
