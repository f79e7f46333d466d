/*
 * Modal message dialog that shows themed text, one or two labeled buttons and an optional system
 * icon, and returns the label of the button that was used. Show fills the widgets and then blocks
 * in Run. A button release handler stores that button's label in m_result and destroys the dialog,
 * which ends Run so that Show can return the label. The constructors build the widgets and then
 * apply the theme colours.
 */
using System;
using System.Drawing;
using Pango;
using IxroraSupportlibGtk;

namespace Support
{
	public partial class MsgBoxColor : Gtk.Dialog
	{
        private Gtk.EventBox eventboxMsgBoxColor;
        private Gtk.VBox vboxMsgBoxColor;
        private Gtk.HBox hbox1;
        private Gtk.Fixed fixedPictureBox;
        private Gtk.Image PictureBox;
        private Gtk.ScrolledWindow GtkScrolledWindowMsgBox;
        private Gtk.TextView MsgBox;
        private Gtk.HBox hbox2;
        private IxroraSupportlibGtk.ButtonFlat btn1;
        private IxroraSupportlibGtk.ButtonFlat btn2;
        private Gtk.Button buttonCancel;
        private Gtk.Button buttonOk;

        public MsgBoxColor() : base()
		{
            this.Modal = true;
            // Initialization styles the widget fields, so it has to run after Build.
            this.Build();
            this.Initialization();
		}

        public MsgBoxColor(Gtk.Window parent, Gtk.DialogFlags flags) : base ("", parent, flags) 
        {
            this.Modal = true;
            this.Build();
            this.Initialization();
        }

        public enum ICON_TYPE
        {
            Error,
            Exclamation,
            Information,
            Question,
            Warning,
            Info
        }

        /// <summary>
        /// Stays empty until a button is chosen; OnClose relies on this to detect a close with no
        /// choice.
        /// </summary>
        private string m_result = "";

        public string Show(string msg, string caption, System.Collections.Generic.List<string> btn_list, ICON_TYPE icon)
        {
            this.Title = caption;

            Gtk.TextTag tag = new Gtk.TextTag(null);
            MsgBox.Buffer.TagTable.Add(tag);
            tag.ForegroundGdk = AppTheme.ForeColor_Def;
            FontDescription fd = Pango.FontDescription.FromString(AppTheme.large);
            tag.FontDesc = fd;
            // The message is inserted at the start of the buffer with a new tag that carries the
            // theme foreground colour and the large font.
            Gtk.TextIter iter = MsgBox.Buffer.GetIterAtLine(0);
            MsgBox.Buffer.InsertWithTags(ref iter, msg, tag);

            // Both buttons start hidden. One label uses btn1, two labels put the first on btn2 and
            // the second on btn1, and any other count leaves no button visible.
            btn1.Visible = false;
            btn2.Visible = false;
            if (btn_list.Count == 1)
            {
                btn1.setLabelButtom(btn_list[0]);
                btn1.Visible = true;
            }
            else if (btn_list.Count == 2)
            {
                btn2.setLabelButtom(btn_list[0]);
                btn2.Visible = true;
                btn1.setLabelButtom(btn_list[1]);
                btn1.Visible = true;
            }
            
            Gdk.Pixbuf pixbuf = null;
            // Info and Information both use the system information icon. The chosen bitmap is
            // converted to a pixbuf and scaled to 48 by 48 pixels.
            switch(icon)
            {
                case (ICON_TYPE.Exclamation): pixbuf = BitmapToPixbuf(System.Drawing.SystemIcons.Exclamation.ToBitmap()); break;
                case (ICON_TYPE.Error): pixbuf = BitmapToPixbuf(System.Drawing.SystemIcons.Error.ToBitmap()); break;
                case (ICON_TYPE.Information): pixbuf = BitmapToPixbuf(System.Drawing.SystemIcons.Information.ToBitmap()); break;
                case (ICON_TYPE.Question): pixbuf = BitmapToPixbuf(System.Drawing.SystemIcons.Question.ToBitmap()); break;
                case (ICON_TYPE.Warning): pixbuf = BitmapToPixbuf(System.Drawing.SystemIcons.Warning.ToBitmap()); break;
                case (ICON_TYPE.Info): pixbuf = BitmapToPixbuf(System.Drawing.SystemIcons.Information.ToBitmap()); break;
            }
            if (pixbuf != null)
            {
                PictureBox.Pixbuf = pixbuf.ScaleSimple(48, 48, Gdk.InterpType.Bilinear);
            }

            this.Decorated = true;
            this.Modal = true;
            // Run blocks until a handler destroys the dialog, and then the stored label is
            // returned.
            this.Run();
            return (m_result);
        }

        
		
        private void Initialization()
        {
            this.eventboxMsgBoxColor.ModifyBg(Gtk.StateType.Normal, AppTheme.BackColor_Def);
            this.MsgBox.ModifyBase(Gtk.StateType.Normal, AppTheme.BackColor_Def);

            btn1.initializationBgGrey();
            btn2.initializationBgGrey();
        }

        private static byte[] BitmapToByteArray(Bitmap img)
        {
            // ImageConverter encodes the bitmap as image file bytes, which the Pixbuf constructor
            // then parses.
            ImageConverter converter = new ImageConverter();
            return (byte[])converter.ConvertTo(img, typeof(byte[]));
        }

        public static Gdk.Pixbuf BitmapToPixbuf(Bitmap img)
        {
            return new Gdk.Pixbuf(BitmapToByteArray(img));
        }

        public static void ImageSet(Gtk.Image image, Bitmap value)
        {
            image.Pixbuf = BitmapToPixbuf(value);
        }

        protected void OnBtn2ButtonReleaseEvent(object o, Gtk.ButtonReleaseEventArgs args)
        {
            // Stores btn2's label for Show to return; destroying the dialog ends the Run call
            // there.
            m_result = btn2.getLabelButtom();
            this.Destroy();
        }

        protected void OnBtn1ButtonReleaseEvent(object o, Gtk.ButtonReleaseEventArgs args)
        {
            m_result = btn1.getLabelButtom();
            this.Destroy();
        }

        private void OnClose(object sender, EventArgs e)
        {
            // A close with no button chosen counts as btn1, which holds the only label or the
            // second of two.
            if (m_result == "")
            {
                m_result = btn1.getLabelButtom();
                this.Destroy();
            }
        }

		
	}
}
