/*
 * Checks a remote XML manifest for a newer version of the application and, on request, hands
 * control to a separate updater executable. IsUpdateAvailable builds the manifest URL from
 * Appinfo.ServerURL. DownloadXml fetches and parses it, ReadVersionAttribute pulls out the version
 * attribute, and the result is compared with Appinfo.Version. LaunchUpdater packs the current
 * process path, package path, version and server URL into one separator-joined string and starts
 * Update.exe from the assembly's folder with it. The remaining members are string-joining,
 * process-start and message-box helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebUIDemo;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UpdateChecker
{
    class UpdateHelper
    {
        #region 判断是否存在更新
        /// <summary>
        /// 判断是否存在更新
        /// </summary>
        public static bool IsUpdateAvailable()
        {
            //如果最新的版本号大于本软件的版本号，则返回true
            Version serverVersion;
            return Version.TryParse(ReadVersionAttribute(Appinfo.ServerURL, Appinfo.AppName), out serverVersion) && serverVersion > new Version(Appinfo.Version);
        }

        /// <summary>
        /// 获取最新版本
        /// </summary>
        /// <param name="url">更新XML文件url</param>
        /// <param name="appName">程序名</param>
        /// <returns></returns>
        public static string ReadVersionAttribute(string url, string appName)
        {
            string version;
            try
            {
                // The manifest URL is the base URL followed directly by the suffix, so the base
                // must already end with the manifest's name without its extension.
                string xmlUrl = url + GetUpdateFilePath(appName);
                XmlDocument xmlDocument = null;
                if (!DownloadXml(xmlUrl, ref xmlDocument))
                {
                    version = "";
                }
                else
                {
                    // Expects a root AutoUpdater element with a child named exactly appName that
                    // carries a version attribute. If any of these is missing, the null
                    // dereference throws and the catch below turns it into an empty string.
                    version = xmlDocument.SelectSingleNode("AutoUpdater").SelectSingleNode(appName).Attributes["version"].Value;
                }
            }
            catch
            {
                version = "";
            }
            return version;
        }

        /// <summary>
        /// 更新XML文件的路径
        /// </summary>
        /// <param name="appName">程序名</param>
        /// <returns></returns>
        public static string GetUpdateFilePath(string appName)
        {
            // Returns a fixed extension whatever appName is.
            return ".xml";
        }

        /// <summary>
        /// 下载并加载XML
        /// </summary>
        public static bool DownloadXml(string url, ref XmlDocument xmlDoc)
        {
            bool result;
            // Exceptions from the download or from LoadXml end in the catch, so callers see only
            // true or false.
            try
            {
                string html = "";
                HttpHelper.GetResponse(ref html, url, "utf-8", string.Empty, url, 10000, "", true);
                xmlDoc = new XmlDocument();
                // Clearing the resolver keeps LoadXml from fetching external DTDs or entities
                // referenced by the downloaded text.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(html);
                result = true;
            }
            catch
            {
                // If LoadXml threw, xmlDoc may already hold a new empty XmlDocument, so callers
                // must test the return value, not the reference.
                result = false;
            }
            return result;
        }

        #endregion

        #region 更新类
        /// <summary>
        /// 当前程序目录
        /// </summary>
        public static string GetAppDirectory()
        {
            // This uses the executing assembly's location, so Update.exe is looked up beside this
            // assembly, not in the working directory.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// 执行自动更新下载
        /// </summary>
        public static void LaunchUpdater(string packagePath)
        {
            StartProcess(Path.Combine(GetAppDirectory(), "Update.exe"), JoinStrings(new List<string>
            {
                GetCurrentProcessName(),//启动更新的程序名字、会传到更新类
                packagePath,//升级文件下载路径(压缩包路径)
                Appinfo.Version,//当前版本
                Appinfo.ServerURL,//更新XML文件的url
            }, "|sp|"));
        }
        #endregion

        #region 当前进程名
        /// <summary>
        /// 当前进程名
        /// </summary>
        public static string GetCurrentProcessName()
        {
            // Gives the main module's full path with ".exe" removed, e.g. C:\App\Demo.exe becomes
            // C:\App\Demo. Replace removes every occurrence, including one inside a folder name.
            return Process.GetCurrentProcess().MainModule.FileName.Replace(".exe", "");
        }
        #endregion

        #region 拼接参数
        /// <summary>
        /// 拼接字符串(数组)
        /// </summary>
        /// <param name="paramArray">要拼接的字符串参数</param>
        /// <param name="joinString">拼接符号</param>
        /// <returns></returns>
        public static string JoinItems<T>(T[] paramArray, string joinString)
        {
            string text = "";
            foreach (T item in paramArray)
            {
                // An item counts as first while the accumulated text is still empty, so leading
                // null or empty items add no separator, and a later null item adds the separator
                // followed by nothing. Example: [null, 1, 2] with "," gives "1,2".
                text = text == "" ? (item == null ? "" : item.ToString()) : text + joinString + (item == null ? null : item.ToString());
            }
            return text;
        }

        /// <summary>
        /// 拼接字符串(List(String))
        /// </summary>
        /// <param name="listString">要拼接的字符串列表</param>
        /// <param name="joinString">拼接符号</param>
        /// <returns></returns>
        public static string JoinStrings(List<string> listString, string joinString)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string value in listString)
            {
                // Whether the separator is prepended depends on the builder being empty, not on
                // the loop position, so ["", "b"] with "|sp|" yields "b" rather than "|sp|b".
                if (stringBuilder.Length == 0)
                {
                    stringBuilder.Append(value);
                }
                else
                {
                    stringBuilder.Append(joinString + value);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 拼接字符串(List(Double))
        /// </summary>
        /// <param name="listDouble">要拼接的数字列表</param>
        /// <param name="joinString">拼接符号</param>
        /// <returns></returns>
        public static string JoinDoubles(List<double> listDouble, string joinString)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (double num in listDouble)
            {
                if (stringBuilder.Length == 0)
                {
                    // double.ToString uses the current culture, so the decimal mark follows the
                    // machine's locale.
                    stringBuilder.Append(num.ToString());
                }
                else
                {
                    stringBuilder.Append(joinString + num.ToString());
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 拼接字符串(List(String))
        /// </summary>
        public static string ConcatStrings(List<string> listString)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string value in listString)
            {
                stringBuilder.Append(value);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 拼接字符串(Dictionary(string、string))
        /// </summary>
        /// <param name="dictionary">要拼接的字符串列表</param>
        /// <param name="joinString">拼接符号</param>
        /// <returns></returns>
        public static string JoinKeyValuePairs(Dictionary<string, string> dictionary, string joinString)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Pairs come out in the dictionary's enumeration order, e.g. {a:1, b:2} with "&" gives
            // "a=1&b=2". Keys and values are not escaped.
            foreach (string key in dictionary.Keys)
            {
                string pair = key + "=" + dictionary[key];
                if (stringBuilder.Length == 0)
                {
                    stringBuilder.Append(pair);
                }
                else
                {
                    stringBuilder.Append(joinString + pair);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 拼接字符串
        /// </summary>
        public static string JoinStringsFrom(List<string> listString, string joinString, int startIndex)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // A startIndex at or beyond Count gives an empty string, and a negative one makes the
            // indexer throw ArgumentOutOfRangeException.
            for (int i = startIndex; i < listString.Count; i++)
            {
                string value = listString[i];
                if (stringBuilder.Length == 0)
                {
                    stringBuilder.Append(value.ToString());
                }
                else
                {
                    stringBuilder.Append(joinString + value.ToString());
                }
            }
            return stringBuilder.ToString();
        }

        #endregion

        #region 启动进程
        /// <summary>
        /// 启动进程
        /// </summary>
        /// <param name="filename">进程文件所在位置</param>
        public static void StartProcess(string filename, string paramString = "")
        {
            Process process = new Process();
            process.StartInfo.FileName = filename;
            if (paramString != "")
            {
                // The whole parameter string is wrapped in one pair of double quotes after a
                // leading space, so the child process receives it as a single argument even when
                // it contains spaces.
                paramString = " \"" + paramString + "\"";
                process.StartInfo.Arguments = paramString;
            }
            // Start returns once the process is launched and does not wait for it to exit.
            process.Start();
        }
        #endregion

        #region 扩展MsBox
        /// <summary>
        /// 扩展MsBox
        /// </summary>
        /// <param name="message">显示内容</param>
        /// <param name="halfScreen">是否是半屏显示</param>
        /// <param name="icon">图标类型</param>
        /// <param name="verifyCode">验证码</param>
        public static void ShowMessage(string message, bool halfScreen = true, MessageBoxIcon icon = MessageBoxIcon.Asterisk, string verifyCode = "")
        {
            // An empty verifyCode is replaced by a fixed default before the dialog is built.
            if (verifyCode == "")
            {
                verifyCode = "Hello-安全之家";
            }
            // ShowDialog blocks the caller until the message box is closed.
            new FrmMessageBox(message, verifyCode, false, halfScreen).ShowDialog();
        }
        #endregion
    }
}
