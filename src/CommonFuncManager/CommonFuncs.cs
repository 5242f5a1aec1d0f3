/*
 * Points this process's configuration at a file beside the program, chosen by a ConfigType value.
 */
using System;
using System.IO;

namespace CommonFuncManager.Facilitate
{
    /// <summary>
    /// 配置文件的种类，文件名为种类名加.config
    /// </summary>
    public enum ConfigType
    {
        BackUp
    }

    public static class CommonFuncs
    {
        /// <summary>
        /// 把程序旁的配置文件（如BackUp.config）设为本进程的配置文件，须在读取配置前调用
        /// </summary>
        public static void LoadAppConfig(ConfigType configType)
        {
            // Adding the enum to a string uses its member name, so ConfigType.BackUp gives
            // BackUp.config under AppContext.BaseDirectory.
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", Path.Combine(AppContext.BaseDirectory, configType + ".config"));
        }
    }
}
