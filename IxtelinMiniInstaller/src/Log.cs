/*
 * Configures one log4net-backed logger and publishes it through the static LoggerInstance field.
 * SetUp must run before any Log.LoggerInstance call, because the field stays null until then.
 */
using System;
using System.Reflection;
using Ixtelin.Emily.Common;

namespace Ixtelin.MiniInstaller
{
    public sealed class Log    
    {
        public static ILogger LoggerInstance;         
        private static volatile Log m_instance = null;
        private static object m_lock = new object();        
        bool m_init = false;                

        private static ILogger _logger = null; 
        
        public static void SetUp()
        {
            // Log files go under the machine-wide application data folder, for example
            // C:\ProgramData on usual installs.
            string logFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            /*
           * Public SetUp accepts the Names of the Application, log4net and Directory
           */
            Log4netLogger.Configure("RzWizard", "config.log4net", logFolder);
                      
            _logger = new Log4netLogger(MethodBase.GetCurrentMethod().DeclaringType);

            LoggerInstance = _logger;
        }
                                                                         
    }
}
