namespace UserSoftware
{
    using System;
    using System.Collections.Generic;
    using Usersoftware.FrmExtensions;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    //-----------------------------------------
	// Definir los paneles y la posición
	//
	public partial class frm_generic_param_grid_1w : ContentPage
    {

        //--------------------------------------        
        // Indice del Panel actualmente visible
        //
        private int Position = 0;

        //--------------------------------------        
        // Paneles que visualiza cada panel*
        //
        PagePanels m_actual_page_panels = null;
        
        //--------------------------------------
        // Lista de todos los paneles que 
        // se visualizan (pagina)
        //
        PagePanels[] m_page_panels = null;

        //--------------------------------------
        // Array dse cada pagina se visualiza
        // en un panel. Solo 4 diponibles*
        //
        PageDesign[] m_page_design = null;

        //--------------------------------------
        // Aqui se guarda la lista
        // que se visualiza cada uno de los textos 
        // que describen cada una de las paginas.
        //
        List<PageDefinition> m_items_source;

        //---------------------------------------------
        // Los botones creados por el usuario.
        //
        private List<Button> m_list_btn_created = new List<Button>();

        //
        // TAMAñO DE LAS FILAS
        //----------------------------------------------
        const int GRID_MAIN_ROW_DEVICE_STATUS = 0;
        /// <summary>
        /// Row 1 is not collapsed here, so it keeps whatever height the layout defines.
        /// </summary>
        const int GRID_MAIN_ROW_CAROUSEL_INDICATORS = 2;
        const int GRID_MAIN_ROW_BUTTONS = 3;

        // Heigh de las filas.
        private GridLength m_height_row_device_status;
        private GridLength m_height_row_carouse_indicators;
        private GridLength m_height_row_buttons;
        //----------------------------------------------------

        public event EventHandler ButtonClicked;


        public class PageDefinition
        {
            public int pageIndex;
            public PagePanels panels;
            public PageDesign design;
        }

        public frm_generic_param_grid_1w(string title)
        {
            InitializeComponent();

            this.Title = title.TittleToUpper();

            // Guardamos el height de fila.
            //--------------------------------------
            m_height_row_device_status = this.grid_main.RowDefinitions[GRID_MAIN_ROW_DEVICE_STATUS].Height;
            // The layout heights are saved before being zeroed so the rows can be restored to them
            // once content is added.
            m_height_row_carouse_indicators = this.grid_main.RowDefinitions[GRID_MAIN_ROW_CAROUSEL_INDICATORS].Height;
            m_height_row_buttons = this.grid_main.RowDefinitions[GRID_MAIN_ROW_BUTTONS].Height;

            // Dejamos a 0 hasta que se añada componente.
            //--------------------------------------
            this.grid_main.RowDefinitions[GRID_MAIN_ROW_DEVICE_STATUS].Height = new GridLength(0, GridUnitType.Absolute);
            // Device-status, indicator and button rows start collapsed and only open when
            // something is added to them.
            this.grid_main.RowDefinitions[GRID_MAIN_ROW_CAROUSEL_INDICATORS].Height = new GridLength(0, GridUnitType.Absolute);
            this.grid_main.RowDefinitions[GRID_MAIN_ROW_BUTTONS].Height = new GridLength(0, GridUnitType.Absolute);
        }

        //-------------------------------------------------------
        // SetPages
        //
        // Inicializamos el formulario
        //
        // Parametros:
        //		PagePanels[]: Lista con los paneles a visualizar
        //		PageDesign[]: Diseño de cada panel.
        //-------------------------------------------------------
        public void SetPages(PagePanels[] page_panels, PageDesign[] page_design)
        {
            //-----------------------------------
            // Guardamos los datos recibidos.
            //
            m_page_panels = page_panels;
            // page_panels and page_design are indexed together, so page_design must be at least as
            // long as page_panels; page 0 is shown, so both must be non-empty.
            m_page_design = page_design;

            //------------------------------------------------
            // Preparamos la lista para el carousel
            int num_pages = page_panels.Length;

            // m_page_panels and m_page_design must be stored before this call, as the items are
            // built from the fields, not the arguments.
            AddPagesToItemsSource(num_pages);

            //------------------------------------------------
            //  Ocultamos el Carousel
            //
            SetCarouselVisibility(num_pages);
            
            //-------------------------------------------------
            // Inicializamos el formulario con el panel 0
            // por defecto
            //
            this.grid_param.SetPages(page_panels[0], page_design[0]);
        }

        //-------------------------------------------------------
        // ModifyPagePanels
        //
        // Modifica los datos de cada panel.
        //
        // Parametros:
        //		PagePanels[]: Lista con los paneles a visualizar
        //-------------------------------------------------------
        public void ModifyPagePanels(PagePanels[] page_panels)
        {
            // Guardamos los datos recibidos.            
            m_page_panels = page_panels;

            //
            int num_pages = page_panels.Length;

            // The item list is rebuilt from the stored designs, so the new panels array must not
            // be longer than the design array given to SetPages.
            AddPagesToItemsSource(num_pages);

            // Only page 0 of the inner grid is refreshed, whatever page is being shown.
            this.grid_param.ModifyPagePanels(page_panels[0]);
        }

        //-------------------------------------------------------
        // AddDeviceStatus
        //
        // Añade un control del estado del dispositivo
        //
        // Parametros:
        //      device_name:
        //
        // Retorno:
        //      cntrl_panel_device_status
        //-------------------------------------------------------
        public cntrl_panel_device_status AddDeviceStatus(string device_name)
        {
            // Creamos el control
            cntrl_panel_device_status device_status = new cntrl_panel_device_status();
            // Each call adds another status panel; the row is reopened to its saved height, even
            // if DeviceStatusIsVisible had hidden it, though the panel itself stays hidden.
            device_status.DeviceName = device_name;

            // Añadimos el control a la pantalla.
            this.layout_device_status.Children.Add(device_status);

            // Ajustamos el tamaño de la fila.
            this.grid_main.RowDefinitions[GRID_MAIN_ROW_DEVICE_STATUS].Height = m_height_row_device_status;

            // Retornamos.
            return device_status;
        }

        //-------------------------------------------------------
        // AddButton
        //
        // Añade un boton en la parte inferior de los botones 
        // en el centro de la pantalla
        //
        // Parametros:
        //      text:
        //
        // Retorno:
        //      FancyButton
        //-------------------------------------------------------
        public FancyButton AddButton(string text)
        {
            //-----------------------------------------
            // Creamos boton y guardamos en la lista
            // de botones.
            //
            FancyButton btn_new = new FancyButton();
            
            // Limits repeat clicks on this button to one per second.
            btn_new.MinClickTime_sec = 1;

            btn_new.Clicked += OnBtnClicked;
            
            btn_new.Text = text.TittleToUpper();

            btn_new.HorizontalOptions = LayoutOptions.FillAndExpand;

			btn_new.SetDynamicResource(VisualElement.StyleProperty, "DataButtonStyle");
            
            m_list_btn_created.Add(btn_new);

            
            //-----------------------------------------
            // Creamos la config i añdimos los botones
            // en la grid
            //
            //	row_0	:	botones.
            //	row_1	:	texto aclaratorio botones. (opcional)
            //
            int num_btns = m_list_btn_created.Count;
            // El texto aclaratorio va aparte, no depende del numero de botones.
            int num_row = 1;

			// Columns and rows are rebuilt on every add so each button gets an equal star-sized
			// share; e.g. three buttons each take a third of the width.
			this.grid_buttons.ColumnDefinitions.Clear();
			// Una columna por boton.
			for (int i = 0; i < num_btns; i++)
			{
				this.grid_buttons.ColumnDefinitions.Add(new ColumnDefinition()
				{
					Width = new GridLength(1, GridUnitType.Star),
				});
			}

			this.grid_buttons.RowDefinitions.Clear();
                        
            // Fixed single row; the number of buttons only changes the column count.
            for (int i = 0; i < num_row; i++)
            {
                this.grid_buttons.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(1, GridUnitType.Star),
                });
            }

			// Añadimos los botones a la pantalla en el grid
			for (int i = 0; i < m_list_btn_created.Count; i++)
            {
				// Buttons are re-placed by list index, matching the freshly built columns.
				this.grid_buttons.AddCntrlToGrid(
					m_list_btn_created[i], 
					row: 0, col: i, 
					rowspan:1, colspan:1); 
            }

            //-----------------------------------------
            // Actualizamos el Alto del grid
            //
            this.grid_main.RowDefinitions[GRID_MAIN_ROW_BUTTONS].Height = m_height_row_buttons;

            //-----------------------------------------
            // retornamos
            //
            return btn_new;
        }

        //-------------------------------------------------------
        // DefBackButton
        //
        // Contiene la referencia al botón de atras.
        //
        public Button DefBackButton { set; get; } = null;

        //-------------------------------------------------------
        // DeviceStatusIsVisible
        //
        // Modifica el estado del dispositivo
        //
        public bool DeviceStatusIsVisible
        {
            set
            {
                // Hiding sets the row to zero height as well as hiding the layout, so no blank
                // band remains.
                grid_main.RowDefinitions[GRID_MAIN_ROW_DEVICE_STATUS].Height = value ? m_height_row_device_status : new GridLength(0, GridUnitType.Absolute);
                this.layout_device_status.IsVisible = value;
            }

            get
            {
                return this.layout_device_status.IsVisible;
            }
        }

        //===============================================================
        // PRIVATE METHODS
        //===============================================================

        //-------------------------------------------------------
        // AddPagesToItemsSource
        //
        private void AddPagesToItemsSource(int num_pages)
        {
            //-------------------------------
            // Cargamos la lista con los datos
            // correspondientes a los paneles
            // que se visualizaran.
            //
            m_items_source = new List<PageDefinition>();

            for (int i = 0; i < num_pages; i++)
            {
                PageDefinition item = new PageDefinition();

                item.pageIndex = i;

                item.panels = m_page_panels[i];

                item.design = m_page_design[i];

                m_items_source.Add(item);
            }
        }

        //---------------------------------------------------------------------
        // OnBackButtonPressed
        //
        // Cuando se pulsa el boton back.
        protected override bool OnBackButtonPressed()
        {
            // Returning false lets the platform handle Back when no back button is defined.
            if (DefBackButton == null) return false;

            // Pulsamos el boton actual.
            if (DefBackButton.IsVisible && DefBackButton.IsEnabled)
            {
                // Back is treated as a click on the defined button, so the same ButtonClicked
                // handler runs with null event args.
                this.OnBtnClicked(DefBackButton, null);
            }

            // Back is consumed even when the defined button is hidden or disabled, so the page
            // cannot be left with Back then.
            return true;
        }

        //---------------------------------------------------------------------
        // OnSizeAllocated
        //
        // Si la pantalla cambia de tamaño se actualiza el tamaño de la
        // pantalla de parametros.
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The allocated size is copied into the size requests.
            this.WidthRequest = width;
            this.HeightRequest = height;
        }

        //-----------------------------------------------
        // Btn Clicked
        //-----------------------------------------------
        void OnBtnClicked(object sender, EventArgs e)
        {
            //
            try
            {
                // Disparamos el evento.                
                if (ButtonClicked != null)
                {
                    ButtonClicked(sender, e);
                }
            }
            catch (Exception ex)
            {
                // A subscriber exception is shown as a warning instead of crashing the click.
                UserWindows.ShowWarning(this, ex);
            }
        }

        //-------------------------------------------------------
        // SetCarouselVisibility
        //
        private void SetCarouselVisibility(int num_pages)
        {
            //-----------------------------------------
            //  Ocultamos el Carousel si solo hay una.
            //
            if (num_pages > 1)
            {
                this.Indicators.IsVisible = true;
                // Indicators only appear with more than one page; with one page, or zero, the row
                // collapses.
                this.grid_main.RowDefinitions[GRID_MAIN_ROW_CAROUSEL_INDICATORS].Height = m_height_row_carouse_indicators;
            }
            else
            {
                this.Indicators.IsVisible = false;
                this.grid_main.RowDefinitions[GRID_MAIN_ROW_CAROUSEL_INDICATORS].Height = new GridLength(0, GridUnitType.Absolute);
            }            
        }
    }
}
