/*
 * Bindable list items for UI data binding: each class keeps its values in private fields and
 * raises PropertyChanged from its setters so that bound views refresh. VMListSimple holds a name
 * and a value. VMListSimpleCheck adds a checked state, an image path chosen from that state, an
 * image size and a command. Id and CustomTag are plain auto-properties and raise no change events.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace UserSoftware
{
    // BINDABLE Lists

    public class VMListSimple : INotifyPropertyChanged
    {
        private string m_name;
        private string m_value;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given property name, and only when a handler is
        /// attached. The string must match the property name exactly, or bindings to that property
        /// will not refresh.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            // BINDER → UPDATE
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        // COMMON ITEM
        public int Id { get; set; }

        // GENERIC DATA SUPPORT
        public object CustomTag { get; set; }

        public VMListSimple()
        {
        }

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                // The event is raised on every assignment, even when the new value equals the old
                // one.
                NotifyPropertyChanged("Name");
            }
        }

        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
                NotifyPropertyChanged("Value");
            }
        }
    }

    public class VMListSimpleCheck : INotifyPropertyChanged
    {
        private string m_name;
        private string m_value;
        private bool m_is_checked;
        private string m_cfg_image_checked;
        private string m_cfg_image_no_checked;
        private double m_image_size;
        private ICommand m_check_command;

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            // BINDER → UPDATE
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        // COMMON ITEM
        public int Id { get; set; }

        // GENERIC DATA SUPPORT
        public object CustomTag { get; set; }

        /// <summary>
        /// With these defaults, ImageChecked returns the unchecked path, which stays empty until
        /// CfgImageNoChecked is set.
        /// </summary>
        public VMListSimpleCheck()
        {
            m_is_checked = false;
            m_cfg_image_checked = "";
            m_cfg_image_no_checked = "";
            m_image_size = 40;
            m_check_command = null;
        }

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

        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
                NotifyPropertyChanged("Value");
            }
        }

        public bool IsChecked
        {
            get
            {
                return m_is_checked;
            }
            set
            {
                m_is_checked = value;
                NotifyPropertyChanged("IsChecked");
                // ImageChecked has no field of its own and is computed from m_is_checked, so its
                // name is raised here as well; otherwise bindings to it would keep showing the old
                // image.
                NotifyPropertyChanged("ImageChecked");
            }
        }

        /// <summary>
        /// For example, with CfgImageChecked "on.png" and CfgImageNoChecked "off.png", setting
        /// IsChecked to true makes this return "on.png", and false returns "off.png".
        /// </summary>
        public string ImageChecked
        {
            get
            {
                if (m_is_checked == false)
                {
                    return m_cfg_image_no_checked;
                }
                else return m_cfg_image_checked;
            }
        }

        /// <summary>
        /// Setting this raises no change event, so a binding to ImageChecked picks up the new path
        /// only when IsChecked is next assigned.
        /// </summary>
        public string CfgImageChecked
        {
            get
            {
                return m_cfg_image_checked;
            }
            set
            {
                m_cfg_image_checked = value;
            }
        }

        public string CfgImageNoChecked
        {
            get
            {
                return m_cfg_image_no_checked;
            }
            set
            {
                m_cfg_image_no_checked = value;
            }
        }

        public double ImageSize
        {
            get
            {
                return m_image_size;
            }
            set
            {
                m_image_size = value;
                NotifyPropertyChanged("ImageSize");
            }
        }

        /// <summary>
        /// The command is stored as given, is null by default, and replacing it raises no change
        /// event.
        /// </summary>
        public ICommand CheckCommand
        {
            get
            {
                return m_check_command;
            }
            set
            {
                m_check_command = value;
            }
        }

        private void OnFuncTapped(object s)
        {
        }
    }
}
