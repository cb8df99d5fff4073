/*
 * A DataGridView that keeps each grid's column order, visibility and width in user settings, keyed
 * by the control's Name. When the control is created, any layout saved under that name is applied.
 * When it is disposed, the current layout is written back and saved, but only if the user may
 * reorder columns. Grids that share a Name share one saved entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DP900sqlite_202005.Code
{
    [Description("Extension of the System.Windows.Forms.DataGridView")]
    [ToolboxBitmap(typeof(DataGridView))]
    public class gfDataGridView : DataGridView
    {
        /// <summary>
        /// The layout is saved before base disposal, while Columns is still populated.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            SaveColumnOrder();
            base.Dispose(disposing);
        }

        private void SaveColumnOrder()
        {
            if (this.AllowUserToOrderColumns)
            {
                List<ColumnOrderItem> displayIndexOrderList = new List<ColumnOrderItem>();
                var columnCollection = this.Columns;
                // Each column is recorded by its collection index, so restoring assumes the grid
                // has the same columns in the same order.
                for (int i = 0; i < columnCollection.Count; i++)
                {
                    displayIndexOrderList.Add(new ColumnOrderItem
                    {
                        ColumnIndex = i,
                        DisplayIndex = columnCollection[i].DisplayIndex,
                        Visible = columnCollection[i].Visible,
                        Width = columnCollection[i].Width
                    });
                }
                if (gfDataGridViewSetting.Default.ColumnOrder == null)
                    gfDataGridViewSetting.Default.ColumnOrder = new Dictionary<string, List<ColumnOrderItem>>();
                // This replaces any earlier entry for the same Name.
                gfDataGridViewSetting.Default.ColumnOrder[this.Name] = displayIndexOrderList;
                // Set again, since Mono's settings store serializes a setting only when it is set,
                // not when the dictionary it holds changes.
                gfDataGridViewSetting.Default.ColumnOrder = gfDataGridViewSetting.Default.ColumnOrder;
                gfDataGridViewSetting.Default.Save();
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            SetColumnOrder();
        }


        private void SetColumnOrder()
        {
            // Nothing is applied when there are no settings or this Name has no entry.
            if (gfDataGridViewSetting.Default.ColumnOrder == null || !gfDataGridViewSetting.Default.ColumnOrder.ContainsKey(this.Name))
                return;
            var columnOrderList = gfDataGridViewSetting.Default.ColumnOrder[this.Name];
            if (columnOrderList != null)
            {
                // Setting a DisplayIndex shifts other columns. Assigning from the lowest saved
                // index upward (0, then 1, then 2) lets later assignments place their columns
                // without moving the ones already placed.
                foreach (var item in columnOrderList.OrderBy(i => i.DisplayIndex))
                {
                    // A saved ColumnIndex at or beyond the current column count makes the indexer
                    // throw.
                    this.Columns[item.ColumnIndex].DisplayIndex = item.DisplayIndex;
                    this.Columns[item.ColumnIndex].Visible = item.Visible;
                    this.Columns[item.ColumnIndex].Width = item.Width;
                }
            }
        }
    }

    /// <summary>
    /// Holds one column's saved layout. It is marked Serializable because the setting holding it is
    /// stored with binary serialization.
    /// </summary>
    [Serializable]
    public sealed class ColumnOrderItem
    {
        public int DisplayIndex { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
        public int ColumnIndex { get; set; }
    }
}
