/*
 * Checks two helpers. DES encryption must round-trip through hex text, and INI-style profile reads
 * and writes must keep keys separate per section.
 */
using System.IO;
using WebUIDemo;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        #region des加密、解密
        [Fact]
        public void Des_RoundTripsWithEightCharacterKey()
        {
            string hex = Common.DesEncrypt("更新地址 http://127.0.0.1", "12345678");
            // Output must be uppercase hex only, so it can be stored as plain text.
            Assert.Matches("^[0-9A-F]+$", hex);
            Assert.Equal("更新地址 http://127.0.0.1", Common.DesDecrypt(hex, "12345678"));
            // A key that is not eight characters long gives an empty string rather than an
            // exception.
            Assert.Equal("", Common.DesEncrypt("text", "short"));
        }
        #endregion

        #region 配置文件
        [Fact]
        public void Profile_WritesAndReadsKeysInSections()
        {
            // A random file name in the temp folder keeps parallel or repeated runs from sharing
            // state.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            WinAPI.ProfileWriteValue("Update", "Url", "http://127.0.0.1/update", path);
            WinAPI.ProfileWriteValue("Other", "Name", "更新", path);
            WinAPI.ProfileWriteValue("Update", "Version", "1.0.0.0", path);
            // Writing an existing key again replaces its value. The following read expects "new",
            // not the first URL.
            WinAPI.ProfileWriteValue("Update", "Url", "http://127.0.0.1/new", path);
            Assert.Equal("http://127.0.0.1/new", WinAPI.ProfileReadValue("Update", "Url", path));
            Assert.Equal("1.0.0.0", WinAPI.ProfileReadValue("Update", "Version", path));
            Assert.Equal("更新", WinAPI.ProfileReadValue("Other", "Name", path));
            // A key absent from an existing section reads back as an empty string.
            Assert.Equal("", WinAPI.ProfileReadValue("Other", "Url", path));
            File.Delete(path);
        }
        #endregion
    }
}
