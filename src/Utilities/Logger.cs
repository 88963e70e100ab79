/*
 * Wraps an NLog logger behind info, warning and error methods. The first Logger created while NLog
 * has no configuration installs a file target writing logs_tray_app.log under
 * CommonApplicationData, in Evsaria/ValviraStorageGateway; later instances find that configuration
 * and reuse it.
 */
using NLog;
using NLog.Config;
using NLog.Targets;
using System;
using System.IO;

namespace QuameRex.Utilities
{
    class Logger
    {
        private NLog.Logger nlogger;

        private void SetupLogger()
        {
            var config = new LoggingConfiguration();
            var logfile = new FileTarget("logfile")
            {
                FileName = GetLogFilePath(),
                CreateDirs = true,
                ArchiveAboveSize = 524288000  // Archive log file if larger than 500 MB    
            };
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, logfile);
            // This replaces the process-wide NLog configuration, so every NLog logger in the
            // process writes to this file.
            LogManager.Configuration = config;
        }

        private string GetLogFilePath()
        {
            string logFilePath = Path.Combine(
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "Evsaria/ValviraStorageGateway/"),
                "logs_tray_app.log");

            return logFilePath;
        }

        public Logger()
        {
            // Called inside Logger itself, so every message carries this class's name rather than
            // the caller's.
            nlogger = NLog.LogManager.GetCurrentClassLogger();

            if (nlogger.Factory.Configuration == null)
            {
                this.SetupLogger();
            }
        }

        public void info(string message)
        {
            nlogger.Info(message);
        }

        public void warning(string message)
        {
            nlogger.Warn(message);
        }

        public void error(string error)
        {
            nlogger.Error(error);
        }
    }
}
