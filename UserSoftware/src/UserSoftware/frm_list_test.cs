/*
 * Builds a menu page with five list options and pushes it onto the navigation page it is given.
 * Each time an option is chosen, it pushes the matching list page. The class is not a page itself;
 * it keeps the navigation page so the selection handler can push onto the same stack.
 */
using System.Collections.Generic;
using Xamarin.Forms;


namespace UserSoftware
{
    public class frm_list_test
    {
        /// <summary>
        /// Menu ids. Each one is given to a single menu option and matched in the selection switch,
        /// so a new entry needs both an Add and a case.
        /// </summary>
        private const int ID_LIST_MAIN = 0;
        private const int ID_LIST_MAIN_CHECK = 1;
        private const int ID_LIST_MAIN_GROUPED = 2;
        private const int ID_LIST_MAIN_GROUPED_IMAGE_LEFT = 3;
        private const int ID_LIST_MAIN_GROUPED_IMAGE_RIGHT = 4;


        private NavigationPage m_navigation_page;

        private ContentPage m_content_page;


        public frm_list_test(NavigationPage navigation_page)
        {
            m_navigation_page = navigation_page;

            // Menu Items
            List<frm_generic_menu.MENU_OPTION_DATA> lista_de_botones = new List<frm_generic_menu.MENU_OPTION_DATA>();

            lista_de_botones.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_LIST_MAIN, "list", null));
            lista_de_botones.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_LIST_MAIN_CHECK, "list_check", null));
            lista_de_botones.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_LIST_MAIN_GROUPED, "list_grouped", null));
            lista_de_botones.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_LIST_MAIN_GROUPED_IMAGE_LEFT, "list_image_left", null));
            lista_de_botones.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_LIST_MAIN_GROUPED_IMAGE_RIGHT, "list_image_right", null));
            

           // The menu gets its buttons and the selection handler before it is pushed onto the
           // navigation stack.
           m_content_page = new frm_generic_menu("List Test");
            (m_content_page as frm_generic_menu).AddButtons(lista_de_botones);
            (m_content_page as frm_generic_menu).EventMenuOptionSelected += frm_EventMenuOptionSelected;

            navigation_page.PushAsync(m_content_page);

        }



        void frm_EventMenuOptionSelected(frm_generic_menu.MENU_OPTION_DATA menu_option_pressed)
        {
            // The chosen option's id picks the page to push, and an id with no case pushes
            // nothing. For example, choosing "list_image_left" (id 3) pushes
            // frm_list_main_grouped_image_left, and "list_grouped" (id 2) pushes
            // frm_list_main_grouped.
            switch (menu_option_pressed.id)
            {
                case ID_LIST_MAIN:
                    m_navigation_page.PushAsync(new frm_list_main());
                    break;
                case ID_LIST_MAIN_CHECK:
                    m_navigation_page.PushAsync(new frm_list_main_check());
                    break;
                case ID_LIST_MAIN_GROUPED:
                    m_navigation_page.PushAsync(new frm_list_main_grouped());
                    break;
                case ID_LIST_MAIN_GROUPED_IMAGE_LEFT:
                    m_navigation_page.PushAsync(new frm_list_main_grouped_image_left());
                    break;
                case ID_LIST_MAIN_GROUPED_IMAGE_RIGHT:
                    m_navigation_page.PushAsync(new frm_list_main_grouped_image_right());
                    break;
            }
        }
    }

}
