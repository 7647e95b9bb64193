/*
 * Acts as a host program for the update library. It takes the update server URL from the first
 * argument, stores it DES-encrypted in Example.ini next to the executable, and reads it back
 * decrypted. It then asks the server for the latest version. When that version is newer, it shows
 * a message and starts the updater with a zip URL built from the server URL.
 */
using System;
using System.IO;
using UpdateChecker;
using WebUIDemo;

namespace Example
{
    class Program
    {
        /// <summary>
        /// 加密配置用的密钥，必须为8位
        /// </summary>
        const string DesKey = "Example8";

        #region 入口
        /// <summary>
        /// 扮演调用本库的程序：保存设置、检查更新、启动更新程序
        /// </summary>
        /// <param name="args">args[0]：更新服务器地址</param>
        [STAThread]
        static void Main(string[] args)
        {
            // A missing argument throws IndexOutOfRangeException here. The later UpdateHelper
            // calls take no URL argument, so they read this shared static value, and it must be
            // set first.
            Appinfo.ServerURL = args[0];

            //更新地址加密后存入配置文件，再读出解密
            string ini = Path.Combine(UpdateHelper.GetAppDirectory(), "Example.ini");
            // The tests show DesEncrypt returns uppercase hex text, which fits in an INI value.
            // They also show that a key that is not eight characters gives an empty string.
            WinAPI.ProfileWriteValue("Update", "ServerURL", Common.DesEncrypt(Appinfo.ServerURL, DesKey), ini);
            Console.WriteLine("Server URL from Example.ini: " + Common.DesDecrypt(WinAPI.ProfileReadValue("Update", "ServerURL", ini), DesKey));

            // The tests show that an empty string comes back when the server file or the element
            // is missing.
            Console.WriteLine("Latest version: " + UpdateHelper.ReadVersionAttribute(Appinfo.ServerURL, Appinfo.AppName));
            if (UpdateHelper.IsUpdateAvailable())
            {
                UpdateHelper.ShowMessage("A new version of " + Appinfo.AppName + " is available. Click OK to update.");
                // The package address is the server URL plus ".zip". LaunchUpdater hands it to
                // Update.exe together with the process name, the version and the server URL.
                UpdateHelper.LaunchUpdater(Appinfo.ServerURL + ".zip");
                Console.WriteLine("Update.exe started.");
            }
            else
            {
                Console.WriteLine("Version " + Appinfo.Version + " is up to date.");
            }
        }
        #endregion
    }
}
