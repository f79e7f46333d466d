/*
 * Shows a device name and a round button whose background colour encodes connection and status:
 * black when disconnected, green for OK, red for failed. DeviceBeat makes a connected device's
 * button blink between two greens. The DeviceConnected setter writes the flag first and then
 * drives DeviceStatus, whose setter reads that flag to pick the colour. Size handlers keep the
 * button circular and the name label's font fitted.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UserSoftware
{
    public partial class cntrl_panel_device_status : ContentView
    {
        public enum DEVICE_STATUS
        {
            DISCONNECTED = 0,
            OK = 1,
            FAILED = 2,
        }

        bool m_device_connected;
        DEVICE_STATUS m_device_status;

        public cntrl_panel_device_status()
        {
            InitializeComponent();

            btn_round.SizeChanged += BtnRound_SizeChanged;

            DeviceConnected = false;
        }

        public string DeviceName
        {
            get
            {
                return this.lbl_device_name.Text;
            }
            set
            {
                this.lbl_device_name.Text = value;
            }
        }

        public bool DeviceConnected
        {
            get
            {
                return m_device_connected;
            }
            set
            {
                m_device_connected = value;
                // The flag must be stored before this line, because the DeviceStatus setter reads
                // m_device_connected to choose the colour.
                DeviceStatus = (value) ? DEVICE_STATUS.OK : DEVICE_STATUS.DISCONNECTED;
            }
        }

        public void DeviceBeat()
        {
            // Each beat toggles the colour: a Lime button becomes Green and any other colour
            // becomes Lime, so an OK (Green) button turns Lime on the first beat. Disconnected
            // devices are left black.
            if (m_device_connected)
            {
                Color buttonColor = Color.Default;

                if (btn_round.BackgroundColor == Color.Lime)
                {
                    buttonColor = Color.Green;
                }
                else
                {
                    buttonColor = Color.Lime;
                }

                btn_round.BackgroundColor = buttonColor;
            }
        }

        public DEVICE_STATUS DeviceStatus
        {
            get
            {
                return m_device_status;
            }
            set
            {
                Color backColor = Color.Default;

                // When not connected the colour is black whatever value is passed, but the value
                // is still stored in m_device_status below.
                if (m_device_connected)
                {
                    switch (value)
                    {
                        case DEVICE_STATUS.DISCONNECTED:
                            backColor = Color.Black;
                            break;

                        case DEVICE_STATUS.OK:
                            backColor = Color.Green;
                            break;

                        case DEVICE_STATUS.FAILED:
                            backColor = Color.Red;
                            break;
                    }
                }
                else
                {
                    backColor = Color.Black;
                }

                this.btn_round.BackgroundColor = backColor;

                m_device_status = value;
            }
        }

        void Lbl_SizeChanged(object sender, EventArgs e)
        {
            Label label = sender as Label;

            string str = "";

            if (label == lbl_device_name)
            {
                // Only the device name label is sized against the sample text "000"; any other
                // label is sized with an empty string.
                str = "000";
            }

            label.FontSize = cntrl_support.CalculateLabelFontSize(label, str);
        }

        void BtnRound_SizeChanged(object sender, EventArgs e)
        {
            double min_size = Math.Min(btn_round.Width, btn_round.Height);

            // Half the smaller side gives a circle or pill shape: for example, a 40 by 30 button
            // gets a radius of 15.
            double cornerRadius = min_size / 2.0;

            btn_round.CornerRadius = (int)cornerRadius;
        }
    }
}
