/*
 * Static helpers that give Gtk widgets one text, checked, enabled, visible, colour and image API.
 * They also turn System.Drawing images into Gdk pixbufs and wrap modal file choosers. The static
 * type of the argument picks the overload, so the Widget-typed TextSet and TextGet only route
 * Label; other widgets need a variable of their own type. VisibleSet and SetBg walk nested Box and
 * Bin containers recursively, and every image setter goes through the byte-array conversion.
 */
using System;
using System.Collections.Generic;
using Gtk;
using System.Drawing;
using System.Reflection;
using Gdk;


namespace UserSoftware
{
	public class Utils
	{
		// TextSet
		public static void TextSet(Widget tv, string value){
			// Only a Label is accepted; the cast gives the argument static type Label, so the call
			// binds to the Label overload instead of recursing here.
			if (tv is Label){
				Utils.TextSet(tv as Label, value);
			}
			else{
				throw new Exception("Unexpected control");
			}
		}

		// TextGet
		public static string TextGet(Widget tv){
			// Same dispatch as the setter: anything but a Label throws, even widgets that have
			// their own TextGet overload, such as Entry.
			if (tv is Label){
				return Utils.TextGet(tv as Label);
			}
			else{
				throw new Exception("Unexpected control");
			}
		}

		// TextSet
		public static void TextSet(Gtk.Window tv, string value){
			tv.Title = value;
		}

		// TextGet
		public static string TextGet(Gtk.Window tv){
			return tv.Title;
		}

		// TextSet
		public static void TextSet(TextView tv, string value){
			tv.Buffer.Text = value;
		}

		// TextGet
		public static string TextGet(TextView tv){
			return tv.Buffer.Text;
		}

		// TextSet
		public static void TextSet(Entry tv, string value){
			tv.Text = value;
		}

		// TextGet
		public static string TextGet(Entry tv){
			return tv.Text;
		}

		// TextSet
		public static void TextSet(Label lbl, string value){
			lbl.Text = value;
		}

		// TextGet
		public static string TextGet(Label lbl){
			return lbl.Text;
		}

		// TextSet
		public static void TextSet(CheckButton chk, string value){
			chk.Label = value;
		}

		// TextGet
		public static string TextGet(CheckButton chk){
			return chk.Label;
		}

		// TextSet
		public static void TextSet(IxroraSupportlibGtk.ButtonFlat btn, string value){
			btn.setLabelButtom (value);
		}

		// TextGet
		public static string TextGet(IxroraSupportlibGtk.ButtonFlat btn){
			return btn.getLabelButtom ();
		}

		// TextSet
		public static void TextSet(cntrl_btn_text_picture btn, string value){
			btn.setLabelButtom (value);
		}

		// TextSet
		public static void TextSet(TreeViewColumn tv, string value){
			tv.Title = value;
		}

		// TextGet
		public static string TextGet(ComboBox cb){
			return cb.ActiveText;
		}

		// CheckedGet
		public static bool CheckedGet(CheckButton chk){
			return chk.Active;
		}

		// CheckedSet
		public static void CheckedSet(CheckButton chk, bool value){
			chk.Active = value;
		}

		// CheckedGet
		public static bool CheckedGet(RadioButton rad){
			return rad.Active;
		}

		// CheckedSet
		public static void CheckedSet(RadioButton rad, bool value){
			rad.Active = value;
		}

		// EnabledGet
		public static bool EnabledGet(Widget widget){
			return widget.Sensitive;
		}

		// EnabledSet
		public static void EnabledSet(Widget widget, bool value){
			widget.Sensitive = value;
		}

		// VisibleGet
		public static bool VisibleGet(Widget widget){
			return widget.Visible;
		}

		// VisibleSet
		public static void VisibleSet(Widget cntr, bool value){
			// Setting Visible may throw; the exception is swallowed so the walk into children
			// still happens.
			try{
				cntr.Visible = value;
			}
			catch{
			}
			Widget[] childs = null;

			// Only Box and Bin containers are descended; children of any other container keep
			// their visibility. Example: a Frame (a Bin) holding an HBox with two labels gets all
			// four widgets toggled.
			if (cntr is Gtk.Box){
				childs = ((Gtk.Box)(cntr)).Children;
			}
			else if (cntr is Gtk.Bin){
				childs = ((Gtk.Bin)(cntr)).Children;
			}

			if (childs != null){
				foreach (Widget widget in childs){
					Utils.VisibleSet(widget, value);
				}
			}
		}

		// BackColorSet
		public static void BackColorSet(Widget widget, Gdk.Color color){
			// Only the Normal state is recoloured; prelight, active and insensitive keep their
			// theme colours.
			widget.ModifyBg (StateType.Normal, color);
		}

		// BackColorSet
		public static void BackColorSet(Widget widget, System.Drawing.Color color){
			// Alpha is dropped; only R, G and B of the System.Drawing colour reach Gdk.
			widget.ModifyBg (StateType.Normal, new Gdk.Color(color.R, color.G, color.B));
		}

		// ForeColorSet
		public static void ForeColorSet(Widget widget, Gdk.Color color){
			widget.ModifyFg (StateType.Normal, color);
		}

		// ForeColorSet
		public static void ForeColorSet(Widget widget, System.Drawing.Color color){
			widget.ModifyFg (StateType.Normal, new Gdk.Color(color.R, color.G, color.B));
		}

		private static byte[] BitmapToByteArray(System.Drawing.Bitmap img)
		{
			// ImageConverter serialises the bitmap into encoded image bytes, which the Pixbuf
			// byte-array constructor then decodes again.
			ImageConverter converter = new ImageConverter();
			return (byte[])converter.ConvertTo(img, typeof(byte[]));			
		}
		
		public static Gdk.Pixbuf BitmapToPixbuf(System.Drawing.Bitmap img)
		{
			return new Gdk.Pixbuf(Utils.BitmapToByteArray(img));
		}

		private static byte[] ImageToByteArray(System.Drawing.Image img)
		{
			ImageConverter converter = new ImageConverter();
			return (byte[])converter.ConvertTo(img, typeof(byte[]));		
		}

		public static Gdk.Pixbuf ImageToPixbuf(System.Drawing.Image img)
		{
			return new Gdk.Pixbuf(Utils.ImageToByteArray(img));	
		}

		// ImageSet
		public static void ImageSet(Gtk.Image image, System.Drawing.Image value){
			image.Pixbuf = Utils.ImageToPixbuf(value);
		}

		// ImageSet
		public static void ImageSet(Gtk.Image image, System.Drawing.Bitmap value){
			image.Pixbuf = Utils.BitmapToPixbuf(value);
		}

		// ImageSet
		public static void ImageSet(cntrl_btn_text_picture image, System.Drawing.Bitmap value){
			// The button scales the pixbuf to 20x20 itself, so any source size is accepted here.
			image.setImageButton (Utils.BitmapToPixbuf(value));
		}

		public static Pixbuf GetResourcePixbuf(string name)
		{
			// The name must be the full manifest resource name in the assembly holding Utils;
			// GetManifestResourceStream returns null when it is absent.
			Assembly ass = Assembly.GetExecutingAssembly();
			
			return new Gdk.Pixbuf(ass.GetManifestResourceStream(name));
		}

		public static void SetBg(Widget[] list_widgets, Gdk.Color bg_color)
		{
			for(int i = 0; i < list_widgets.Length; i ++ )
			{
				// Separators and status bars keep their own background, yet a status bar is still
				// walked as a Box, so its children are coloured.
				if(!(list_widgets[i] is Gtk.VSeparator) && !(list_widgets[i] is Gtk.HSeparator) && !(list_widgets[i] is Gtk.Statusbar))
				{
			    	list_widgets[i].ModifyBg(StateType.Normal,bg_color);
				}
				
				Widget[] childs = null;

				if (list_widgets[i] is Gtk.Box){
					childs = ((Gtk.Box)(list_widgets[i])).Children;
				}
				else if (list_widgets[i] is Gtk.Bin){
					childs = ((Gtk.Bin)(list_widgets[i])).Children;
				}

				// Recursion happens only for Box and Bin children with at least one entry; an
				// empty array at the top level does nothing.
				if (childs != null && childs.Length != 0){
					Utils.SetBg(childs, bg_color);
				}
			}
		}

		 /// <summary>
		 /// Blocks in a modal run until the user responds, then destroys the dialog and returns
		 /// true only for the Accept response.
		 /// </summary>
		 public static bool OpenFileDialog(Gtk.Window parent, string title, string btn_open, string btn_cancel, string file_name_init,List<string> list_filter_name, List<string> list_filter_pattern, out string file_name_selected)
        {
            Gtk.FileChooserDialog file_selection = new Gtk.FileChooserDialog (title, parent, Gtk.FileChooserAction.Open, btn_open, (Gtk.ResponseType)Gtk.ResponseType.Accept, btn_cancel, (Gtk.ResponseType)Gtk.ResponseType.Cancel);
            // Names and patterns are paired by index, one pattern per filter, so
            // list_filter_pattern needs at least as many entries as list_filter_name. Example:
            // names ["Text"] and patterns ["*.txt"] add one filter.
            for (int i = 0; i < list_filter_name.Count; i++)
            {
                Gtk.FileFilter filter = new Gtk.FileFilter ();
                filter.Name = list_filter_name[i];
                filter.AddPattern(list_filter_pattern[i]);
                file_selection.AddFilter (filter);
            }
            // An empty string leaves the chooser at its default location; otherwise that path is
            // preselected as the file.
            if (file_name_init != "")
            {
                file_selection.SetFilename (file_name_init);
            }
            bool result = (file_selection.Run () == (int) Gtk.ResponseType.Accept);
            // Filename is read whatever the response, so callers must check the return value
            // before using it.
            file_name_selected = file_selection.Filename;
            // Run does not close the dialog, so without Destroy the window would stay on screen.
            file_selection.Destroy ();
            return result;
        }

		/// <summary>
		/// Same flow as OpenFileDialog with a Save action, except that file_name_init is taken as a
		/// folder to open in, not a file to preselect.
		/// </summary>
		public static bool SaveFileDialog(Gtk.Window parent, string title, string btn_save, string btn_cancel, string file_name_init,List<string> list_filter_name, List<string> list_filter_pattern, out string file_name_selected)
        {
            Gtk.FileChooserDialog file_selection = new Gtk.FileChooserDialog (title, parent, Gtk.FileChooserAction.Save, btn_save, (Gtk.ResponseType)Gtk.ResponseType.Accept, btn_cancel, (Gtk.ResponseType)Gtk.ResponseType.Cancel);
            for (int i = 0; i < list_filter_name.Count; i++)
            {
                Gtk.FileFilter filter = new Gtk.FileFilter ();
                filter.Name = list_filter_name[i];
                filter.AddPattern(list_filter_pattern[i]);
                file_selection.AddFilter (filter);
            }
            if (file_name_init != "")
            {
                file_selection.SetCurrentFolder(file_name_init);
            }
            bool result = (file_selection.Run () == (int) Gtk.ResponseType.Accept);
            file_name_selected = file_selection.Filename;
            file_selection.Destroy ();
            return result;
        }
	}


}
