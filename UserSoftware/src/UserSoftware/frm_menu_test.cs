/*
 * Builds a two-option test menu page and routes its selections. The constructor only creates the
 * page, so the caller must push the ContentPage property itself. A selection pushes a page onto
 * the navigation page passed in, and any exception raised while doing so is shown as a warning on
 * the menu page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UserSoftware
{
	public class frm_menu_test
	{ 
		private const int ID_MENU_TEST_ZOO_CARROUSELVIEW = 0;
		private const int ID_MENU_TEST_FONT = 1;

		private NavigationPage m_navigation_page;
		private ContentPage m_content_page;

		public frm_menu_test(NavigationPage navigation_page)
		{
			m_navigation_page = navigation_page;

			List<frm_generic_menu.MENU_OPTION_DATA> list_option_menu_data = new List<frm_generic_menu.MENU_OPTION_DATA>();
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_ZOO_CARROUSELVIEW, "Zoo Page CarouselView Test", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_FONT, "Font EnzoOT test", null));

			frm_generic_menu frm_menu = new frm_generic_menu("Test (velravo)");
			frm_menu.AddButtons(list_option_menu_data);
			m_content_page = frm_menu;

			// Attached after the buttons exist; the handler switches on the id each
			// MENU_OPTION_DATA was built with.
			frm_menu.EventMenuOptionSelected += frm_EventMenuOptionSelected;
		}

		private void frm_EventMenuOptionSelected(frm_generic_menu.MENU_OPTION_DATA menu_option_pressed)
		{
			try
			{
				switch (menu_option_pressed.id)
				{
					case ID_MENU_TEST_ZOO_CARROUSELVIEW:
						break;

					case ID_MENU_TEST_FONT:
						m_navigation_page.PushAsync(new FontTest());
						break;
				}
			}
			catch (Exception ex)
			{
				UserWindows.ShowWarning(m_content_page, ex, false);
			}
		}

		public ContentPage ContentPage
		{
			get { return m_content_page; }
		}
	}
}
