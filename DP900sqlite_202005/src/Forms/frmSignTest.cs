using System.Windows.Forms;

namespace DP900sqlite_202005.Forms
{
    /// <summary>
    /// Shows in demo mode what one side of the scoreboard sign shows.
    /// </summary>
    public partial class frmSignTest : Form
    {
        public frmSignTest()
        {
            InitializeComponent();
        }
    }
}
