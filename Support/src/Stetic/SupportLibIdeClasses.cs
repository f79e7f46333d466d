/*
 * Gui.Initialize only sets a one-time flag and does not use its widget argument. Both ActionGroups
 * lookups, by type or by name, end in the string overload, which returns null.
 */
using System;
using Gtk;
using Stetic;

namespace Stetic
{
	internal class Gui
	{
		private static bool initialized;
		
		internal static void Initialize (Gtk.Widget iconRenderer)
		{
			if (!initialized) {
				initialized = true;
			}
		}
	}
}
namespace Stetic
{
	internal class ActionGroups
	{
		public static Gtk.ActionGroup GetActionGroup (System.Type type)
		{
			return GetActionGroup (type.FullName);
		}
		
		public static Gtk.ActionGroup GetActionGroup (string name)
		{
			return null;
		}
	}
}
