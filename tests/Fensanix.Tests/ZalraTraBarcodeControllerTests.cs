/*
 * Unit tests of the barcode controller that need no database: each scan goes straight to
 * GetScannedData or GetSerialNumber with a null container, and the asserts read the container that
 * comes back.
 */
namespace Fensanix.Tests
{
	using System;

	using Fensanix.Foundation;
	using Fensanix.Foundation.Barcode;
	using Fensanix.Sbo.Garratec.ZalraTra.Data.Generators.BarcodeController;
	using Xunit;

	public class ZalraTraBarcodeControllerTests
	{
		/// <summary>
		/// The same group separator that ends variable-length fields in the parser.
		/// </summary>
		private const char GS = ( char ) 29;
		private readonly ZalraTraBarcodeController m_controller = new ZalraTraBarcodeController();

		[Fact]
		public void GetScannedDataReadsAGS1ElementString()
		{
			// After ']C1' comes (01) with 14 digits and (17) with six, both needing no separator.
			// Then (10) runs to GS and (21) runs to the end. The test expects the best-before date
			// to take the expiration date even though (15) is absent.
			BarcodeContainer container = m_controller.GetScannedData( "]C1010400638133393117261231" + "10LOT7" + GS + "21SN001", false, null );

			Assert.Equal( "04006381333931", container.GS1DataObject.GTIN );
			Assert.Equal( new DateTime( 2026, 12, 31 ), container.GS1DataObject.ExpirationDate );
			Assert.Equal( new DateTime( 2026, 12, 31 ), container.GS1DataObject.BestBeforeDate );
			Assert.Equal( "LOT7", container.GS1DataObject.BatchNumber );
			Assert.Equal( "SN001", container.GS1DataObject.SerialNumber );
		}

		[Fact]
		public void GetSerialNumberReadsTheSerialAndFallsBackToTheFreeBarcode()
		{
			// The scan has spaces around it, and the test expects them gone, with the serial set
			// both on the container and in GS1Data.
			BarcodeContainer container = m_controller.GetSerialNumber( " ]C100340123450000000000" + "21SN001 ", null );
			Assert.Equal( new[] { "SN001", "SN001", "340123450000000000" }, new[] { container.SerialNumber, container.GS1DataObject.SerialNumber, container.GS1DataObject.SSCC } );

			// A scan with no GS1 prefix is expected to give the whole scan as the serial number.
			Assert.Equal( "ABC-123", m_controller.GetSerialNumber( "ABC-123", null ).SerialNumber );
			// A GS1 scan without (21) is expected to throw the invalid-value error for
			// SerialNumber.
			Exception ex = Assert.Throws<FensanixException>( () => m_controller.GetSerialNumber( "]C10104006381333931", null ) );
			Assert.Contains( "(21)", ex.Message );
		}

		[Theory]
		[InlineData( "]E04006381333931", "04006381333931" )]
		[InlineData( "04006381333931", "04006381333931" )]
		public void APlainCodeBecomesTheGTIN( string scan, string gtin )
		{
			// Neither scan starts with a GS1 prefix, yet both are expected to yield the 14 digits
			// as the GTIN.
			Assert.Equal( gtin, m_controller.GetScannedData( scan, false, null ).GS1DataObject.GTIN );
		}

		[Fact]
		public void AVariableFieldEndsAtTheSeparator()
		{
			// The variable (10) field comes first, so the separator is all that ends it before
			// (01).
			BarcodeContainer container = m_controller.GetScannedData( "]d210LOT7" + GS + "0104006381333931", false, null );
			Assert.Equal( new[] { "LOT7", "04006381333931" }, new[] { container.GS1DataObject.BatchNumber, container.GS1DataObject.GTIN } );
		}

		[Fact]
		public void DayZeroIsTheLastDayOfTheMonthAndTheCenturySpansFiftyYears()
		{
			int year = DateTime.Today.Year;
			// (15) uses YY for 50 years ahead with day 00, the upper edge of the window. (17) uses
			// 51 years ahead, which wraps to 49 years back, the lower edge.
			BarcodeContainer container = m_controller.GetScannedData( String.Format( "]C115{0:D2}0200" + "17{1:D2}1231", ( year + 50 ) % 100, ( year + 51 ) % 100 ), false, null );

			Assert.Equal( new DateTime( year + 50, 2, DateTime.DaysInMonth( year + 50, 2 ) ), container.GS1DataObject.BestBeforeDate );
			Assert.Equal( new DateTime( year - 49, 12, 31 ), container.GS1DataObject.ExpirationDate );
		}

		[Theory]
		[InlineData( "]C1172613", "(17)" )]
		[InlineData( "]C117261301", "(17)" )]
		[InlineData( "]C1101234567890123456789012", "(10)" )]
		[InlineData( "]C199ABC", "(99)" )]
		[InlineData( "ABC-123", "(AB)" )]
		public void AnInvalidValueOrUnknownIdentifierIsAnError( string scan, string identifier )
		{
			// Every case forces GS1, so 'ABC-123' is parsed as well and fails on the identifier
			// 'AB'. The other cases fail on a short (17), month 13, a 22-character batch and the
			// unknown (99).
			Exception ex = Assert.Throws<FensanixException>( () => m_controller.GetScannedData( scan, true, null ) );
			Assert.Contains( identifier, ex.Message );
		}

		[Theory]
		[InlineData( "ABC-123" )]
		[InlineData( "04006381333931\n10LOT7" )]
		public void AnyOtherScanIsAFreeBarcodeUnlessGS1IsForced( string scan )
		{
			// Without forcing, a scan with no GS1 prefix, even one of digits, is kept whole and
			// nothing is parsed from it.
			BarcodeContainer container = m_controller.GetScannedData( scan, false, null );
			Assert.Equal( scan, container.FreeBarcode );
			Assert.Null( container.GS1DataObject.GTIN );
		}
	}
}
