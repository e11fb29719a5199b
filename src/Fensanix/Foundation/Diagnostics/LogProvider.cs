namespace Fensanix.Foundation.Diagnostics
{
	using System;

	using log4net;
	using log4net.Appender;
	using log4net.Config;
	using log4net.Layout;
	using log4net.Repository;

	public static class LogProvider
	{
		public static ILog GetLogger( Type type )
		{
			return new Log4NetLog( LogManager.GetLogger( type ) );
		}

		/// <summary>
		/// Logs to the console the events at or above threshold, a level name such as "WARN".
		/// </summary>
		public static void SetConsoleAppender( string threshold )
		{
			ILoggerRepository repository = LogManager.GetRepository( typeof( LogProvider ).Assembly );
			ConsoleAppender appender = new ConsoleAppender();
			appender.Layout = new PatternLayout( "%date %-5level %logger - %message%newline%exception" );
			appender.Threshold = repository.LevelMap[ threshold ];
			appender.ActivateOptions();
			BasicConfigurator.Configure( repository, appender );
		}
	}
}
