namespace UserSoftware
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Usersoftware.FrmExtensions;

    using Xamarin.Forms;

	public partial class frm_generic_menu : ContentPage, IChangeMenuButton
    {
        /// <summary>
        /// Page-level debounce across all buttons: a click within 2 s of the last accepted one is
        /// ignored, on top of each button's own 1 s limit.
        /// </summary>
        public double MinClickTime_sec { set; get; } = 2;

        public class MENU_OPTION_DATA
        {
            public string style;
            public int id;
            public string text;

            public MENU_OPTION_DATA(int id, string text, string style = null)
            {
                this.id = id;
                this.text = text;
                this.style = style;
            }
        }

		//-----------------------------------------------
		// Event EventMenuOptionSelected
		//-----------------------------------------------
		//			Event 
		public delegate void OnMenuOptionSelected(MENU_OPTION_DATA menu_option_pressed);
        public event OnMenuOptionSelected EventMenuOptionSelected = null;

        // List del botones creados.                            
        List<FancyButton> m_list_btn = new List<FancyButton>();

        public frm_generic_menu(string title)
        {
            InitializeComponent();

            Title = title.TittleToUpper();

            // Logo Rotor
            // Evento OnClick
            logo_rotor.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(() =>
                        {
                            Device.OpenUri(new System.Uri("http://www.brand-site.example/"));
                        })
                });

            // Logo Ixrora
            // Evento OnClick
            logo_ixrora.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    Device.OpenUri(new System.Uri("http://www.maker-site.example/"));
                })
            });

            //
            // tamaño boton menu.
            // activamos el cambio de tamaño del boton para q se actualice el tamaño de tipo de letra.
            //
            SizeChanged += Frm_generic_menu_SizeChanged;                        
        }

		/// <summary>
		/// Null until the first accepted click, so the first click always passes the debounce.
		/// </summary>
		private DateTime? m_last_clicked = null;

		//--------------------------------------------------------
		// Change Menu Button
		// para forzar q se recalcule el tamaño de letra
		//---------------------------------------------       
		public bool ChangeMenuButton { set; get; } 

		//-------------------------------------------------
		// AddButtons
		//
		// Parametros:
		//		list_menu_option_data: List<MENU_OPTION_DATA>
		//-------------------------------------------------		
		public void AddButtons(List<MENU_OPTION_DATA> list_menu_option_data)
        {
            int row = 0;

            // Anyadimos los botones de los menus                                    
            foreach (var menu_opt in list_menu_option_data)
            {
                //
                // Creamos boton.
                //
                FancyButton new_btn = new FancyButton(menu_opt.style);

                new_btn.CustomTag = menu_opt;                                    
                new_btn.Text = menu_opt.text.TittleToUpper();
				// Per-button limit; the page-wide MinClickTime_sec check in btn_Clicked still
				// applies.
				new_btn.MinClickTime_sec = 1;
				new_btn.Clicked += btn_Clicked;

                m_list_btn.Add(new_btn);

                //
                // Lo situamos en el Grid
                //
                ButtonGrid.Children.Add(new_btn, 0, row++);
            }            
        }

        private void btn_Clicked(object sender, EventArgs e)
        {
            try
            {
				// Min clicked
				if (m_last_clicked!=null)
				{
					var seconds = (DateTime.Now - m_last_clicked.Value).TotalSeconds;

					// Example: clicks at 0 s and 1.5 s, the second is dropped and m_last_clicked
					// stays at 0 s, so a click at 2.1 s is accepted.
					if (seconds < MinClickTime_sec) return;
				}

				// Stamped before the handler runs, so a handler that throws still starts the
				// debounce window.
				m_last_clicked = DateTime.Now;

				//
				MENU_OPTION_DATA opt = (MENU_OPTION_DATA) (sender as FancyButton).CustomTag;

                //
                // Disparamos el evento para que quien lo tenga lo gestione.
                //
                if (EventMenuOptionSelected != null)
                {
                    // With no subscribers the click is still stamped, just not forwarded.
                    EventMenuOptionSelected(opt);
                }
            }
            catch (Exception ex)
            {
                // Any exception from a subscriber is shown as a warning instead of escaping the UI
                // event.
                UserWindows.ShowWarningAsync(this, ex);
            }
        }

		/// <summary>
		/// All buttons get the smallest best-fit size so the menu text looks uniform; e.g. best
		/// sizes 18, 14, 22 give 14 for all. Errors are swallowed so a layout pass never fails.
		/// </summary>
		private void Frm_generic_menu_SizeChanged(object sender, EventArgs e)
		{
			// Calculamos un tamaño de letra comun para todos los botones.
			try
			{
				// Starts at 100 so the shared size is capped at 100 even if every button could fit
				// larger; with no buttons nothing is assigned.
				double min_size = 100;

				//
				// Recorremos la lista de botones.
				//
				foreach (var btn in m_list_btn)
				{
					// Calculamos el valor maximo del tamaño
					double new_size = btn.CalculateBestFontSize();

					// Guardamos el valor minimo
					min_size = Math.Min(min_size, new_size);
				}

				//
				// Actualizamos el tamaño de letra.
				//
				foreach (var btn in m_list_btn)
				{
					// Asignamos el tamaño minimo
					btn.FontSize = min_size;
				}
			}
			catch
			{
				// Si hay error continua ...
			}
		}
	}
}
