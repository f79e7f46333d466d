/*
 * Declares a panel's show and hide calls plus a boolean hide query.
 */
namespace UserSoftware
{
    interface IPanelMain
    {
        void IPanelMain_Show();
 
        bool IPanelMain_QueryHide();
        void IPanelMain_Hide();
    }
}
