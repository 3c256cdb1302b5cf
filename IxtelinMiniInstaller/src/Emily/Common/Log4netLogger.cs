using System;
using System.IO;
using log4net;
using log4net.Config;

namespace Ixtelin.Emily.Common
{
    public class Log4netLogger : ILogger
    {
        private readonly ILog m_log;

        public Log4netLogger(Type type)
        {
            m_log = LogManager.GetLogger(type);
        }

        /// <summary>
        /// Loads configFile from beside the exe; the log file is named after appName in folder.
        /// </summary>
        public static void Configure(string appName, string configFile, string folder)
        {
            GlobalContext.Properties["LogFile"] = Path.Combine(folder, appName + ".log");
            XmlConfigurator.Configure(new FileInfo(Path.Combine(Path.GetDirectoryName(typeof(Log4netLogger).Assembly.Location), configFile)));
        }

        public void Debug(string format, params object[] args)
        {
            m_log.DebugFormat(format, args);
        }
    }
}
