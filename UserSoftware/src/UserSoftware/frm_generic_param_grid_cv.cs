/*
 * Shows a set of parameter pages in a swipeable carousel, with an optional row of device status
 * panels above and a row of buttons below. The constructor stores the row heights declared in XAML
 * and collapses the status, indicator and button rows. Each row comes back only when content is
 * added to it: through AddDeviceStatus, through AddButton, or through a SetPages call with more
 * than one page. SetPages must run before ModifyPagePanels, because ModifyPagePanels reuses the
 * stored designs. Clicks from created buttons, and a hardware back press on a visible, enabled
 * DefBackButton, all go to the single ButtonClicked event.
 */
using CarouselView.FormsPlugin.Abstractions;
using System;
using System.Collections.Generic;
using Usersoftware.FrmExtensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UserSoftware
{
    public partial class frm_generic_param_grid_cv : ContentPage
    {
        /// <summary>
        /// Row indexes in grid_main; row 1 is never collapsed or restored by this class.
        /// </summary>
        private const int GRID_MAIN_ROW_DEVICE_STATUS = 0;
        private const int GRID_MAIN_ROW_CAROUSEL_INDICATORS = 2;
        private const int GRID_MAIN_ROW_BUTTONS = 3;

        private int Position;
        private PagePanels m_actual_page_panels;
        private PagePanels[] m_page_panels;
        private PageDesign[] m_page_design;
        /// <summary>
        /// Heights as declared in XAML, kept so that a collapsed row can be restored to its
        /// original size.
        /// </summary>
        private GridLength m_height_row_device_status;
        private GridLength m_height_row_carouse_indicators;
        private GridLength m_height_row_buttons;
        private List<View> m_items_source = new List<View>();
        private List<Button> m_list_btn_created = new List<Button>();
        //=====================================================================
        public frm_generic_param_grid_cv(string title)
        {
            InitializeComponent();
            Title = title.TittleToUpper();

            // The declared heights must be read before they are zeroed; reading them after the
            // assignments below would store zero, and the rows could never reappear.
            m_height_row_device_status = grid_main.RowDefinitions[GRID_MAIN_ROW_DEVICE_STATUS].Height;
            m_height_row_carouse_indicators = grid_main.RowDefinitions[GRID_MAIN_ROW_CAROUSEL_INDICATORS].Height;
            m_height_row_buttons = grid_main.RowDefinitions[GRID_MAIN_ROW_BUTTONS].Height;
            grid_main.RowDefinitions[GRID_MAIN_ROW_DEVICE_STATUS].Height = new GridLength(0);
            grid_main.RowDefinitions[GRID_MAIN_ROW_CAROUSEL_INDICATORS].Height = new GridLength(0);
            grid_main.RowDefinitions[GRID_MAIN_ROW_BUTTONS].Height = new GridLength(0);
            // Keeps the indicator dots in step with swipes by reinitialising them at the
            // carousel's new position.
            Carousel.PositionSelected += (sender, e) => {
                Indicators.Init(Carousel.Position);
            };
        }
        //=====================================================================
        public void SetPages(PagePanels[] page_panels, PageDesign[] page_design)
        {
            // page_panels and page_design are paired by index, so page_design needs at least as
            // many entries as page_panels, or the loop throws IndexOutOfRangeException.
            m_page_panels = page_panels;
            m_page_design = page_design;
            int count = page_panels.Length;
            SetCarouselVisibility(count);
            m_items_source = new List<View>();
            for (int i = 0; i < count; i++)
            {
                // Each page view gets its index plus its own panels and design; for example, three
                // panels give PanelGrid 0, 1 and 2.
                m_items_source.Add(new PanelGrid(i, m_page_panels[i], m_page_design[i]));
            }
            // A new list instance is assigned after being filled.
            Carousel.ItemsSource = m_items_source;
            // The indicators restart at position 0 for the new page count.
            Indicators.SoftInitialize(count, 0);
        }
        //=====================================================================
        public void ModifyPagePanels(PagePanels[] page_panels)
        {
            // Reuses the designs stored by SetPages, so SetPages must have run first; the
            // indicator count and row visibility are left as they were.
            m_page_panels = page_panels;
            int count = page_panels.Length;
            m_items_source = new List<View>();
            for (int i = 0; i < count; i++)
            {
                m_items_source.Add(new PanelGrid(i, m_page_panels[i], m_page_design[i]));
            }
            Carousel.ItemsSource = m_items_source;
        }

        //=====================================================================
        public cntrl_panel_device_status AddDeviceStatus(String device_name)
        {
            cntrl_panel_device_status device_status = new cntrl_panel_device_status();
            device_status.DeviceName = device_name;
            layout_device_status.Children.Add(device_status);
            // Each call appends another panel, and the status row gets its XAML height back once
            // the first panel exists.
            grid_main.RowDefinitions[GRID_MAIN_ROW_DEVICE_STATUS].Height = m_height_row_device_status;
            return device_status;
        }
        //=====================================================================
        public FancyButton AddButton(String text)
        {
            FancyButton btn = new FancyButton();
            btn.MinClickTime_sec = 1.0f;
            // Every button is routed through OnBtnClicked, so callers subscribe once to
            // ButtonClicked instead of to each button.
            btn.Clicked += OnBtnClicked;
            btn.Text = text.TittleToUpper();
            btn.HorizontalOptions = LayoutOptions.FillAndExpand;
            btn.SetDynamicResource(StyleProperty, "DataButtonStyle");

            // The button grid is rebuilt on every call: n buttons get n equal star columns in one
            // row. Adding a third button, for example, gives each button a third of the width, in
            // creation order.
            m_list_btn_created.Add(btn);
            int total_buttons = m_list_btn_created.Count;
            int btn_rows = 1;
            grid_buttons.ColumnDefinitions.Clear();
            for (int i = 0; i < total_buttons; i++)
            {
                grid_buttons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            grid_buttons.RowDefinitions.Clear();
            for (int i = 0; i < btn_rows; i++)
            {
                grid_buttons.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            // Every button is placed again by its index, since the column set was just replaced.
            for (int i = 0; i < m_list_btn_created.Count; i++)
            {
                grid_buttons.AddCntrlToGrid(m_list_btn_created[i], i, 0, 1, 1);
            }
            // The button row only shows once at least one button exists.
            grid_main.RowDefinitions[GRID_MAIN_ROW_BUTTONS].Height = m_height_row_buttons;
            return btn;
        }
        //=====================================================================
        public Button DefBackButton
        {
            set;
            get;
        }
        //=====================================================================
        public bool DeviceStatusIsVisible
        {
            set
            {
                // Row height and layout visibility change together, but the getter reads only the
                // layout.
                if (value)
                {
                    grid_main.RowDefinitions[GRID_MAIN_ROW_DEVICE_STATUS].Height = m_height_row_device_status;
                }
                else
                {
                    grid_main.RowDefinitions[GRID_MAIN_ROW_DEVICE_STATUS].Height = new GridLength(0);
                }
                layout_device_status.IsVisible = value;
            }
            get { return layout_device_status.IsVisible; }
        }
        //=====================================================================
        public class PageDefinition
        {
            public int pageIndex;
            public PagePanels panels;
            public PageDesign design;
        }
        //===========================================================================
        public event EventHandler ButtonClicked;
        //=================================================================
        protected override bool OnBackButtonPressed()
        {
            // When a default back button is set, the press is always consumed. If that button is
            // hidden or disabled, nothing happens at all. When none is set, returning false lets
            // the platform handle back.
            if (DefBackButton != null)
            {
                if (DefBackButton.IsVisible && DefBackButton.IsEnabled)
                {
                    // Treated like a click on that button, with null event args.
                    OnBtnClicked(DefBackButton, null);
                }
                return true;
            }
            return false;
        }
        //===========================================================================
        private void OnBtnClicked(object sender, EventArgs e)
        {
            try
            {
                // An exception thrown by a ButtonClicked handler is caught here and shown as a
                // warning rather than escaping the UI event.
                if (ButtonClicked != null)
                {
                    ButtonClicked(sender, e);
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }
        //===========================================================================
        private void SetCarouselVisibility(int num_pages)
        {
            // With zero or one page the indicators are hidden and their row collapsed; from two
            // pages up, the row gets its XAML height back.
            if (num_pages > 1)
            {
                Indicators.IsVisible = true;
                grid_main.RowDefinitions[GRID_MAIN_ROW_CAROUSEL_INDICATORS].Height = m_height_row_carouse_indicators;
            }
            else
            {
                Indicators.IsVisible = false;
                grid_main.RowDefinitions[GRID_MAIN_ROW_CAROUSEL_INDICATORS].Height = new GridLength(0);
            }
        }
    }
}
