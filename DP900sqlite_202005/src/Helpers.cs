using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using DP900Library;

namespace DP900sqlite_202005
{
    /// <summary>
    /// Helpers shared by the drivers and the forms. Text that does not parse gives 0.
    /// </summary>
    public static class Helpers
    {
        public static int StrToInt(string text)
        {
            int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value);
            return value;
        }

        public static long StrToLong(string text)
        {
            long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long value);
            return value;
        }

        /// <summary>
        /// Rounded to decimalPlaces; ".5" parses as 0.5.
        /// </summary>
        public static decimal StrToDecimal(this string text, int decimalPlaces)
        {
            decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value);
            return Math.Round(value, decimalPlaces);
        }

        public static decimal RoundDown(decimal value, int decimalPlaces)
        {
            return RunModel.RoundDown(value, decimalPlaces);
        }

        /// <summary>
        /// Blocks the calling thread.
        /// </summary>
        public static void wait(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// The text between the first start character and the end character after it: "@0103S13=98765"
        /// with 'S' and '=' gives "13". Empty when either is missing.
        /// </summary>
        public static string GetStringBetweenCharacters(string text, char start, char end)
        {
            int from = text.IndexOf(start) + 1;
            int to = from == 0 ? -1 : text.IndexOf(end, from);
            return to < 0 ? "" : text.Substring(from, to - from);
        }

        public static void MessageOnTop(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.None,
                MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        /// Shows the message over owner in that font size, without waiting, and closes it after
        /// that many seconds. Called from timer and serial threads, so it runs on owner's thread.
        /// </summary>
        public static void MessageOnTop(string message, Form owner, int fontSize, int seconds)
        {
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new Action(() => MessageOnTop(message, owner, fontSize, seconds)));
                return;
            }
            Form messageForm = new Form
            {
                Text = Application.ProductName,
                TopMost = true,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                StartPosition = FormStartPosition.CenterParent
            };
            messageForm.Controls.Add(new Label
            {
                Text = message,
                Font = new Font(messageForm.Font.FontFamily, fontSize),
                AutoSize = true,
                Padding = new Padding(20)
            });
            System.Windows.Forms.Timer closeTimer = new System.Windows.Forms.Timer { Interval = seconds * 1000 };
            closeTimer.Tick += (sender, e) =>
            {
                closeTimer.Dispose();
                messageForm.Close();
            };
            closeTimer.Start();
            messageForm.Show(owner);
        }
    }
}
