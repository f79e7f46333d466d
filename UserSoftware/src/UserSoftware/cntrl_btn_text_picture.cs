/*
 * Text-and-icon button built as an EventBox holding an HBox with a label followed by a 20x20
 * image, styled from AppTheme. When the pointer enters, the box is painted in the highlight colour
 * and gets a hand cursor. When it leaves, the default colour and arrow come back. removeHightLight
 * restores the colour without a leave event. Tag is caller storage that this class never reads.
 */
using Gtk;
using Gdk;

namespace UserSoftware
{
	[System.ComponentModel.ToolboxItem(true)]
	public class cntrl_btn_text_picture : Gtk.Bin
	{
		private Gtk.EventBox eventbox_btn_text_picture;
		private Gtk.HBox hbox_btn_text_picture;
		private Gtk.Label lbl_btn_text_picture;
		private Gtk.Image image_btn_text_picture;

		public string Tag { get; set; } 

		public cntrl_btn_text_picture ()
		{
			
			this.Build ();

			// Must follow Build, which creates the label and event box that this styles.
			Initialization ();
		}

		private void Initialization()
		{
			lbl_btn_text_picture.ModifyFg (StateType.Normal, AppTheme.ForeColor_White);

			Pango.FontDescription fd = Pango.FontDescription.FromString(AppTheme.mediumBold);
			lbl_btn_text_picture.ModifyFont (fd);
			eventbox_btn_text_picture.ModifyBg (StateType.Normal, AppTheme.BackColor_Def);
			// The Insensitive state gets a fixed light grey, so a disabled button looks dimmed.
			eventbox_btn_text_picture.ModifyBg (StateType.Insensitive, new Gdk.Color (211,211,211));

		}

		public void setLabelButtom(string label)
		{
			lbl_btn_text_picture.Text = label;
		}
		public void setImageButton (string picture)
		{
			Gdk.Pixbuf p = Gdk.Pixbuf.LoadFromResource (picture);
			// Both overloads force 20x20 whatever the source size, so non-square icons are
			// distorted.
			image_btn_text_picture.Pixbuf = p.ScaleSimple(20, 20, Gdk.InterpType.Bilinear);
		}
		public void setImageButton (Gdk.Pixbuf picture)
		{
			image_btn_text_picture.Pixbuf = picture.ScaleSimple(20, 20, Gdk.InterpType.Bilinear);
		}
		/// <summary>
		/// Resets only the background; the cursor set by the enter handler stays as it is.
		/// </summary>
		public void removeHightLight()
		{
			eventbox_btn_text_picture.ModifyBg (StateType.Normal, AppTheme.BackColor_Def);
		}

		protected void OnEventboxBtnTextPictureEnterNotifyEvent (object o, EnterNotifyEventArgs args)
		{
			eventbox_btn_text_picture.ModifyBg (StateType.Normal, AppTheme.HightLight);
			eventbox_btn_text_picture.GdkWindow.Cursor = new Cursor (CursorType.Hand1);
		}

		protected void OnEventboxBtnTextPictureLeaveNotifyEvent (object o, LeaveNotifyEventArgs args)
		{
			eventbox_btn_text_picture.ModifyBg (StateType.Normal, AppTheme.BackColor_Def);
			eventbox_btn_text_picture.GdkWindow.Cursor = new Cursor (CursorType.Arrow);
		}

		protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			global::Stetic.BinContainer.Attach (this);
			this.Name = "UserSoftware.cntrl_btn_text_picture";
			this.eventbox_btn_text_picture = new Gtk.EventBox ();
			// Fixed requested size of 112x30 pixels for the hoverable area.
			this.eventbox_btn_text_picture.WidthRequest = 112;
			this.eventbox_btn_text_picture.HeightRequest = 30;
			this.eventbox_btn_text_picture.Name = "eventbox_btn_text_picture";
			this.hbox_btn_text_picture = new Gtk.HBox ();
			this.hbox_btn_text_picture.Name = "hbox_btn_text_picture";
			this.lbl_btn_text_picture = new Gtk.Label ();
			this.lbl_btn_text_picture.Name = "lbl_btn_text_picture";
			// Xalign 1 pushes the text to the right edge of its slot, next to the image at
			// position 1.
			this.lbl_btn_text_picture.Xalign = 1F;
			this.lbl_btn_text_picture.Justify = Justification.Center;
			this.hbox_btn_text_picture.Add (this.lbl_btn_text_picture);
			Gtk.Box.BoxChild lblChild = (Gtk.Box.BoxChild)this.hbox_btn_text_picture [this.lbl_btn_text_picture];
			lblChild.Position = 0;
			this.image_btn_text_picture = new Gtk.Image ();
			this.image_btn_text_picture.Name = "image_btn_text_picture";
			this.hbox_btn_text_picture.Add (this.image_btn_text_picture);
			Gtk.Box.BoxChild imageChild = (Gtk.Box.BoxChild)this.hbox_btn_text_picture [this.image_btn_text_picture];
			imageChild.Position = 1;
			this.eventbox_btn_text_picture.Add (this.hbox_btn_text_picture);
			this.Add (this.eventbox_btn_text_picture);
			if (this.Child != null) {
				this.Child.ShowAll ();
			}
			// The children are shown but the control itself starts hidden; its owner must Show it.
			this.Hide ();
			this.eventbox_btn_text_picture.EnterNotifyEvent += new EnterNotifyEventHandler (this.OnEventboxBtnTextPictureEnterNotifyEvent);
			this.eventbox_btn_text_picture.LeaveNotifyEvent += new LeaveNotifyEventHandler (this.OnEventboxBtnTextPictureLeaveNotifyEvent);
		}
	}
}
