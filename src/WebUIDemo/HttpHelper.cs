/*
 * Performs one HTTP GET with HttpWebRequest. It applies the referer, timeout and redirect setting,
 * then decodes the entire response body with the named encoding into the ref argument. Errors are
 * not caught, so callers see the exception.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace WebUIDemo
{
    public class HttpHelper
    {
        #region 获取网页内容
        /// <summary>
        /// 获取网页内容，失败时抛出异常
        /// </summary>
        /// <param name="html">返回的网页内容</param>
        /// <param name="url">请求地址</param>
        /// <param name="encoding">网页编码</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="referer">来源地址</param>
        /// <param name="timeout">超时(毫秒)</param>
        /// <param name="userAgent">浏览器标识</param>
        /// <param name="allowAutoRedirect">是否允许重定向</param>
        public static void GetResponse(ref string html, string url, string encoding, string cookie, string referer, int timeout, string userAgent, bool allowAutoRedirect)
        {
            // WebRequest.Create yields an HttpWebRequest only for http and https URLs. Any other
            // scheme makes this cast throw InvalidCastException.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Referer = referer;
            request.Timeout = timeout;
            request.AllowAutoRedirect = allowAutoRedirect;
            // GetResponse throws WebException on timeouts and error status codes. In that case
            // html keeps whatever value it had before the call.
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(encoding)))
            {
                // Encoding.GetEncoding throws before any reading when the encoding name is
                // unknown.
                html = reader.ReadToEnd();
            }
        }
        #endregion
    }
}
