/*
 * Parses a scanned GS1 element string into the container's GS1Data. Each field starts with a
 * two-character application identifier, and s_fieldLengths says what follows it: either a fixed
 * count of digits, or a variable value that runs to the next group separator or to the end of the
 * scan. A scan that starts with none of the four GS1 prefixes is kept whole as FreeBarcode unless
 * GS1 is forced. The first bad field stops parsing and comes back as a logged FensanixError, and
 * any fields read before it stay set. GS1DataObject must already exist on the container.
 */
namespace Fensanix.Foundation.Barcode
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Text.RegularExpressions;

	using Diagnostics;
	using GS1;

	public static class BarcodeHelper
	{
		private static readonly ILog s_log = LogProvider.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// This character ends a variable-length field, and between fields it is skipped.
		/// </summary>
		private const char GROUP_SEPARATOR = ( char ) 29;
		/// <summary>
		/// A variable value of 21 or more characters is invalid, as is an empty one.
		/// </summary>
		private const int MAX_VARIABLE_LENGTH = 20;

		// GS1-128, GS1 DataBar, GS1 DataMatrix, GS1 QR Code
		private static readonly string[] s_gs1AimIds = { "]C1", "]e0", "]d2", "]Q3" };

		// Fixed lengths in digits; 0 marks a variable-length field.
		private static readonly Dictionary<string, int> s_fieldLengths = new Dictionary<string, int>
		{
			{ "00", 18 }, { "01", 14 }, { "10", 0 }, { "15", 6 }, { "17", 6 }, { "21", 0 }
		};

		/// <summary>
		/// Drops the three characters at the start of any scan that begins with ']', whatever
		/// follows, e.g. ']d2' from ']d210LOT7'.
		/// </summary>
		public static string StripAimIds( string scannedValue )
		{
			return scannedValue.StartsWith( "]" ) && scannedValue.Length >= 3 ? scannedValue.Substring( 3 ) : scannedValue;
		}

		public static void SetGTIN( string gtin, BarcodeContainer barcodeContainer )
		{
			barcodeContainer.GS1DataObject.GTIN = gtin;
		}

		/// <summary>
		/// Reads the application identifiers into barcodeContainer.GS1DataObject, or keeps a scan that has
		/// no GS1 symbology identifier whole as FreeBarcode unless forceGS1_128 is set. Returns null on
		/// success.
		/// </summary>
		public static FensanixError ParseElementString( string scannedValue, bool forceGS1_128, BarcodeContainer barcodeContainer )
		{
			// With forceGS1_128 set, a scan without a prefix is parsed as it is, and StripAimIds
			// leaves it whole unless it begins with ']'.
			if ( !forceGS1_128 && Array.FindIndex( s_gs1AimIds, id => scannedValue.StartsWith( id, StringComparison.Ordinal ) ) < 0 )
			{
				barcodeContainer.FreeBarcode = scannedValue;
				return null;
			}

			GS1Data data = barcodeContainer.GS1DataObject;
			string elementString = StripAimIds( scannedValue );
			int pos = 0;
			while ( pos < elementString.Length )
			{
				if ( elementString[ pos ] == GROUP_SEPARATOR )
				{
					pos++;
					continue;
				}

				// A single trailing character becomes a one-character identifier, which matches no
				// key and so is reported as unknown.
				string ai = elementString.Substring( pos, Math.Min( 2, elementString.Length - pos ) );
				int length;
				if ( !s_fieldLengths.TryGetValue( ai, out length ) )
				{
					return FensanixErrors.UnknownApplicationIdentifier( s_log, ai );
				}
				pos += ai.Length;

				string value;
				bool valid;
				if ( length > 0 )
				{
					// A field cut short by the end of the scan yields fewer digits and fails the
					// pattern, e.g. '2613' after (17).
					value = elementString.Substring( pos, Math.Min( length, elementString.Length - pos ) );
					valid = Regex.IsMatch( value, "^[0-9]{" + length + "}$" );
				}
				else
				{
					// The value ends at the next separator; pos then stops on that separator, and
					// the next pass of the loop skips it.
					int end = elementString.IndexOf( GROUP_SEPARATOR, pos );
					value = elementString.Substring( pos, ( end < 0 ? elementString.Length : end ) - pos );
					valid = value.Length > 0 && value.Length <= MAX_VARIABLE_LENGTH;
				}
				pos += value.Length;

				GS1ApplicationIdentifier identifier = ( GS1ApplicationIdentifier ) Int32.Parse( ai );
				// Only the six-digit fields, (15) and (17), are dates, and ParseDate runs only
				// after the pattern has passed, so it always gets six digits.
				DateTime? date = valid && length == 6 ? ParseDate( value ) : null;
				// A date that fails the calendar check is reported the same way as a malformed
				// value.
				if ( !valid || ( length == 6 && !date.HasValue ) )
				{
					return FensanixErrors.InvalidApplicationIdentifierValue( s_log, identifier );
				}

				// A repeated identifier overwrites the value read before it.
				switch ( identifier )
				{
					case GS1ApplicationIdentifier.SSCC:
						data.SSCC = value;
						break;
					case GS1ApplicationIdentifier.GTIN:
						SetGTIN( value, barcodeContainer );
						break;
					case GS1ApplicationIdentifier.BatchNumber:
						data.BatchNumber = value;
						break;
					case GS1ApplicationIdentifier.BestBeforeDate:
						data.BestBeforeDate = date;
						break;
					case GS1ApplicationIdentifier.ExpirationDate:
						data.ExpirationDate = date;
						break;
					case GS1ApplicationIdentifier.SerialNumber:
						data.SerialNumber = barcodeContainer.SerialNumber = value;
						break;
				}
			}
			return null;
		}

		/// <summary>
		/// YYMMDD as GS1 reads it: day 00 is the last day of the month, and the century is the one that
		/// puts the year from 49 years before to 50 years after the current year. Null when invalid.
		/// </summary>
		private static DateTime? ParseDate( string value )
		{
			int currentYear = DateTime.Today.Year;
			int year = currentYear - currentYear % 100 + Int32.Parse( value.Substring( 0, 2 ) );
			// In year 24 of a century, YY 75 lands 51 years ahead and moves back a century, while
			// 74 lands 50 years ahead and stays.
			if ( year - currentYear > 50 )
			{
				year -= 100;
			}
			else if ( currentYear - year > 49 )
			{
				year += 100;
			}

			int month = Int32.Parse( value.Substring( 2, 2 ) );
			int day = Int32.Parse( value.Substring( 4, 2 ) );
			// Day 00 passes this check because it is never above the month's day count; month 00
			// or 13 fails it.
			if ( month < 1 || month > 12 || day > DateTime.DaysInMonth( year, month ) )
			{
				return null;
			}
			// Day 00 in February of a leap year gives the 29th.
			return new DateTime( year, month, day == 0 ? DateTime.DaysInMonth( year, month ) : day );
		}
	}
}
