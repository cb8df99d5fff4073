using System.Windows.Forms;

namespace DP900sqlite_202005
{
    /// <summary>
    /// Which results are spoken after each race; the choices are kept like the settings window's.
    /// </summary>
    public partial class frmSound : Form
    {
        public frmSound()
        {
            InitializeComponent();
            // Loaded here, not on Load, since the results are spoken whether or not this window
            // was ever shown.
            SettingsManager.LoadAllSettings(Application.ProductName, this, false);
        }

        private void frmSound_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Hidden rather than closed, so the same instance is read and shown again. A restart or
            // the application's exit closes it.
            SettingsManager.SaveAllSettings(Application.ProductName, this);
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            Hide();
        }
    }
}
