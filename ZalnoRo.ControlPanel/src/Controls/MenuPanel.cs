using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.ControlPanel.Controls
{
    /// <summary>
    /// The row of module names above an open module. Each entry stands for a tile; clicking it
    /// raises ItemClick with that tile as the sender. The panel widens with every entry.
    /// </summary>
    public class MenuPanel : PanelControl
    {
        readonly Dictionary<TileItem, LabelControl> items = new Dictionary<TileItem, LabelControl>();

        public event EventHandler ItemClick;

        public void AddItem(TileItem item, string caption)
        {
            var label = new LabelControl
            {
                Text = caption,
                AutoSizeMode = LabelAutoSizeMode.Default,
                Cursor = Cursors.Hand,
                Dock = DockStyle.Left,
                Padding = new Padding(8, 0, 8, 0),
                Tag = item
            };
            label.Appearance.Font = new Font("Segoe UI", 10F);
            label.Click += (s, e) => ItemClick?.Invoke(item, EventArgs.Empty);
            items[item] = label;
            Controls.Add(label);
            // Docked left, the entry brought to the front lands right of the earlier ones.
            label.BringToFront();
            Width += label.Width + label.Padding.Horizontal;
        }

        public void SetCurrentModule(TileItem item)
        {
            foreach (var pair in items)
            {
                pair.Value.Appearance.Font = new Font("Segoe UI", 10F, pair.Key == item ? FontStyle.Bold | FontStyle.Underline : FontStyle.Regular);
            }
        }
    }
}
