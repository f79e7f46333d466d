/*
 * Builds the main test menu and opens the chosen test. The constructor only creates the menu page,
 * exposed through ContentPage, and leaves pushing it to the caller. Most options push a new page
 * onto the shared navigation page. Grid options push a page held by a helper object, and others
 * construct a helper class with the navigation page and keep no reference to it. An exception
 * thrown while creating or pushing a page is shown as a warning on the menu page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UserSoftware
{
	public class frm_test_obtato
	{ 
		/// <summary>
		/// Option ids are given to MENU_OPTION_DATA and matched in the selection switch; they must
		/// stay distinct, because duplicate case values would not compile.
		/// </summary>
		private const int ID_MENU_TEST_OXYPLOT_POLAR = 0;
		private const int ID_MENU_TEST_OXYPLOT_BASIC = 1;
		private const int ID_MENU_TEST_BLUETOOTH = 2;
		private const int ID_MENU_TEST_INPOWER = 3;
		private const int ID_MENU_TEST_PICKER = 4;
		private const int ID_MENU_TEST_XAML = 5;
		private const int ID_MENU_TEST_DEVICE = 6;
		private const int ID_MENU_TEST_MISC = 7;
		private const int ID_MENU_TEST_ORIENTATION = 8;
		private const int ID_MENU_TEST_GPS = 9;
		private const int ID_MENU_TEST_GRID_BASIC_TRAINING = 10;
		private const int ID_MENU_TEST_GRID_TORQUE_360 = 11;
		private const int ID_MENU_TEST_IMAGES = 12;
		private const int ID_MENU_TEST_POPUP = 13;
		private const int ID_MENU_TEST_RECORDING_TASK = 14;
		private const int ID_MENU_TEST_WEB_UPLOAD = 15;
		private const int ID_MENU_TEST_LIST = 16;
		private const int ID_MENU_TEST_HISTORY = 17;

		NavigationPage m_navigation_page;
		ContentPage m_content_page;

		public frm_test_obtato(NavigationPage navigation_page)
		{
			m_navigation_page = navigation_page;

			List<frm_generic_menu.MENU_OPTION_DATA> list_option_menu_data = new List<frm_generic_menu.MENU_OPTION_DATA>();
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_OXYPLOT_POLAR, "Oxyplot Polar", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_OXYPLOT_BASIC, "Oxyplot Basic Training", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_BLUETOOTH, "Bluetooth", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_INPOWER, "INpower", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_DEVICE, "Device Test", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_MISC, "Misc Test", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_GPS, "Gps Test", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_GRID_BASIC_TRAINING, "Grid BasicTraining", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_GRID_TORQUE_360, "Grid Torque360", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_IMAGES, "List images", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_POPUP, "Popup Test", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_RECORDING_TASK, "Recording Test", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_WEB_UPLOAD, "WebUpload Test", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_LIST, "List Test", null));
			list_option_menu_data.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_MENU_TEST_HISTORY, "History Test", null));

			frm_generic_menu frm_menu = new frm_generic_menu("Test (obtato)");
			frm_menu.AddButtons(list_option_menu_data);
			m_content_page = frm_menu;

			// Selections reach the handler with the id given to the pressed option.
			frm_menu.EventMenuOptionSelected += frm_EventMenuOptionSelected;
		}

		private void frm_EventMenuOptionSelected(frm_generic_menu.MENU_OPTION_DATA menu_option_pressed)
		{
			try
			{
				switch (menu_option_pressed.id)
				{
					case ID_MENU_TEST_OXYPLOT_POLAR:
						m_navigation_page.PushAsync(new OxyplotPolarPage());
						break;

					case ID_MENU_TEST_OXYPLOT_BASIC:
						m_navigation_page.PushAsync(new OxyplotPolarPage_basic_training());
						break;

					case ID_MENU_TEST_BLUETOOTH:
						m_navigation_page.PushAsync(new BthPage());
						break;

					case ID_MENU_TEST_INPOWER:
						m_navigation_page.PushAsync(new INpowerPage());
						break;

					case ID_MENU_TEST_PICKER:
						m_navigation_page.PushAsync(new PickerDemoPage());
						break;

					case ID_MENU_TEST_XAML:
						m_navigation_page.PushAsync(new UserSoftware.frms.test.XamlTest());
						break;

					case ID_MENU_TEST_DEVICE:
						m_navigation_page.PushAsync(new DeviceTestPage());
						break;

					// frm_misctest pushes its own menu page in its constructor, so constructing it
					// is enough.
					case ID_MENU_TEST_MISC:
						new frm_misctest(m_navigation_page);
						break;

					case ID_MENU_TEST_GPS:
						m_navigation_page.PushAsync(new GpsTestPage());
						break;

					case ID_MENU_TEST_GRID_BASIC_TRAINING:
						{
							// The page pushed is the one returned by the helper's ContentPage
							// property.
							frm_grid_basic_training_ald obj_ui = new frm_grid_basic_training_ald();
							m_navigation_page.PushAsync(obj_ui.ContentPage);
						}
						break;

					case ID_MENU_TEST_GRID_TORQUE_360:
						{
							frm_grid_torque_360_ald obj_ui = new frm_grid_torque_360_ald();
							m_navigation_page.PushAsync(obj_ui.ContentPage);
						}
						break;

					case ID_MENU_TEST_IMAGES:
						{
							m_navigation_page.PushAsync(new frm_list_images());
						}
						break;

					case ID_MENU_TEST_POPUP:
						{
							// Only the navigation page is handed over and no reference is kept, so
							// anything shown from here depends on the helper's constructor.
							new frm_test_popup(m_navigation_page);
						}
						break;

					case ID_MENU_TEST_RECORDING_TASK:
						{
							m_navigation_page.PushAsync(new RecordingTaskTestPage());
						}
						break;

					case ID_MENU_TEST_WEB_UPLOAD:
						{
							new frm_test_webupload(m_navigation_page);
						}
						break;

					case ID_MENU_TEST_LIST:
						{
							new frm_list_test(m_navigation_page);
						}
						break;

					case ID_MENU_TEST_HISTORY:
						{
							// frm_test_history derives from frm_generic_menu, so the instance is
							// itself the page pushed, and it also receives the navigation page.
							m_navigation_page.PushAsync(new frm_test_history(m_navigation_page));
						}
						break;
				}
			}
			catch (Exception ex)
			{
				// This covers exceptions thrown synchronously while constructing a page or calling
				// PushAsync; the returned tasks are not awaited.
				UserWindows.ShowWarning(m_content_page, ex, false);
			}
		}

		/// <summary>
		/// The menu page built in the constructor; the owner pushes it to display this menu.
		/// </summary>
		public ContentPage ContentPage
		{
			get { return m_content_page; }
		}
	}
}
