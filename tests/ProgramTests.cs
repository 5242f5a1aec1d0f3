/*
 * Starts BackupConsole.dll in a separate dotnet process for each scenario, then checks the backup
 * files, the window files and the log it wrote. Each test gets its own temp folder, which holds
 * both the backups and, through USER32_WINDOWS, the window files. Run clears the Log folder before
 * each start, so the text it returns comes from that one run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace BackupConsole.Tests
{
    /// <summary>
    /// Runs the built program as its callers do, against the database that .ci/run creates, with the
    /// User32 stand-in's windows as files in a new folder.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// This ends at password=, so each test appends the password. The failing test appends a
        /// value that makes the backup fail.
        /// </summary>
        private const string Connection = "host=localhost|space|port=5432|space|user=postgres|space|password=";

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a fresh folder.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        [Fact]
        public void BackUpWritesTheFileAndSendsTrue()
        {
            string window = Window("DB_Backup");
            string manual = Path.Combine(folder, "manual.backup");
            Run("0", string.Empty, Connection + "postgres", "backuptest", folder, "True");
            Run("0", string.Empty, Connection + "postgres", "backuptest", manual, "False");

            // The 14 wildcards match the timestamp that PostgreSQLFunction puts in automatic
            // backup names. manual.backup is in the same folder but does not match.
            Assert.Single(Directory.GetFiles(folder, "backuptest_??????????????.backup"), file => new FileInfo(file).Length > 0);
            Assert.True(new FileInfo(manual).Length > 0);
            // The window file gets one line per message, so two runs give two lines.
            Assert.Equal("100 5 True\n100 5 True\n", File.ReadAllText(window));
        }

        [Fact]
        public void FailedBackUpRemovesTheFileAndSendsFalseToTheNamedWindow()
        {
            string window = Window("Caller");
            string file = Path.Combine(folder, "failed.backup");
            // The file is created beforehand so the test can show that a failed run deletes it.
            File.WriteAllText(file, "left behind");
            string log = Run("0", string.Empty, Connection + "wrong", "backuptest", file, "False", "Caller");

            Assert.False(File.Exists(file));
            Assert.Equal("100 8 False_0\n", File.ReadAllText(window));
            Assert.Contains("BackupConsole exception:数据库备份失败", log);
        }

        [Fact]
        public void UnknownKindIsLoggedAndNothingIsSent()
        {
            string window = Window("DB_Backup");
            // Kind 1 is not a defined DBNameEnum value, so DBFunction's default case throws before
            // pg_dump is started.
            string log = Run("1", string.Empty, Connection + "postgres", "backuptest", folder, "True");

            Assert.Empty(File.ReadAllText(window));
            Assert.Contains("NotSupportedException", log);
        }

        /// <summary>
        /// Opens a window of the given title and returns the path of its file.
        /// </summary>
        private string Window(string title)
        {
            string path = Path.Combine(folder, title);
            File.WriteAllText(path, string.Empty);
            return path;
        }

        /// <summary>
        /// Runs the program with the fields joined by "|split|" and returns what it logged.
        /// </summary>
        private string Run(params string[] fields)
        {
            // The program runs from this same directory, so its logs land in this folder.
            string logFolder = Path.Combine(AppContext.BaseDirectory, "Log");
            if (Directory.Exists(logFolder))
            {
                Directory.Delete(logFolder, true);
            }
            ProcessStartInfo startInfo = new ProcessStartInfo("dotnet");
            startInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "BackupConsole.dll"));
            startInfo.ArgumentList.Add(string.Join("|split|", fields));
            startInfo.Environment["USER32_WINDOWS"] = folder;
            using (Process process = Process.Start(startInfo))
            {
                process.WaitForExit();
            }
            // This joins every log file, because a run that crosses midnight writes into two
            // files.
            return string.Concat(Directory.GetFiles(logFolder).Select(File.ReadAllText));
        }
    }
}
