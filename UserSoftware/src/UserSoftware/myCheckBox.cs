/*
 * A check box with right-aligned text and a box it paints itself, sized from the control's height,
 * with automatic sizing locked off.
 */
using System.Drawing;
using System.Windows.Forms;

namespace UserSoftware
{
    class MyCheckBox : CheckBox
    {
        public MyCheckBox()
        {
            this.TextAlign = ContentAlignment.MiddleRight;
        }

        public override bool AutoSize
        {
            get { return base.AutoSize; }
            // Any assigned value is ignored and false is stored, so the control keeps the size it
            // is given, which sets the box size.
            set { base.AutoSize = false; }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The box side is the client height minus 2, placed at y = 1 to leave one pixel above
            // and below, so a 24-pixel-high control gets a 22-pixel box.
            int size = ClientSize.Height - 2;
            Rectangle bounds = new Rectangle(new Point(0, 1), new Size(size, size));
            ControlPaint.DrawCheckBox(e.Graphics, bounds, Checked ? ButtonState.Checked : ButtonState.Normal);
        }
    }
}
