// Stand-in for the maker's library Brivato.DI.Core (not to be had here): the program's log,
// handed on to log4net.
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Brivato.DI.Core
{
    public static class SYS
    {
        public static ILog Log
        {
            get { return LogManager.GetLogger(typeof(SYS)); }
        }

        /// <summary>
        /// Starts the log: a file log.txt beside the program.
        /// </summary>
        public static void Start()
        {
            FileAppender appender = new FileAppender();
            appender.File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt");
            appender.Layout = new PatternLayout("%date %-5level %message%newline%exception");
            appender.ActivateOptions();
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(SYS).Assembly), appender);
        }
    }
}
