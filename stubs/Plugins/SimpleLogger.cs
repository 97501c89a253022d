// Stand-in for Plugin.SimpleLogger: log lines at or above the configured level are appended to <Folder>/<name>.log.
using System;
using System.IO;
using Plugin.SimpleLogger.Abstractions;

namespace Plugin.SimpleLogger.Abstractions
{
    public enum LogLevel { Debug, Info, Warning, Error }
}

namespace Plugin.SimpleLogger
{
    public static class CrossSimpleLogger
    {
        public static SimpleLogger Current { get; } = new SimpleLogger();
    }

    public class SimpleLogger
    {
        private string fileName = "SimpleLogger";
        private LogLevel level;

        public string Folder { get; set; } = Path.GetTempPath();

        public string FilePath => Path.Combine(Folder, fileName + ".log");

        /// <summary>
        /// Keeps only the file name and level, so the file is never rotated or capped by file count
        /// or size.
        /// </summary>
        public void Configure(string logFileName, int maxLogFilesCount, int maxLogFileSizeKb, LogLevel logLevel)
        {
            fileName = logFileName;
            level = logLevel;
        }

        public void Debug(string message) => Write(LogLevel.Debug, message);

        public void Error(string message, Exception exception) => Write(LogLevel.Error, $"{message}: {exception}");

        private void Write(LogLevel lineLevel, string message)
        {
            if (lineLevel < level)
                return;
            lock (this)
                File.AppendAllText(FilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{lineLevel}] {message}{Environment.NewLine}");
        }
    }
}
