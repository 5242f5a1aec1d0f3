/*
 * Provides one shared instance whose Info and Error calls all go through Write, which opens and
 * appends to the day's file on every call.
 */
using System;
using System.IO;

namespace Facilitate
{
    /// <summary>
    /// 把带时间和级别的日志行追加到程序旁的Log/yyyyMMdd.log
    /// </summary>
    public class LogApp
    {
        public static readonly LogApp Instance = new LogApp();

        public void Info(string message)
        {
            Write("INFO", message);
        }

        public void Error(string message)
        {
            Write("ERROR", message);
        }

        public void Error(Exception ex)
        {
            Write("ERROR", ex.ToString());
        }

        private void Write(string level, string message)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Log");
            DateTime now = DateTime.Now;
            // Creates the Log folder when it is missing and does nothing when it already exists.
            Directory.CreateDirectory(folder);
            // The file name and the line's timestamp come from the same DateTime value, so a line
            // written around midnight goes into the file of its own date.
            File.AppendAllText(Path.Combine(folder, now.ToString("yyyyMMdd") + ".log"), string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", now, level, message, Environment.NewLine));
        }
    }
}
