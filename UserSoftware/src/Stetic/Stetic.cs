/*
 * Stubs for the designer support calls: Gui.Initialize only sets a one-time flag and ignores its
 * widget, and every action group lookup returns null.
 */
using System;
using Gtk;

namespace Stetic
{
	internal class Gui
	{
		static bool initialized = false;
		
		internal static void Initialize (Gtk.Widget iconRenderer)
		{
			if (!initialized) {
				initialized = true;
			}
		}
	}
	
	internal class ActionGroups
	{
		public static Gtk.ActionGroup GetActionGroup (Type type)
		{
			return GetActionGroup (type.FullName);
		}
		
		public static Gtk.ActionGroup GetActionGroup (string name)
		{
			return null;
		}
	}
}
