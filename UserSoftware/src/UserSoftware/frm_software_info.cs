using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace UserSoftware
    {
    public class frm_software_info : frm_generic_list_grouped_image_right
        {
        readonly NavigationPage m_navigation_page;        


        /// <summary>
        /// The list is filled before the header is set and the tap handler attached. Building it
        /// reads every license and queries the three hardware drivers synchronously.
        /// </summary>
        public frm_software_info(NavigationPage navigation_page) : base(MsgLocale.TITLE_SOFTWARE_INFO)
            {
            this.m_navigation_page = navigation_page;

            // Init listview
            VMListGroupedSimpleImage vmitem = this.GetProfile();
            this.ListItems = vmitem;
                        
            // Add a header above the ListView
            this.ListView.Header = new frm_software_info_header();

            this.ListView.ItemTapped += ItemListTapped;
            }


        // ------------------------------------------------
        private VMListGroupedSimpleImage GetProfile()
            {
            var assembly = typeof(frm_software_info).GetTypeInfo().Assembly;

            Ixrora.SupportLib.XamarinForms.DependencyServices.IAssembly ass;
            string content;


            // ------------------------------------------------
            ass = CGlobal.GetAppAssembly();

            // Rows in this group use Id -1, so tapping them does nothing.
            VMListGroupedSimpleImage groupData_appid = new VMListGroupedSimpleImage()
                {
                GroupName = MsgLocale.frm_software_info_FieldGroup_software_id
                };

            groupData_appid.Add(new VMListSimpleImage()
                {
                Name            = MsgLocale.frm_software_info_Field_product_name,
                Value           = CGlobal.AppName(),
                Id              = -1                
                });

            groupData_appid.Add(new VMListSimpleImage()
                {
                Name            = MsgLocale.frm_software_info_Field_product_version,
                Value           = GetVersion(ass),
                Id              = -1                
                });

            groupData_appid.Add(new VMListSimpleImage()
                {
                Name            = MsgLocale.frm_software_info_Field_product_copyright,
                Value           = GetCopyright(ass),
                Id              = -1                
                });

            groupData_appid.Add(new VMListSimpleImage()
                {
                Name            = MsgLocale.frm_software_info_Field_software_disclaimer,
                Value           = MsgLocale.frm_software_info_Field_software_disclaimer_value,
                Id              = -1                
                });


            // ------------------------------------------------
            // Add Open Source Components

            VMListGroupedSimpleImage groupData_opensource = new VMListGroupedSimpleImage()
                {
                GroupName = MsgLocale.frm_software_info_FieldGroup_open_source_components
                };

            // License files are embedded resources of this app's own assembly. Their names follow
            // the default-namespace.folder.file pattern, so renaming or moving a file breaks the
            // lookup.
            Assembly this_app = typeof(frm_software_info).GetTypeInfo().Assembly;

            // Product and version must be read before the next GetAssembly call, because that call
            // re-initializes the same shared service instance.
            ass     = GetAssembly(typeof(OxyPlot.Model));
            content = StreamToString(
                this_app.GetManifestResourceStream("UserSoftware.resources.oxyplot_LICENSE") );              
            // Id 1 marks the row as tappable, and CustomTag holds the license text that the text
            // page will show.
            groupData_opensource.Add(new VMListSimpleImage_chevron_right()
                {
                Name        = GetProduct(ass),
                Value       = GetVersion(ass),
                Id          = 1,
                CustomTag   = content
                });


            ass     = GetAssembly(typeof(Dynastream.Fit.Util));
            content = StreamToString(
                this_app.GetManifestResourceStream("UserSoftware.resources.FIT_license") );              
            groupData_opensource.Add(new VMListSimpleImage_chevron_right()
                {
                Name        = GetProduct(ass),
                Value       = GetVersion(ass),
                Id          = 1,
                CustomTag   = content
                });                 
                

            // Rg.Plugins.Popup
            ass     = GetAssembly(typeof(Rg.Plugins.Popup.Pages.PopupPage));
            content = StreamToString(
                this_app.GetManifestResourceStream("UserSoftware.resources.Rg.Plugins.Popup.license.txt") );              
            groupData_opensource.Add(new VMListSimpleImage_chevron_right()
                {
                Name        = GetProduct(ass),
                Value       = GetVersion(ass),
                Id          = 1,
                CustomTag   = content
                });    

            ass     = GetAssembly(typeof(CarouselView.FormsPlugin.Abstractions.CarouselViewControl));
            content = StreamToString(
                this_app.GetManifestResourceStream("UserSoftware.resources.carousel_license.md") );              
            groupData_opensource.Add(new VMListSimpleImage_chevron_right()
                {
                Name        = GetProduct(ass),
                Value       = GetVersion(ass),
                Id          = 1,
                CustomTag   = content
                });

            ass     = GetAssembly(typeof(GeoidHeightsDotNet.GeoidHeights));
            content = StreamToString(
                this_app.GetManifestResourceStream("UserSoftware.resources.GeoidHeightsDotNet_LICENSE") );              
            groupData_opensource.Add(new VMListSimpleImage_chevron_right()
                {
                Name        = GetProduct(ass),
                Value       = GetVersion(ass),
                Id          = 1,
                CustomTag   = content
                });           


            // ------------------------------------------------
            VMListGroupedSimpleImage groupData_device_info = new VMListGroupedSimpleImage()
                {
                GroupName = MsgLocale.frm_software_info_FieldGroup_hardware_id
                };           

            // Generic
            string val      = "";
            // Each hardware value is joined as the availability part, then this separator, then
            // the enabled part.
            string separator= " / ";


            // Bluetooth
            Ixrora.BthDrv_Interfaces.IBthDrv bth_drv = Program.BthDrv;
            
            val = "";
            // val was just emptied, so no separator goes before the first part. The check only
            // matters for the second part.
            if (val != "") val += separator;
            // Bluetooth availability is always reported with the yes string; only the enabled part
            // asks the driver.
            val += string.Format(MsgLocale.frm_software_info_is_available,
                MsgLocale.value_bool_yes);

            if (val != "") val += separator;
            val += string.Format(MsgLocale.frm_software_info_is_enabled,
                (bth_drv.IsBluetoothEnabled() == true) ? 
                    MsgLocale.value_bool_yes : MsgLocale.value_bool_no);

            groupData_device_info.Add(new VMListSimpleImage()
                {
                Name = MsgLocale.frm_software_info_Field_bluetooth, 
                Value = val,
                Id = -1                
                });
            

            // GPS
            Plugin.Geolocator.Abstractions.IGeolocator gps_drv    = Program.GpsDrv;

            // Same two-part pattern, with both parts queried from the geolocation plugin.
            val = "";
            if (val != "") val += separator;
            val += string.Format(MsgLocale.frm_software_info_is_available,
                (gps_drv.IsGeolocationAvailable == true) ? 
                    MsgLocale.value_bool_yes : MsgLocale.value_bool_no);

            if (val != "") val += separator;
            val += string.Format(MsgLocale.frm_software_info_is_enabled,
                (gps_drv.IsGeolocationEnabled == true) ? 
                    MsgLocale.value_bool_yes : MsgLocale.value_bool_no);

            groupData_device_info.Add(new VMListSimpleImage()
                {
                Name = MsgLocale.frm_software_info_Field_gps, 
                Value = val,
                Id = -1                
                });
            

            // Barometer
            Ixrora.BarometerDrv_Interfaces.IBaroMeterDrv barometer_drv = Program.BaroMeterDrv;

            val = "";
            if (val != "") val += separator;
            val += string.Format(MsgLocale.frm_software_info_is_available,
                (barometer_drv.IsBaroMeterAvailable == true) ? 
                    MsgLocale.value_bool_yes : MsgLocale.value_bool_no);

            if (val != "") val += separator;
            val += string.Format(MsgLocale.frm_software_info_is_enabled,
                (barometer_drv.IsBaroMeterAvailable == true) ? 
                    MsgLocale.value_bool_yes : MsgLocale.value_bool_no);

            groupData_device_info.Add(new VMListSimpleImage()
                {
                Name = MsgLocale.frm_software_info_Field_barometer, 
                Value = val,
                Id = -1                
                });



            // ------------------------------------------------
            // Return all
            VMListGroupedSimpleImage all = new VMListGroupedSimpleImage()
                {
                Groups = { groupData_appid, groupData_device_info, groupData_opensource }
                };
            // The Groups initializer above fixes the display order: identity, then hardware, then
            // open-source components, even though the open-source group is built before the
            // hardware group.
            return all;
            }



        // ------------------------------------------------
        async private void ItemListTapped(object sender, ItemTappedEventArgs e)
            {
            try
                {
                VMListSimpleImage selectedItem = e.Item as VMListSimpleImage;

                ListView.SelectedItem = null;

                // Awaiting yields the UI thread for 250 ms, so the cleared selection is processed
                // before any page is pushed.
                await Task.Delay(250);
                
                // Only library rows have a positive Id; identity and hardware rows are ignored.
                if (selectedItem.Id > 0)
                    {
                    string text = selectedItem.CustomTag as string;

                    // The row name becomes the text page title and CustomTag, cast to string,
                    // becomes its body. A tag that is not a string gives null text.
                    m_navigation_page.PushAsync(
                        new frm_generic_text(
                            selectedItem.Name, 
                            text) );
                    }
                }
            catch (Exception ex)
                {
                // Any exception raised while handling the tap, including one from a null
                // selectedItem, is shown as a warning instead of leaving the async void handler.
                UserWindows.ShowWarning(this, ex, false);
                }            
            }


        // ------------------------------------------------
        private Ixrora.SupportLib.XamarinForms.DependencyServices.IAssembly GetAssembly(Type type)
            {
            Ixrora.SupportLib.XamarinForms.DependencyServices.IAssembly ass;
            
            // GlobalInstance returns one shared instance, so every call re-initializes the same
            // object and a result is only valid until the next call.
            ass = Xamarin.Forms.DependencyService.Get<Ixrora.SupportLib.XamarinForms.DependencyServices.IAssembly>(
                Xamarin.Forms.DependencyFetchTarget.GlobalInstance  ); 

            ass.Initialize(type);

            return ass;
            }

        private string GetProduct(Ixrora.SupportLib.XamarinForms.DependencyServices.IAssembly ass)
            {
            return ass.Product;
            }

        private string GetVersion(Ixrora.SupportLib.XamarinForms.DependencyServices.IAssembly ass)
            {
            return ass.VersionMajor.ToString() + "." + ass.VersionMinor.ToString();
            }

        private string GetCopyright(Ixrora.SupportLib.XamarinForms.DependencyServices.IAssembly ass)
            {
            return ass.Copyright;
            }

        private string StreamToString(System.IO.Stream stream)
            {
            // Rewinds to the start, then reads the whole stream as UTF-8 text. A resource name
            // with no match makes GetManifestResourceStream return null, and this assignment then
            // throws, failing the page constructor.
            stream.Position = 0;

            string result;
            // Disposing the StreamReader also closes the resource stream, so the stream cannot be
            // read again after this call.
            using (var streamReader = new StreamReader(stream, Encoding.UTF8))
               {
               result = streamReader.ReadToEnd();
               }

            return result;
            }
        }
    }
