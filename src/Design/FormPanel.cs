/*
 * Panel that paints a white title string near its top-left corner over its background, and
 * repaints whenever the title or its font changes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ralbevik.DataImport.Design
{
    public class FormPanel : Panel
    {
        private string _labelTitle = string.Empty;
        private Font _labelFont;

        public FormPanel()
        {
            // The borderless forms draw their own caption, so the panel carries the window colour.
            BackColor = Color.FromArgb(13, 44, 82);
            BackgroundImageLayout = ImageLayout.Stretch;
            DoubleBuffered = true;
        }

        public string LabelTitle
        {
            get { return _labelTitle; }
            // Null becomes empty, so DrawText is never handed a null title.
            set { _labelTitle = value ?? string.Empty; Invalidate(); }
        }

        public Font LabelFont
        {
            // Falls back to the panel's own Font until a title font is set.
            get { return _labelFont ?? Font; }
            set { _labelFont = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, LabelTitle, LabelFont, new Point(9, 7), Color.White);
        }
    }
}
