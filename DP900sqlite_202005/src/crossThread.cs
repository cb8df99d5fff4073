/*
 * Sets control properties from any thread. A call made off the control's UI thread is queued back
 * onto it with BeginInvoke, which re-enters the same method there and returns without waiting.
 */
using System.Windows.Forms;

namespace DP900sqlite_202005
{
    public static class CrossThread
    {
        private delegate void SetAnyPropertyCallBack(Control c, string Property, object Value);

        public static void SetControlProperty(Control c, string Property, object Value)
        {
            // If the name is not a public property of the control's type, the call does nothing.
            if (c.GetType().GetProperty(Property) != null)
            {
                if (c.InvokeRequired)
                {
                    SetAnyPropertyCallBack d = new SetAnyPropertyCallBack(SetControlProperty);
                    c.BeginInvoke(d, new object[] { c, Property, Value });
                }
                else
                {
                    c.GetType().GetProperty(Property).SetValue(c, Value, null);
                }
            }
        }

        private delegate void SetTextPropertyCallBack(Control c, string Value);

        public static void SetTextProperty(Control c, string Value)
        {
            if (c.InvokeRequired)
            {
                SetTextPropertyCallBack d = new SetTextPropertyCallBack(SetTextProperty);
                // The text is applied later, once the UI thread runs the queued call.
                c.BeginInvoke(d, new object[] { c, Value });
            }
            else
            {
                c.Text = Value;
            }
        }
    }


}
