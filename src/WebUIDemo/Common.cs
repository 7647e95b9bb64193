/*
 * Provides DES string encryption and INI-file access through kernel32. DesEncrypt turns text into
 * uppercase hex of the DES output and DesDecrypt reverses it. Both use the same eight-character
 * key as key and IV, so text round-trips only with the same key and the same Encoding.Default.
 * WinAPI wraps the Windows private-profile functions that read and write section/key values.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.IO;

namespace WebUIDemo
{
    public class Common
    {
        #region des加密、解密
        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="pToEncrypt">要加密的字符串</param>
        /// <param name="sKey">密钥，且必须为8位</param>
        /// <returns>以16进制形式返回加密后的字符串</returns>
        public static string DesEncrypt(string pToEncrypt, string sKey)
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Encoding.Default depends on the machine, so DesDecrypt must run under the same
                // default to get non-ASCII text back.
                byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);
                //建立加密对象的密钥和偏移量，此值重要，不能修改
                des.Key = Encoding.ASCII.GetBytes(sKey);
                // The key string supplies both the key and the IV, and DES needs exactly 8 bytes.
                // A key of any other length throws here; the catch swallows the error and an empty
                // string is returned.
                des.IV = Encoding.ASCII.GetBytes(sKey);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();

                foreach (byte b in ms.ToArray())
                {
                    // Each byte becomes two uppercase hex digits, so 8 bytes of ciphertext give 16
                    // characters. Because DES pads to 8-byte blocks, the output length is a
                    // multiple of 16.
                    ret.AppendFormat("{0:X2}", b);
                }
            }
            catch { }
            return ret.ToString();
        }

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="pToDecrypt"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public static string DesDecrypt(string pToDecrypt, string sKey)
        {
            MemoryStream ms = new MemoryStream();
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                // Reads the input two hex digits at a time. An odd trailing character is ignored,
                // and a non-hex pair throws, which returns an empty string.
                byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
                for (int x = 0; x < pToDecrypt.Length / 2; x++)
                {
                    inputByteArray[x] = Convert.ToByte(pToDecrypt.Substring(x * 2, 2), 16);
                }
                //建立加密对象的密钥和偏移量
                des.Key = Encoding.ASCII.GetBytes(sKey);
                des.IV = Encoding.ASCII.GetBytes(sKey);

                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock strips the padding, so a wrong key or corrupted data typically
                // fails here and also yields an empty string.
                cs.FlushFinalBlock();
            }
            catch
            {
                return "";
            }
            return Encoding.Default.GetString(ms.ToArray());
        }
        #endregion
    }

    /// <summary>
    /// 这里的WinAPI不是真的API，这里只是为方便操作INI配置文件
    /// </summary>
    public static class WinAPI
    {
        #region 写配置文件
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string value, string path);
        public static void ProfileWriteValue(string section, string key, string value, string path)
        {
            // Passing null as the key or the value makes the Windows function delete that section
            // or key.
            WritePrivateProfileString(section, key, value, path);
        }
        #endregion

        #region 读取配置文件
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string defVal, StringBuilder retVal, int size, string filePath);
        public static string ProfileReadValue(string section, string key, string path)
        {
            // The buffer holds 255 characters, so longer values come back cut short. A missing key
            // or file yields the empty default, and surrounding whitespace is trimmed.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", temp, 255, path);
            return temp.ToString().Trim();
        }
        #endregion
    }

}
