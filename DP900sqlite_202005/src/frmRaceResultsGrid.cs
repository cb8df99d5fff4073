using System.Windows.Forms;
using DP900Library;

namespace DP900sqlite_202005
{
    /// <summary>
    /// All logged runs in a grid whose column order, width and visibility the grid keeps between
    /// openings.
    /// </summary>
    public partial class frmRaceResultsGrid : Form
    {
        /// <summary>
        /// Cells holding this marker have no valid reading and are shown empty.
        /// </summary>
        public static decimal defaultTime = RunModel.notValid;

        public frmRaceResultsGrid()
        {
            InitializeComponent();
            dgvRuns.DataSource = DataAccess.LoadRunsBinding();
        }

        private void dgvRuns_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value is decimal time && time == defaultTime)
            {
                e.Value = "";
                e.FormattingApplied = true;
            }
        }
    }
}
