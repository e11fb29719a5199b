/*
 * The only logging this code calls: an error message with an optional exception.
 */
namespace Fensanix.Foundation.Diagnostics
{
	using System;

	public interface ILog
	{
		void Error( string message, Exception exception );
	}
}
