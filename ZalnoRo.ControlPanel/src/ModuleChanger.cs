using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.ControlPanel
{
    /// <summary>
    /// Switches the tile form between the tile grid and the detail panel that hosts a module.
    /// When one module replaces another, a picture of the old one covers the panel until the new
    /// one is in place.
    /// </summary>
    public class ModuleChanger
    {
        readonly Form form;
        readonly TileControl tiles;
        readonly PanelControl detail;
        readonly int separatorWidth;
        PictureBox draft;

        public ModuleChanger(Form form, TileControl tiles, PanelControl detail, int separatorWidth)
        {
            this.form = form;
            this.tiles = tiles;
            this.detail = detail;
            this.separatorWidth = separatorWidth;
        }

        /// <summary>
        /// showTiles true shows the tile grid, false the detail panel; the panel then keeps the
        /// separator's width clear on its left.
        /// </summary>
        public void ShowPanel(bool showTiles, bool animate)
        {
            form.SuspendLayout();
            if (showTiles)
            {
                detail.Visible = false;
                detail.Dock = DockStyle.None;
                tiles.Dock = DockStyle.Fill;
                tiles.Visible = true;
                tiles.BringToFront();
            }
            else
            {
                tiles.Visible = false;
                detail.Dock = DockStyle.Fill;
                detail.Padding = new Padding(0, 0, separatorWidth / 2, 0);
                detail.Visible = true;
                detail.BringToFront();
            }
            form.ResumeLayout(true);
        }

        public void SetDraftImage()
        {
            var image = new Bitmap(detail.Width, detail.Height);
            detail.DrawToBitmap(image, new Rectangle(Point.Empty, detail.Size));
            draft = new PictureBox { Image = image, Bounds = detail.Bounds };
            form.Controls.Add(draft);
            draft.BringToFront();
        }

        public void ShowDraftPanel()
        {
            ShowPanel(false, false);
            if (draft == null) return;
            form.Controls.Remove(draft);
            draft.Image.Dispose();
            draft.Dispose();
            draft = null;
        }
    }
}
