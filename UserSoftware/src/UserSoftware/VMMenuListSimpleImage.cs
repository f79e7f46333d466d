/*
 * A bindable view model for one menu list entry, holding a label, an optional image with its size,
 * and visibility flags. Each property setter raises PropertyChanged with the property's name so a
 * bound view refreshes, even when the value is unchanged. A tap command forwards to the Clicked
 * event.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace UserSoftware
{
    public class VMMenuListSimpleImage : INotifyPropertyChanged
    {

        /// <summary>
        /// Unlike the properties below, Id and CustomTag raise no change notification, so a bound
        /// view won't see later changes to them.
        /// </summary>
        public int Id { get; set; }
        public object CustomTag { get; set; }

        /// <summary>
        /// Defaults show both the text and the image, sized 32 by 32. Writing the backing fields
        /// directly means no PropertyChanged fires during construction.
        /// </summary>
        public VMMenuListSimpleImage()
        {
            m_is_text_visible            = true;
            m_is_image_visible           = true;
            m_image_heigth_size          = 32;
            m_image_width_size           = 32;

            // The lambda is marked async but awaits nothing, so it runs synchronously. It raises
            // Clicked with this entry as sender, and does nothing when no handler is attached.
            CmdTapped = new Command(async () => {
                Clicked?.Invoke(this, EventArgs.Empty);
           });

        }

        private string m_name;
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                NotifyPropertyChanged("Name");
            }
        }

        private bool m_is_text_visible;
        public bool IsTextVisible
        {
            get
            {
                return m_is_text_visible;
            }
            set
            {
                m_is_text_visible = value;
                NotifyPropertyChanged("IsTextVisible");
            }
        }


        /// <summary>
        /// hide the image
        /// </summary>
        private bool m_is_image_visible;
        public bool IsImageVisible
        {
            get
            {
                return m_is_image_visible;
            }
            set
            {
                m_is_image_visible = value;
                NotifyPropertyChanged("IsImageVisible");
            }
        }

        /// <summary>
        /// uri
        /// nullable
        /// </summary>
        private string m_image_file;
        public string ImageFile
        {
            get
            {
                return m_image_file;
            }
            set
            {
                m_image_file = value;
                NotifyPropertyChanged("ImageFile");
            }
        }


        private double m_image_width_size;
        public double ImageWidthSize
        {
            get
            {
                return m_image_width_size;
            }
            set
            {
                m_image_width_size = value;
                NotifyPropertyChanged("ImageWidthSize");
            }
        }


        private double m_image_heigth_size;
        public double ImageHeightSize
        {
            get
            {
                return m_image_heigth_size;
            }
            set
            {
                m_image_heigth_size = value;
                NotifyPropertyChanged("ImageHeightSize");
            }
        }


        



        //============================ EVENTS and COMMANDS

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The name string must match the property name exactly, or bindings won't react. With no
        /// subscribers the call is a no-op.
        /// </summary>
        void NotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        public event EventHandler Clicked;


        /// <summary>
        /// The setter is private and only the constructor assigns it, so the command stays fixed
        /// for the object's lifetime.
        /// </summary>
        public ICommand CmdTapped { private set; get; }
    }
}
