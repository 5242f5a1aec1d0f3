/*
 * Builds a pg_dump command line from the arguments, starts it and blocks until it exits. FileName
 * stays null until BackUpDB runs, and then holds the quoted path from the latest call.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace DAL
{
    /// <summary>
    /// 用pg_dump备份PostgreSQL数据库
    /// </summary>
    public class PostgreSQLFunction : IDBFunction
    {
        private string fileName;

        public string FileName
        {
            get
            {
                return fileName;
            }
        }

        /// <summary>
        /// 以自定义格式(-F c)把数据库写入备份文件，pg_dump退出码为0时返回true
        /// </summary>
        public bool BackUpDB(string toolPath, string connectionString, string dataBase, string backUpPath, bool isAuto)
        {
            if (isAuto)
            {
                // An automatic backup gets a file name made of the database name and the local
                // time to the second, such as backuptest_ followed by 14 digits.
                backUpPath = Path.Combine(backUpPath, string.Format("{0}_{1}.backup", dataBase, DateTime.Now.ToString("yyyyMMddHHmmss")));
            }
            fileName = "\"" + backUpPath + "\"";
            // The connection string and dbname go into one quoted -d value, so pg_dump reads them
            // as a single connection string.
            string arguments = string.Format("-F c -f {0} -d \"{1} dbname={2}\"", fileName, connectionString, dataBase);
            // With an empty toolPath, Path.Combine returns just pg_dump.
            using (Process process = Process.Start(Path.Combine(toolPath, "pg_dump"), arguments))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }
    }
}
