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
            Assert.Matches("^[0-9A-F]+$", hex);
            Assert.Equal("更新地址 http://127.0.0.1", Common.DesDecrypt(hex, "12345678"));
            Assert.Equal("", Common.DesEncrypt("text", "short"));
        }
        #endregion
    }
}
