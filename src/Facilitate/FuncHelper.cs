/*
 * Loads a language file from the Language folder beside the program. It turns each child of the
 * root element into an entry that maps its x:Key to its text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Facilitate
{
    public static class FuncHelper
    {
        /// <summary>
        /// x:Key lives in the standard XAML namespace, so a lookup of a plain Key attribute would
        /// not find it.
        /// </summary>
        private static readonly XNamespace xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// 读取程序旁Language文件夹中的语言文件，返回以x:Key为键的字符串
        /// </summary>
        /// <param name="cultureName">语言名，如"zh-CN"</param>
        public static Dictionary<string, string> LoadLanguage(string cultureName)
        {
            Dictionary<string, string> resources = new Dictionary<string, string>();
            XDocument document = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Language", cultureName + ".xaml"));
            foreach (XElement element in document.Root.Elements())
            {
                // If a key repeats, the last element's text wins. An element without x:Key casts
                // to a null key, and the indexer then throws.
                resources[(string)element.Attribute(xaml + "Key")] = element.Value;
            }
            return resources;
        }
    }
}
