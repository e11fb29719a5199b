/*
 * Turns a FensanixError into an exception that carries the same message.
 */
namespace Fensanix.Foundation
{
	using System;

	public class FensanixException : Exception
	{
		public FensanixException( FensanixError error ) : base( error.Message )
		{
		}
	}
}
