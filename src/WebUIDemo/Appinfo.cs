/*
 * Holds process-wide static settings: the version, name and server base URL used by the update
 * check, plus shared lists and flags for QQ sending.
 */
using System;
using System.Collections.Generic;

namespace WebUIDemo
{
    public class Appinfo
    {
        /// <summary>
        /// This must stay parseable by System.Version, because IsUpdateAvailable compares it with
        /// the server value.
        /// </summary>
        public static string Version = "1.0.0.0";//当前版本
        public static string AppName = "PELLAVO";//程序名字

        //接收QQ容器
        public static List<string> QQListReg = new List<string>();
        //发送的QQ容器
        public static List<string> QQListTH = new List<string>();
        //发送的QQ容器签名
        public static string QQListSign = "";
        //发送消息间隔
        public static double QQListTime = 0.1;
        //停止发送
        public static bool QQSend = false;
        //内容列表
        public static List<string> QQListNR = new List<string>();
        //在线自动更新Xml地址
        public static string ServerURL = "http://您的服务器地址";

    }
}
