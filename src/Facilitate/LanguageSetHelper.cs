/*
 * Reads a per-program language setting from appSettings in the current configuration file.
 */
using System.Configuration;

namespace Facilitate
{
    public class LanguageSetHelper
    {
        /// <summary>
        /// 返回配置中该程序的语言文件名，如"zh-CN.xaml"
        /// </summary>
        /// <param name="exeName">程序名，即appSettings的键</param>
        public string initServerLanguage(string exeName)
        {
            // Returns null when no key matches exeName.
            return ConfigurationManager.AppSettings[exeName];
        }
    }
}
