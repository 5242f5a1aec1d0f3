/*
 * Runs one database backup described by a single packed command-line argument, then checks that
 * the backup file exists and is not empty. A failed or empty backup file is deleted. The outcome
 * is then reported as the ANSI text "True" or "False" to a window found by title, through a
 * WM_COPYDATA message. The payload is carried in Copydatastruct, whose field layout is what
 * SendMessage passes to the receiving window.
 */
using System;
using BRILALIN.Facilitate;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using DAL;
using Facilitate;
using System.IO;
using CommonFuncManager.Facilitate;

namespace BackupConsole
{
    public class Program
    {
        /// <summary>
        /// Localized strings keyed by name for the current UI culture; a missing key throws inside
        /// Main's try block and is only logged.
        /// </summary>
        private static Dictionary<string, string> resources;

        /// <summary>
        /// Expects args[0] to hold every field; with no argument, too few fields or bad numbers,
        /// the outer catch logs the error and no message is sent.
        /// </summary>
        public static void Main(string[] args)
        {
            CommonFuncs.LoadAppConfig(ConfigType.BackUp);
            LanguageSetHelper helper = new LanguageSetHelper();
            string lanName = helper.initServerLanguage("BackupConsole.exe").Replace(".xaml", string.Empty);
            CultureInfo ci = new CultureInfo(lanName);
            Thread.CurrentThread.CurrentUICulture = ci;
            resources = FuncHelper.LoadLanguage(Thread.CurrentThread.CurrentUICulture.Name);
            try
            {
                // Rewrites the dash form to the spaced form before any splitting takes place.
                if (args[0].Contains("PostgreSQL-"))
                {
                    args[0] = args[0].Replace("PostgreSQL-", "PostgreSQL ");
                }

                // "|space|" is replaced before "|split|", so "a|space|b|split|c" becomes "a b|c"
                // and splits into "a b" and "c".
                string[] arrayArgs = args[0].Replace("|space|", " ").Replace("|split|", "|").Split('|');
                DBFunction dbFunction = new DBFunction();
                // Field 0 is an integer cast to DBNameEnum, fields 1 to 4 pass through as strings,
                // and field 5 must parse as a boolean such as "True".
                bool isBackUpDB = dbFunction.BackUpDB((DBNameEnum)Convert.ToInt32(arrayArgs[0]), arrayArgs[1], arrayArgs[2], arrayArgs[3], arrayArgs[4], Convert.ToBoolean(arrayArgs[5]));

                // Quotes are stripped so the name can be used as a file path.
                string fileName = dbFunction._idbFunction.FileName.Replace("\"", string.Empty);

                // FindWindow returns 0 when no window has this title.
                int hWnd = FindWindow(null, "DB_Backup");
                string num = string.Empty;
                //获取调用程序的窗口句柄
                if (arrayArgs.Length > 6 && !string.IsNullOrEmpty(arrayArgs[6]))
                {
                    LogApp.Instance.Info(arrayArgs[6]);
                    hWnd = FindWindow(null, arrayArgs[6]);
                    // The "0" is later appended as "_0", so this caller can tell its reply apart
                    // from the default.
                    num = "0";
                }

                Copydatastruct cds = new Copydatastruct();

                FileInfo fileInfo = null;
                try
                {
                    // FileInfo throws on a malformed path; fileInfo then stays null and the backup
                    // counts as failed.
                    fileInfo = new System.IO.FileInfo(fileName);
                }
                catch (Exception ex)
                {
                    LogApp.Instance.Error(ex);
                }
                StringBuilder sb = new StringBuilder();
                // The run counts as a failure when the backup call returned false or when the file
                // is missing or zero bytes long.
                if (!isBackUpDB || fileInfo == null || !fileInfo.Exists || fileInfo.Length == 0)
                {
                    try
                    {
                        if (!isBackUpDB && fileInfo != null && fileInfo.Exists)
                        {
                            System.IO.File.Delete(fileName);
                        }
                        if (fileInfo != null && fileInfo.Exists)
                        {
                            if (fileInfo.Length == 0)
                            {
                                System.IO.File.Delete(fileName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogApp.Instance.Error(ex);
                    }
                    //调用程序的窗口句柄不为空时才发送信息
                    if (hWnd != 0)
                    {
                        // CbData adds one byte for the null terminator, so "False" gives 5 + 1 =
                        // 6.
                        byte[] bytes = Encoding.Default.GetBytes("False");

                        // The value 100 tags the message so the receiver can recognise it.
                        cds.DwData = (IntPtr)100;

                        sb.Append("False");

                        cds.CbData = bytes.Length + 1;
                    }
                    LogApp.Instance.Error(string.Format("BackupConsole exception:{0}", resources["DBBackUpException"]));
                }
                else
                {
                    if (hWnd != 0)
                    {
                        byte[] bytes = Encoding.Default.GetBytes("True");

                        cds.DwData = (IntPtr)100;

                        sb.Append("True");

                        cds.CbData = bytes.Length + 1;
                    }
                }
                if (!string.IsNullOrEmpty(num))
                {
                    sb.Append("_" + num);
                    // One more byte for each appended character of "_0", so CbData still counts
                    // the terminator, e.g. "False_0" gives 7 + 1 = 8.
                    cds.CbData = cds.CbData + ("_" + num).Length;
                }
                // LpData is marshalled as an ANSI string, so the receiver reads single-byte text.
                cds.LpData = sb.ToString();
                LogApp.Instance.Error(string.Format("cds.LpData:{0}\ncds.CbData:{1}", sb.ToString(), cds.CbData));

                // SendMessage blocks until the receiving window has handled WM_COPYDATA.
                SendMessage(hWnd, WM_COPYDATA, 0, ref cds);
            }
            catch (Exception ex)
            {
                LogApp.Instance.Error(ex);
            }
        }
        /// <summary>
        /// 使用SendMessage函数需要定义WM_COPYDATA常量
        /// </summary>
        private const int WM_COPYDATA = 0x004A;
        /// <summary>
        /// 使用SendMessage函数声明引入user32.DLL
        /// </summary>
        /// <param name="hWnd">接收消息的窗体句柄</param>
        /// <param name="Msg">发送给系统的消息</param>
        /// <param name="wParam">指定消息中的附加参数</param>
        /// <param name="lParam">指定消息中的附加参数</param>
        [DllImport("User32.DLL")]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, ref Copydatastruct lParam);
        /// <summary>
        /// 使用FindWindow函数声明引入User32.DLL
        /// </summary>
        /// <param name="lpClassName">窗体类名</param>
        /// <param name="lpWindowName">窗体标题名</param>
        [DllImport("User32.DLL")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);
    }

    /// <summary>
    /// The field order dwData, cbData, lpData must stay as it is, because the receiver reads the
    /// fields in this sequence.
    /// </summary>
    public struct Copydatastruct
    {
        IntPtr dwData;
        /// <summary>
        /// Byte length of the text in lpdata, including its terminator.
        /// </summary>
        int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        string lpdata;

        public IntPtr DwData
        {
            get
            {
                return dwData;
            }

            set
            {
                dwData = value;
            }
        }

        public int CbData
        {
            get
            {
                return cbData;
            }

            set
            {
                cbData = value;
            }
        }

        public string LpData
        {
            get
            {
                return lpdata;
            }

            set
            {
                lpdata = value;
            }
        }
    }
}
