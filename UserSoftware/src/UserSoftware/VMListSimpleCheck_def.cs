/*
 * Check-list item preset: after the base constructor runs, sets ImageSize to 40 and
 * CfgImageChecked to "btn_check".
 */
namespace UserSoftware
{
    //++////////////////////////////////////////////////////////////////////////

    public class VMListSimpleCheck_def : VMListSimpleCheck
    {
        public VMListSimpleCheck_def() : base()
        {
            ImageSize = 40;

            CfgImageChecked = "btn_check";
        }
    }

    //++////////////////////////////////////////////////////////////////////////

}
