using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixrora.SupportLib.XamarinForms.DependencyServices;


namespace UserSoftware
{
    // Soporte para los controles.
    internal class cntrl_support
    {

        // lISTA de las fuentes de letra calculadas para las labels.
        static List<LABEL_FONT_SIZE_CACHE> m_list_font_size_cache = new List<LABEL_FONT_SIZE_CACHE>();

        /// <summary>
        /// The cache key is label width, label height and text length only. Two texts of equal
        /// length but different glyph widths share one entry.
        /// </summary>
        struct LABEL_FONT_SIZE_CACHE {
            public double lbl_width;            // Tamaño que tenia de la etiqueta.
            public double lbl_height;           // Tamaño que era de altura.
            public int max_text_len;            // Largo del texto.
            public double font_size_calculated; // Tamaño de fuente calculado.
        }

        // Funciones
        public static string GetLabelNameMaxText() { return "00000000000000000000"; } // Nombre de la medida más largo que puede haber.
        public static string GetLabelTimeValueMaxText() { return "0000000000"; }      // Valor de tiempo más largo.
        public static string GetLabelValueMaxText() { return "00000"; }               // Valor más largo.
        public static string GetLabelUnitsMaxText() { return "0000"; }                // Unidad más larga para el valor.
        public static string GetLabelValue2MaxText() { return "0000"; }               // Valor más largo para los controles de 2 valores.
        public static string GetLabelUnits2MaxText() { return "00"; }                 // Unidad más larga para el valor en los control con 2 valores.
 

        /// <summary>
        /// Pone el valor y las unidades en un formato inteligente.
        /// </summary>
        /// <param name="lbl">Label sobre el que se pondrá el valor.</param>
        /// <param name="value">Valor que pondremos.</param>
        /// <param name="units">Unidades que tiene el valor.</param>
        public static void SetLabelValue(Label lbl, string value, string units = "") {

            // The span sizes are offsets from the label's own FontSize, chosen per platform. Other
            // platforms use no offset.
            int increment_font_size_value = 0;
            int increment_font_size_units = 0;
            // Depende del sistema la diferencia.
            switch(Device.OS) {
                case TargetPlatform.iOS:
                    increment_font_size_value = -2;
                    increment_font_size_units = -6;
                    break;
                case TargetPlatform.Android:
                    increment_font_size_value = 3;
                    increment_font_size_units = -3;
                    break;
            }

            FormattedString txt = new FormattedString();
            // Añadimos el valor.
            txt.Spans.Add(new Span {
                Text = value,
                FontFamily = lbl.FontFamily,
                FontAttributes = lbl.FontAttributes,
                FontSize = lbl.FontSize + increment_font_size_value
            });
            // Añadimos las unidades si tiene.
            if (units != "")
            {
                // Units get a leading space, are never bold, and use a smaller size than the
                // value.
                txt.Spans.Add(new Span {
                    Text = " " + units,
                    FontFamily = lbl.FontFamily,
                    FontAttributes = FontAttributes.None,
                    FontSize = lbl.FontSize + increment_font_size_units
                });
            }

            lbl.FormattedText = txt;
        }

  

        /// <summary>
        /// Pone el color de un panel. 
        /// </summary>
        /// <param name="lbl_color">Control del label asociado a la barra de color.</param>
        /// <param name="color">Color a utilizar, si =null pondremos el color por defecto.</param>
        /// <param name="grid">Grid del panel, para poder actualizarlo.</param>
        public static void SetLabelColor(Label lbl_color, Color? color, Grid grid) {
            // The grid parameter is not used, and a null colour selects the theme's panel colour.
            if (color != null) lbl_color.BackgroundColor = color.Value;
            else lbl_color.BackgroundColor = AppTheme.GridParamBackColor;
        }


        /// <summary>
        /// Cachea los tamaños de letra utilizados en los paneles con el número maximo de caracteres y varios anchos y altos.
        /// Esto podría ser una función privada interna, lo hago para poder probar la correctitud de la función.
        /// </summary>
        public static void InitializeFontSizeCache() {

            // This loop runs the same calculation as at run time to warm the cache, but the cache
            // is keyed on Width and Height, not on the Request values. An unlaid-out label keeps
            // its initial size, so every pass looks up the same key.
            Label lbl = new Label();
            // 90 widths times 15 heights, with five texts each, means 6750 calls.
            for(double w = 10; w < 100d; w++) {
                for(double h = 5; h < 20; h++) {
                    lbl.WidthRequest = w;
                    lbl.HeightRequest = h;
                    lbl.FontSize = 20d;

                    // Valores para una etiqueta en el contro del panel.
                    CalculateLabelFontSize(lbl, GetLabelNameMaxText());
                    CalculateLabelFontSize(lbl, GetLabelValueMaxText());
                    CalculateLabelFontSize(lbl, GetLabelUnitsMaxText());
                    // Valores para una etiqueta en un control de 2 valores.
                    CalculateLabelFontSize(lbl, GetLabelValue2MaxText());
                    CalculateLabelFontSize(lbl, GetLabelUnits2MaxText());
                }
            }
        }



        /// <summary>
        /// Calcula el tamaño de fuente más grande que se pueda en unas dimensión de label.
        /// <param name="lbl">La label sobre la que dibujaremos, da el tamaño máximo.</param>
        /// <param name="max_text">Se calcula para el tamaño de este texto.</param>
        /// <returns>Devuelve el tamaño de fuente.</returns>
        /// </summary>
        public static double CalculateLabelFontSize(Label lbl, string max_text) {
   
            // Buscamos en la cache si tenia este tamaño o mayor para este texto.
            foreach(LABEL_FONT_SIZE_CACHE item in m_list_font_size_cache) {
                // Si el ancho y alto es el mismo, nos sale lo mismo.
                if(max_text.Length == item.max_text_len && lbl.Width == item.lbl_width && lbl.Height == item.lbl_height) {
                    // This is a linear search over an unbounded list that keeps growing with every
                    // new label size.
                    return item.font_size_calculated;
                }
            }

            // Interfaz para medir texto.
            ITextMeter txt_meter = DependencyService.Get<ITextMeter>();

            // Cuando la fuente es 72 la medida del tamaño de letra es exactamente en puntos.
            double sample_font_size = 72d;                                      // Tamaño en el que medimos la cadena ejemplo.
            // Text is measured once at 72 and scaled, assuming size grows linearly with font size.
            // The width limit of 5000 keeps the sample on a single line.
            Size string_size = txt_meter.MeasureTextSize(max_text, 5000, sample_font_size);  // Medimos el tamaño en ejemplo.

            // Calculamos cual es el tamaño máximo de fuente que podria utilizar.
            double max_font_size_width = (lbl.Width * sample_font_size) / string_size.Width;
            // For example, a label 50 wide and 20 high, with a sample 100 wide and 40 high, gives
            // 36 for width and 36 for height, so the result is 36.
            double max_font_size_height = (lbl.Height * sample_font_size) / string_size.Height;
            // The smaller ratio wins so the text fits in both directions. A zero-size label gives
            // 0, and a zero-size measurement divides by zero, giving Infinity or NaN.
            double max_font_size = Math.Min(max_font_size_width, max_font_size_height);


            // Añadimos este resultado a la memoria cache.
            LABEL_FONT_SIZE_CACHE cache_item = new LABEL_FONT_SIZE_CACHE();
            cache_item.lbl_height = lbl.Height;
            cache_item.lbl_width = lbl.Width;
            cache_item.max_text_len = max_text.Length;
            cache_item.font_size_calculated = max_font_size;
            // Añadimos el resultado.
            m_list_font_size_cache.Add(cache_item);

            return max_font_size;
        }


        /// <summary>
        /// Parte de una tamaño de 100, calcula su tamaño en un label y luego decrece si no cabe.
        /// </summary>
        /// <param name="lbl">Label donde ponemos el valor.</param>
        /// <param name="max_text">Texto máximo que puede ocupar.</param>
        /// <returns></returns>
        public static double old27_CalculateLabelFontSize(Label lbl, string max_text) {
            // Buscamos en la cache si tenia este tamaño o mayor para este texto.
            foreach (LABEL_FONT_SIZE_CACHE item in m_list_font_size_cache)
            {
                // Si el ancho y alto es el mismo, nos sale lo mismo.
                if (max_text.Length == item.max_text_len && lbl.Width == item.lbl_width && lbl.Height == item.lbl_height)
                {
                    return item.font_size_calculated;
                }
            }



            // Interfaz para medir texto.
            ITextMeter txt_meter = DependencyService.Get<ITextMeter>();

            // Parte del tamaño de fuente indicado.
            double max_font_size = 100; // Empezamos buscando el tamaño más grande y vamos reduciendo.
            // The search starts at 100 and steps down by 10 until the text fits. It then steps up
            // one unit from the last fit plus 10 to find the largest fitting size.
            double min_font_size = 2;  // Tamaño mínimo.
            double reduce_step = 10;   // Lo que reducimos de momento para buscar.
            double fsize = max_font_size;
            while (fsize >= 1)
            {
                Size string_size;


                string_size = txt_meter.MeasureTextSize(max_text, 5000, fsize);  // Medimos el tamaño en ejemplo.

                // Comprobamos si este tamaño entra en la label.
                if ((string_size.Width < (lbl.Width-1)) && (string_size.Height < lbl.Height-1))
                {
                    // Lo añadimos al anterior tamaño para probar cual es el más grande posible.
                    fsize += reduce_step;
                    // The first size found going down from fsize + 10 is the largest whole size
                    // that fits.
                    for (; fsize > min_font_size; fsize--)
                    {

                        string_size = txt_meter.MeasureTextSize(max_text, 5000, fsize);  // Medimos el tamaño en ejemplo.
                        if ((string_size.Width < (lbl.Width-1)) && (string_size.Height < lbl.Height-1))
                        {
                            LABEL_FONT_SIZE_CACHE cache_item = new LABEL_FONT_SIZE_CACHE();
                            cache_item.lbl_height = lbl.Height;
                            cache_item.lbl_width = lbl.Width;
                            cache_item.max_text_len = max_text.Length;
                            cache_item.font_size_calculated = fsize;
                            m_list_font_size_cache.Add(cache_item);
                            return fsize;
                        }

                    }

                    // Si hemos llegado hasta aquí no se ha encontrado el número al cerrar el intervalo, queda el valor mínimo.
                    break;
                }

                // Ponemos el nuevo paso para la reducción del nuevo tamaño.
                fsize -= reduce_step;
            }

            // Valor mínimo de letra.
            double ret_font_size = min_font_size;

            // Guardamos un elemento en cache.
            LABEL_FONT_SIZE_CACHE cach_itm = new LABEL_FONT_SIZE_CACHE();
            cach_itm.lbl_height = lbl.Height;
            cach_itm.lbl_width = lbl.Width;
            cach_itm.max_text_len = max_text.Length;
            cach_itm.font_size_calculated = ret_font_size;
            m_list_font_size_cache.Add(cach_itm);

            return ret_font_size;
        }



        /// <summary>
        /// Calcula el tamaño de fuente que debe llevar una etiqueta. Método por bisección, pero se pierden decimales, no pone por medio,
        /// sino de medio a medio. Funciona pero no es exacto.
        /// </summary>
        /// <param name="lbl">Label seleccionado para poner el valor.</param>
        /// <param name="max_text">Cadena de texto con el mayor texto que se puede poner.</param>
        /// <returns>Devuelve el tamaño de la fuente.</returns>
        public static double old2_CalculateLabelFontSize(Label lbl, string max_text) {

            // Buscamos en la cache si tenia este tamaño o mayor para este texto.
            foreach(LABEL_FONT_SIZE_CACHE item in m_list_font_size_cache) {
                // Si el ancho y alto es el mismo, nos sale lo mismo.
                if(lbl.Width == item.lbl_width && lbl.Height == item.lbl_height && max_text.Length == item.max_text_len) {
                    return item.font_size_calculated;
                }
            }


            // Interfaz de medición de texto, para el cálculo de tamaño.
            ITextMeter txt_meter = DependencyService.Get<ITextMeter>(); 

            // Variables del método de cálculo por bisección.
            double min_size = lbl.FontSize * 0.25;
            // The search range is a quarter to twice the current font size, so the result depends
            // on the label's previous FontSize, not only on its dimensions.
            double max_size = lbl.FontSize * 2.0;

            while (min_size <= max_size) {
                double mid_size = ((max_size - min_size) / 2) + min_size;

                // Medimos con un tamaño algo menor y otro algo mayor.
                Size string_size_small = txt_meter.MeasureTextSize(max_text, 200, mid_size - 0.5);
                Size string_size_big = txt_meter.MeasureTextSize(max_text, 200, mid_size + 0.5);

                bool sol_encontrada = false;

                // Comprobamos si este tamaño entra en la label.
                if ((string_size_small.Width <= (lbl.Width-1)) && (string_size_small.Height <= lbl.Height-1)) {

                    // Si cabe el siguiente tendría que ser demasiado grande para caber.
                    if ((string_size_big.Width >= (lbl.Width-1)) && (string_size_big.Height >= lbl.Height-1)) {
                        sol_encontrada = true;
                    }
                    else {
                        min_size = (mid_size+0.5);
                    }
                }
                else {
                    max_size = (mid_size-0.5);
                }

                // Si encontramos una solución.
                if (sol_encontrada)
                {
                    double ret = mid_size;
                    // Guardamos en la cache.
                    LABEL_FONT_SIZE_CACHE struc_item;
                    struc_item = new LABEL_FONT_SIZE_CACHE();
                    struc_item.lbl_height = lbl.Height;
                    struc_item.lbl_width = lbl.Width;
                    struc_item.max_text_len = max_text.Length;
                    struc_item.font_size_calculated = ret;
                    m_list_font_size_cache.Add(struc_item);

                    return ret;
                }
            }

            // When no boundary is found, the current font size is returned and nothing is cached.
            return lbl.FontSize;
        }



        /// <summary>
        /// Calcula el tamaño de fuente que debe llevar una etiqueta.
        /// </summary>
        /// <param name="lbl">Label seleccionado para poner el valor.</param>
        /// <param name="max_text">Cadena de texto con el mayor texto que se puede poner.</param>
        /// <returns>Devuelve el tamaño de la fuente.</returns>
        public static double old4_CalculateLabelFontSize(Label lbl, string max_text) {

            // Buscamos en la cache si tenia este tamaño o mayor para este texto.
            foreach(LABEL_FONT_SIZE_CACHE item in m_list_font_size_cache) {
                // Si el ancho y alto es el mismo, nos sale lo mismo.
                if(max_text.Length == item.max_text_len && lbl.Width == item.lbl_width && lbl.Height == item.lbl_height) {
                    return item.font_size_calculated;
                }
            }


            // Interfaz de medición de texto, para el cálculo de tamaño.
            ITextMeter txt_meter = DependencyService.Get<ITextMeter>();

            // Vamos probando a ver que tamaños funcionan y calculamos el tamaño más grande que nos entre.
            for(double fsize = (lbl.FontSize * 2.0); fsize > 5; fsize -= 1.0) {

                Size string_size = txt_meter.MeasureTextSize(max_text, 200, fsize); 

                // Comprobamos si este tamaño entra en la label.
                if (string_size.Width < (lbl.Width-1) && string_size.Height < (lbl.Height-1)) {
                    double ret = fsize;

                    // Guardamos en la cache.
                    LABEL_FONT_SIZE_CACHE struct_item;
                    struct_item = new LABEL_FONT_SIZE_CACHE();
                    struct_item.lbl_height = lbl.Height;
                    struct_item.lbl_width = lbl.Width;
                    struct_item.max_text_len = max_text.Length;
                    struct_item.font_size_calculated = ret;
                    m_list_font_size_cache.Add(struct_item);

                    return ret;
                }
            }

            return lbl.FontSize;

        }


    }
}
