/*
 * Image-only button built in code as an EventBox wrapping an Image, which shows a hand cursor
 * while the pointer is over it. Callers choose the picture by resource name and give it a size.
 */
using Gtk;
using Gdk;

namespace UserSoftware
{
	[System.ComponentModel.ToolboxItem(true)]
	public class cntrl_btn_picture : Gtk.Bin
	{	
		private Gtk.EventBox eventbox_btn_picture;
		private Gtk.Image image_btn_picture;

		public cntrl_btn_picture ()
		{
			this.Build ();
		}

		public void setImageButton (string picture, int width, int height)
		{
			// The resource is scaled to exactly width by height, so aspect ratio is lost; for
			// example, a 64x32 image set to 24x24 is squashed.
			Pixbuf p =  Pixbuf.LoadFromResource (picture);
			image_btn_picture.Pixbuf = p.ScaleSimple(width, height, Gdk.InterpType.Bilinear);
		}

		protected void OnEventboxBtnPictureEnterNotifyEvent (object o, EnterNotifyEventArgs args)
		{
			this.eventbox_btn_picture.GdkWindow.Cursor = new Cursor (CursorType.Hand1);
		}

		protected void OnEventboxBtnPictureLeaveNotifyEvent (object o, LeaveNotifyEventArgs args)
		{
			this.eventbox_btn_picture.GdkWindow.Cursor = new Cursor (CursorType.Arrow);
		}

		protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			global::Stetic.BinContainer.Attach (this);
			this.Name = "UserSoftware.cntrl_btn_picture";
			this.eventbox_btn_picture = new Gtk.EventBox ();
			this.eventbox_btn_picture.Name = "eventbox_btn_picture";
			this.image_btn_picture = new Gtk.Image ();
			this.image_btn_picture.Name = "image_btn_picture";
			this.eventbox_btn_picture.Add (this.image_btn_picture);
			this.Add (this.eventbox_btn_picture);
			if (this.Child != null) {
				this.Child.ShowAll ();
			}
			// The children are shown but the control itself starts hidden, so its owner must Show
			// it.
			this.Hide ();
			this.eventbox_btn_picture.EnterNotifyEvent += new EnterNotifyEventHandler (this.OnEventboxBtnPictureEnterNotifyEvent);
			this.eventbox_btn_picture.LeaveNotifyEvent += new LeaveNotifyEventHandler (this.OnEventboxBtnPictureLeaveNotifyEvent);
		}
	}
}
