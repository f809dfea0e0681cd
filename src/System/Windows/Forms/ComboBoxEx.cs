/*
 * Extends the combo box with owner-drawn rows that can show an ImageList icon, an indent, their
 * own colour and bold text, and it can ignore one window message on request. Rows that are
 * ComboBoxExItem are drawn from that item's fields. Any other row is drawn from its ToString text.
 * All text is offset by the image width, so rows with and without icons line up.
 */
namespace System.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ComboBoxEx : ComboBox
    {
        /// <summary>
        /// When true, WndProc drops the filtered message before the base control sees it.
        /// </summary>
        private bool _DisableMouseWheel;
        /// <summary>
        /// Can be replaced through ImageList. Its ImageSize.Width sets the text offset for every
        /// row, even when no row uses an image.
        /// </summary>
        private ImageList imgs = new ImageList();

        public ComboBoxEx()
        {
            // With fixed-height owner drawing, OnDrawItem runs for each visible row.
            base.DrawMode = DrawMode.OwnerDrawFixed;
        }

        [Browsable(true), Description("禁用滚轮"), Category("行为")]
        public bool DisableMouseWheel
        {
            get
            {
                return this._DisableMouseWheel;
            }
            set
            {
                this._DisableMouseWheel = value;
            }
        }

        public ImageList ImageList
        {
            get
            {
                return this.imgs;
            }
            set
            {
                this.imgs = value;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            SolidBrush brush = new SolidBrush(e.ForeColor);
            // A negative index means there is no item to draw, so the control's current Text is
            // drawn in its place.
            if (e.Index < 0)
            {
                // The text is centred vertically: bounds 20 pixels high with a 12-pixel font start
                // it 4 pixels below the top.
                e.Graphics.DrawString(base.Text, e.Font, brush, e.Bounds.Left + this.imgs.ImageSize.Width, e.Bounds.Top + ((e.Bounds.Height - e.Font.Height) / 2));
            }
            else if (base.Items[e.Index].GetType() == typeof(ComboBoxExItem))
            {
                ComboBoxExItem item = (ComboBoxExItem) base.Items[e.Index];
                // A Transparent ForeColor means the item has no colour of its own, so the state
                // colour from e.ForeColor is used, such as highlight text when the row is
                // selected.
                brush.Color = (item.ForeColor != Color.FromKnownColor(KnownColor.Transparent)) ? item.ForeColor : e.ForeColor;
                // The bold font is made for this draw and disposed after it.
                Font font = item.Mark ? new Font(e.Font, FontStyle.Bold) : e.Font;
                // ImageIndex -1 means no icon. Text keeps the same offset either way, and Retract
                // shifts both the icon and the text right.
                if (item.ImageIndex != -1)
                {
                    this.ImageList.Draw(e.Graphics, e.Bounds.Left + item.Retract, e.Bounds.Top, item.ImageIndex);
                    e.Graphics.DrawString(item.Text, font, brush, (e.Bounds.Left + this.imgs.ImageSize.Width) + item.Retract, e.Bounds.Top + ((e.Bounds.Height - e.Font.Height) / 2));
                }
                else
                {
                    e.Graphics.DrawString(item.Text, font, brush, (e.Bounds.Left + this.imgs.ImageSize.Width) + item.Retract, e.Bounds.Top + ((e.Bounds.Height - e.Font.Height) / 2));
                }
                if (item.Mark)
                {
                    font.Dispose();
                }
            }
            else
            {
                // The type check above is exact, so a subclass of ComboBoxExItem also lands here
                // and is drawn by its ToString text.
                e.Graphics.DrawString(base.Items[e.Index].ToString(), e.Font, brush, e.Bounds.Left + this.imgs.ImageSize.Width, e.Bounds.Top + ((e.Bounds.Height - e.Font.Height) / 2));
            }
            brush.Dispose();
            // Called after the custom drawing, so DrawItem subscribers draw on top of it.
            base.OnDrawItem(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void WndProc(ref Message m)
        {
            if ((m.Msg == 0x20a) && this._DisableMouseWheel)
            {
                return;
            }
            // Every message other than the one filtered above reaches the base control unchanged.
            base.WndProc(ref m);
        }
    }
}
