namespace Fensanix.Foundation.GS1
{
	public static class GS1Helper
	{
		/// <summary>
		/// Puts the indicator in front of a 13-digit code; a 14-digit code is returned as it is.
		/// </summary>
		public static string ConvertToEAN14( string indicator, string code )
		{
			return code.Length == 13 ? indicator + code : code;
		}
	}
}
