/*
 * An image-button panel that meets Icntrl_panel by storing its name and unit, reporting type
 * IMAGEBUTTON and throwing away any colour, conversion or value it is given.
 */
namespace UserSoftware
{
    using Support;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class cntrl_panel_imagebutton : Xamarin.Forms.ContentView, Icntrl_panel
    {
        private ID_PARAM_NAME m_param_name;
        private ID_PARAM_UNIT m_param_unit;

        public event EventHandler PanelClicked;
        ID_PARAM_NAME Icntrl_panel.ParamName { get => m_param_name; set => m_param_name = value; }
        ID_PARAM_UNIT Icntrl_panel.ParamUnit {
            get => m_param_unit;
            set => m_param_unit = value;
        }
        Color? Icntrl_panel.PanelColor { set {} }
        IParamValueStringConversion Icntrl_panel.ParamValueStringConversion { set {} }
        CParamValue Icntrl_panel.ParamValue { set {} }
        CNTRL_PANEL_TYPE Icntrl_panel.PanelType => CNTRL_PANEL_TYPE.IMAGEBUTTON;
        object Icntrl_panel.CustomTag { get; set; }
        public ID_PARAM_NAME [] ListParamName { get; set; }
        bool Icntrl_panel.UpdateFontPanel { get; set; }

        /// <summary>
        /// The body is empty, so calling this changes nothing.
        /// </summary>
        public void XAxisDefinition(double majorstep_percent, double minorstep_percent)
        {
        }
    }
}
