using System;
using System.ComponentModel;

namespace UserSoftware
{
    //Class with notify for ViewModel
    public class VMListSimpleImage : INotifyPropertyChanged
    {
        /// <summary>
        /// A plain auto-property, so changing Id raises no change notification.
        /// </summary>
        public int Id { get; set; } //Element number

        // Event PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        // Caller function PropertyChanged
        private void NotifyPropertyChanged(String info)
        {
            // Raises the event only when at least one handler is subscribed, so setting a property
            // on an unbound instance just stores the value.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Both stay null until their setters run.
        /// </summary>
        private string m_name;
        private string m_value;

        public object CustomTag { get; set; }

        public VMListSimpleImage()
        {
            // Images start visible, while every other field keeps its type's default (null or 0.0)
            // until set.
            m_is_image_visible = true;
        }

        public string Name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public string Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                NotifyPropertyChanged("Value");
                // IsValueVisible is computed from m_value and has no setter, so this extra
                // notification is what makes bound targets re-read it whenever Value changes.
                NotifyPropertyChanged("IsValueVisible");
            }
        }

        public bool IsValueVisible
        {
            // Only the exact empty string gives false; null, the default before Value is set,
            // gives true.
            get { return (m_value != "") ? true : false; }
        }

        private bool m_is_image_visible;
        public bool IsImageVisible
        {
            get { return m_is_image_visible; }
            set
            {
                // Every assignment raises the event, even if the new value equals the old one.
                m_is_image_visible = value;
                NotifyPropertyChanged("IsImageVisible");
            }
        }

        private string m_image_file;
        public string ImageFile
        {
            get { return m_image_file; }
            set
            {
                m_image_file = value;
                NotifyPropertyChanged("ImageFile");
            }
        }
        /// <summary>
        /// Like the height, this stays 0.0 until assigned.
        /// </summary>
        private double m_image_width_size;
        public double ImageWidthSize
        {
            get { return m_image_width_size; }
            set
            {
                m_image_width_size = value;
                NotifyPropertyChanged("ImageWidthSize");
            }
        }
        private double m_image_height_size;
        public double ImageHeightSize
        {
            get { return m_image_height_size; }
            set
            {
                m_image_height_size = value;
                NotifyPropertyChanged("ImageHeightSize");
            }
        }
    }
}
