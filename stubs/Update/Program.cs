// 替身：代替独立的更新程序 Update.exe，只记录收到的参数，不下载、不替换程序。
using System;
using System.IO;

namespace Update
{
    class Program
    {
        #region 入口
        /// <summary>
        /// 按 "|sp|" 拆分唯一的参数，逐行写入本目录的 Update.log 并打印
        /// </summary>
        static void Main(string[] args)
        {
            string[] parts = args[0].Split(new[] { "|sp|" }, StringSplitOptions.None);
            File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update.log"), parts);
            foreach (string part in parts)
            {
                Console.WriteLine(part);
            }
        }
        #endregion
    }
}
