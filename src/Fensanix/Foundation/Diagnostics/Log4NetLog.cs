/*
 * Adapts a log4net logger to ILog; LogProvider.GetLogger creates one for each type that asks.
 */
namespace Fensanix.Foundation.Diagnostics
{
	using System;

	internal class Log4NetLog : ILog
	{
		private readonly log4net.ILog m_log;

		public Log4NetLog( log4net.ILog log )
		{
			m_log = log;
		}

		public void Error( string message, Exception exception )
		{
			m_log.Error( message, exception );
		}
	}
}
