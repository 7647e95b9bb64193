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
            //如果最新的版本号大于本软件的的版本号，则返回true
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
            string text;
            try
            {
                string url2 = url + GetUpdateFilePath(appName);
                XmlDocument xmlDocument = null;
                if (!DownloadXml(url2, ref xmlDocument))
                {
                    text = "";
                }
                else
                {
                    text = xmlDocument.SelectSingleNode("AutoUpdater").SelectSingleNode(appName).Attributes["version"].Value;
                }
            }
            catch
            {
                text = "";
            }
            return text;
        }

        /// <summary>
        /// 更新XML文件的路径
        /// </summary>
        /// <param name="appName">程序名</param>
        /// <returns></returns>
        public static string GetUpdateFilePath(string appName)
        {
            string result = ".xml";
            return result;
        }

        /// <summary>
        /// 下载并加载XML
        /// </summary>
        public static bool DownloadXml(string url, ref XmlDocument xmlDoc)
        {
            bool result;
            try
            {
                string text = url;
                string text2 = "";
                HttpHelper.GetResponse(ref text2, url, "utf-8", string.Empty, text, 10000, "", true);
                xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(text2);
                result = true;
            }
            catch
            {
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
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location.ToString());
        }

        /// <summary>
        /// 执行自动更新下载
        /// </summary>
        public static void LaunchUpdater(string Performer)
        {
            StartProcess(Path.Combine(GetAppDirectory(), "Update.exe"), JoinStrings(new List<string>
            {
                GetCurrentProcessName(),//启动更新的程序名字、会传到更新类
                Performer,//升级文件下载路径(压缩包路径)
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
            foreach (T i in paramArray)
            {
                text = ((text == "") ? ((i == null) ? "" : i.ToString()) : (text + joinString + ((i == null) ? null : i.ToString())));
            }
            return text;
        }

        /// <summary>
        /// 拼接字符串(List(String))
        /// </summary>
        /// <param name="list">要拼接的字符串列表</param>
        /// <param name="joinString">拼接符号</param>
        /// <returns></returns>
        public static string JoinStrings(List<string> listString, string joinString)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string value in listString)
            {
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
        /// <param name="list">要拼接的字符串列表</param>
        /// <param name="joinString">拼接符号</param>
        /// <returns></returns>
        public static string JoinDoubles(List<double> listDouble, string joinString)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (double num in listDouble)
            {
                if (stringBuilder.Length == 0)
                {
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
            foreach (string text in dictionary.Keys)
            {
                string text2 = text + "=" + dictionary[text];
                if (stringBuilder.Length == 0)
                {
                    stringBuilder.Append(text2);
                }
                else
                {
                    stringBuilder.Append(joinString + text2);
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
                paramString = " \"" + paramString + "\"";
                process.StartInfo.Arguments = paramString;
            }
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
            if (verifyCode == "")
            {
                verifyCode = "Hello-安全之家";
            }
            new FrmMessageBox(message, verifyCode, false, halfScreen).ShowDialog();
        }
        #endregion
    }
}
