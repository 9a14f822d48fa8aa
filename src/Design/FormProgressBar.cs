/*
 * Owner-drawn progress bar: ShowProgress stores a current and a total count, and each paint fills
 * the background, then a bar proportional to current over total, then centred text on top.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ralbevik.DataImport.Design
{
    public class FormProgressBar : UserControl
    {
        private string _progressText = string.Empty;
        private int _current;
        private int _total;

        public FormProgressBar()
        {
            // Double buffering cuts flicker on frequent updates, and ResizeRedraw repaints the
            // whole bar on resize because its width depends on the control's size.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Color ProgressBarColor { get; set; }

        public Color ProgressBackGroundColor { get; set; }

        public string ProgressText
        {
            get { return _progressText; }
            set { _progressText = value ?? string.Empty; Invalidate(); }
        }

        public void ShowProgress(int current, int total)
        {
            _current = current;
            _total = total;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var back = new SolidBrush(ProgressBackGroundColor))
                e.Graphics.FillRectangle(back, ClientRectangle);
            // A total of zero or less draws no bar, which avoids dividing by zero.
            if (_total > 0)
            {
                // The last batch may report more than the total, so the bar stops at full width.
                var width = (int)((long)ClientSize.Width * System.Math.Min(_current, _total) / _total);
                using (var bar = new SolidBrush(ProgressBarColor))
                    e.Graphics.FillRectangle(bar, 0, 0, width, ClientSize.Height);
            }
            TextRenderer.DrawText(e.Graphics, ProgressText, Font, ClientRectangle, Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
