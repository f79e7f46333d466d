/*
 * A menu popup whose rows pair the image view model with the left-image cell.
 */
namespace UserSoftware
{
    public class popup_user_menu_list_image_left : popup_user_menu_list_simple_template<VMMenuListSimpleImage, VCMenuNameValueImage_left>
    {
        public popup_user_menu_list_image_left(string title, string btn1, string btn2 = "") : base(title, btn1, btn2)
        {
        }
    }
}
