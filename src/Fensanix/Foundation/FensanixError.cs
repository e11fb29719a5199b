/*
 * An error message carried as a value, returned rather than thrown.
 */
namespace Fensanix.Foundation
{
	public class FensanixError
	{
		public FensanixError( string message )
		{
			Message = message;
		}

		public string Message { get; private set; }
	}
}
