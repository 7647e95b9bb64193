/*
 * Builds a plain modal dialog. The caption is the verifyCode, the message fills the body, and an
 * OK button sits along the bottom. Because the button carries DialogResult.OK and is the
 * AcceptButton, both clicking it and pressing Enter close a ShowDialog call with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UpdateChecker
{
    /// <summary>
    /// 扩展消息框
    /// </summary>
    class FrmMessageBox : Form
    {
        #region 构造
        /// <summary>
        /// 扩展消息框
        /// </summary>
        /// <param name="message">显示内容</param>
        /// <param name="verifyCode">验证码(标题)</param>
        /// <param name="topMost">是否置顶</param>
        /// <param name="halfScreen">是否是半屏显示</param>
        public FrmMessageBox(string message, string verifyCode, bool topMost, bool halfScreen)
        {
            Text = verifyCode;
            TopMost = topMost;
            StartPosition = FormStartPosition.CenterScreen;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Half-screen size comes from the primary screen's working area, so a 1920×1040 area
            // gives 960×520. Otherwise the size is a fixed 360×200.
            Size = halfScreen ? new Size(area.Width / 2, area.Height / 2) : new Size(360, 200);

            Button btnOK = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // The label is added before the button on purpose. WinForms docks the last-added
            // control first, so the button claims the bottom strip and the Fill label takes only
            // the space that remains.
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, Padding = new Padding(12) });
            Controls.Add(btnOK);
            AcceptButton = btnOK;
        }
        #endregion
    }
}
