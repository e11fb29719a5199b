/*
 * Builds the errors that the GS1 parser returns, each with a message naming the identifier in
 * parentheses.
 */
namespace Fensanix.Foundation.GS1
{
	using System;

	using Diagnostics;

	/// <summary>
	/// Each error is logged when it is made.
	/// </summary>
	public static class FensanixErrors
	{
		public static FensanixError InvalidApplicationIdentifierValue( ILog log, GS1ApplicationIdentifier identifier )
		{
			// D2 pads the number to two digits, so SSCC is written as '(00) SSCC'.
			return LogError( log, String.Format( "Missing or invalid value for application identifier ({0:D2}) {1}", ( int ) identifier, identifier ) );
		}

		public static FensanixError UnknownApplicationIdentifier( ILog log, string identifier )
		{
			return LogError( log, "Unknown application identifier (" + identifier + ")" );
		}

		private static FensanixError LogError( ILog log, string message )
		{
			// Each error is logged with no exception attached, before the error is returned.
			log.Error( message, null );
			return new FensanixError( message );
		}
	}
}
