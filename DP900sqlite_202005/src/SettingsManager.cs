using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DP900sqlite_202005
{
    /// <summary>
    /// Keeps the value of each named input control of a form in the user's registry, under the
    /// application and form name: the text of text and combo boxes, the checked state of check
    /// boxes and radio buttons, inside tab pages and group boxes too.
    /// </summary>
    public static class SettingsManager
    {
        /// <summary>
        /// Puts the kept values back. restoreDefaults forgets them instead, so the form keeps the
        /// values it was designed with.
        /// </summary>
        public static void LoadAllSettings(string appName, Form form, bool restoreDefaults)
        {
            if (restoreDefaults)
            {
                Registry.CurrentUser.DeleteSubKeyTree(KeyName(appName, form), false);
                return;
            }
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName(appName, form)))
            {
                if (key == null)
                    return;
                foreach (Control control in InputControls(form))
                {
                    string value = key.GetValue(control.Name) as string;
                    if (value == null)
                        continue;
                    if (control is CheckBox checkBox)
                        checkBox.Checked = value == bool.TrueString;
                    else if (control is RadioButton radioButton)
                        radioButton.Checked = value == bool.TrueString;
                    else
                        control.Text = value;
                }
            }
        }

        public static void SaveAllSettings(string appName, Form form)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName(appName, form)))
            {
                foreach (Control control in InputControls(form))
                {
                    if (control is CheckBox checkBox)
                        key.SetValue(control.Name, checkBox.Checked.ToString());
                    else if (control is RadioButton radioButton)
                        key.SetValue(control.Name, radioButton.Checked.ToString());
                    else
                        key.SetValue(control.Name, control.Text);
                }
            }
        }

        private static string KeyName(string appName, Form form)
        {
            return @"Software\" + appName + @"\" + form.Name;
        }

        private static IEnumerable<Control> InputControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control.Name != "" && (control is TextBox || control is ComboBox || control is CheckBox || control is RadioButton))
                    yield return control;
                foreach (Control child in InputControls(control))
                    yield return child;
            }
        }
    }
}
