using System;
using System.IO;

namespace CynoTix.Helper
{
    /// <summary>
    /// Minimal file logger. Each call appends one timestamped line to a daily file in a folder named
    /// after the log, under the application's base directory, for example
    /// "EasyPayNotification/EasyPayNotification_20250321.txt". Failures are swallowed so that
    /// logging never breaks the caller.
    /// </summary>
    public static class LogWriter
    {
        private static readonly object _lock = new object();

        public static void LogWrite(string message, string logName)
        {
            try
            {
                string folderName = string.IsNullOrWhiteSpace(logName) ? "Logs" : logName.Trim();
                string folderPath = Path.Combine(AppContext.BaseDirectory, folderName);
                string filePath = Path.Combine(folderPath, $"{folderName}_{DateTime.Now:yyyyMMdd}.txt");
                string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} : {message}{Environment.NewLine}";

                lock (_lock)
                {
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    File.AppendAllText(filePath, line);
                }
            }
            catch
            {
                // Logging must not throw into the request pipeline.
            }
        }
    }
}
