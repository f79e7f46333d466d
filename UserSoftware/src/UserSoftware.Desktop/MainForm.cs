using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.SupportLib.WindowsForms;
using Support;
using UserSoftware.Properties;

namespace UserSoftware
{
    /// <summary>
    /// The desktop's only window. The panel shown fills it above a status strip that holds the
    /// connection LED with its text and the working mode. Panels are created on first use and
    /// kept; device messages go to the panel shown.
    /// </summary>
    public class MainForm : Form, IPanelAntMsg
    {
        #region Singleton
        public static void Initialize()
        {
            // Calling this again creates another window and points Instance at it.
            singleton = new MainForm();
        }

        public static bool IsInitialized()
        {
            return singleton != null;
        }

        public static MainForm Instance
        {
            get
            {
                // Instance throws until Initialize has run.
                if (singleton == null) throw new Exception(MsgLocale.error_class_not_initialized + " MainForm");
                return singleton;
            }
        }

        private static MainForm singleton = null;
        #endregion

        private Panel pn_panels;
        private StatusStrip status_strip;
        private ToolStripStatusLabel status_lbl_connection;
        private ToolStripStatusLabel status_lbl_mode;
        private Dictionary<Type, UserControl> m_panels = new Dictionary<Type, UserControl>();
        private UserControl m_panel_shown;

        /// <summary>
        /// Builds only the frame: panels need the configuration and managers that Program loads
        /// after this window exists.
        /// </summary>
        private MainForm()
        {
            pn_panels = new Panel();
            pn_panels.Dock = DockStyle.Fill;
            status_lbl_connection = new ToolStripStatusLabel();
            status_lbl_connection.TextImageRelation = TextImageRelation.ImageBeforeText;
            status_lbl_mode = new ToolStripStatusLabel();
            status_lbl_mode.Spring = true;
            status_lbl_mode.TextAlign = ContentAlignment.MiddleRight;
            status_strip = new StatusStrip();
            status_strip.SizingGrip = false;
            status_strip.Items.Add(status_lbl_connection);
            status_strip.Items.Add(status_lbl_mode);

            this.SuspendLayout();
            // Added before the strip, so the strip docks first and the filling panel takes only
            // the space left above it. Reversing the order lets the panel run under the strip.
            this.Controls.Add(pn_panels);
            this.Controls.Add(status_strip);
            // The strip's height is added so that the panel area itself is 1019 × 641.
            this.ClientSize = new Size(1019, 641 + status_strip.Height);
            // Size is the outer size after ClientSize is set, so the panel area can never shrink
            // below 1019 × 641.
            this.MinimumSize = this.Size;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Icon = Resources.rotor;
            this.Text = CGlobal.GetVersionInfo().ProductName;
            this.ResumeLayout(false);

            CTheme.FixColors(this);
            // Set after FixColors so that FixColors cannot replace it.
            this.BackColor = AppTheme.GroundColor;

            this.Load += MainForm_Load;
            this.FormClosing += MainForm_FormClosing;
        }

        #region Panels
        public void HomeFrm()
        {
            ShowPanel<frm_main>();
        }

        public void ShowConnectPwrFrm()
        {
            ShowPanel<frm_connect_to_pwr>();
        }

        public void ShowDocumentationFrm()
        {
            ShowPanel<frm_documentation>();
        }

        /// <summary>
        /// The screen follows the model saved for the meter: both-sided models get the left and
        /// right bars, INspider the balance only, any other model the INpower screen.
        /// </summary>
        public void ShowBasicTrainingFrm()
        {
            // The saved model is read on each call, so a model saved later picks another panel
            // type. Panels already made for other models stay in m_panels. POWER_MODEL_Unknown
            // falls to the default.
            switch (CfgDataMgr.Instance.CfgPwrData.power_model)
            {
                case POWER_MODEL.POWER_MODEL_2INpower:
                case POWER_MODEL.POWER_MODEL_INpowerDM:
                    ShowPanel<frm_basic_training_2INpower>();
                    break;
                case POWER_MODEL.POWER_MODEL_INspider:
                    ShowPanel<frm_basic_training_INspider>();
                    break;
                default:
                    ShowPanel<frm_basic_training>();
                    break;
            }
        }

        public void ShowAdvancedTrainingFrm()
        {
            ShowPanel<frm_advanced_training>();
        }

        public void ShowServiceModeFrm()
        {
            ShowPanel<frm_service_mode>();
        }

        public void ShowAboutFrm()
        {
            using (frm_about frm = new frm_about())
            {
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// The panel shown first agrees to hide; the new one is made visible (its Load runs the
        /// first time) before it is told to show.
        /// </summary>
        private void ShowPanel<T>() where T : UserControl, IPanelMain, new()
        {
            UserControl panel;
            // One panel per type, made hidden and then kept, so a panel's state survives being
            // switched away from.
            if (!m_panels.TryGetValue(typeof(T), out panel))
            {
                panel = new T();
                panel.Dock = DockStyle.Fill;
                panel.Visible = false;
                pn_panels.Controls.Add(panel);
                m_panels.Add(typeof(T), panel);
            }
            // Asking for the panel already shown calls neither Hide nor Show.
            if (panel == m_panel_shown) return;

            if (m_panel_shown != null)
            {
                // A refusal cancels the switch. A panel just created stays hidden in m_panels.
                if (!((IPanelMain)m_panel_shown).IPanelMain_QueryHide()) return;
                ((IPanelMain)m_panel_shown).IPanelMain_Hide();
                m_panel_shown.Visible = false;
            }
            m_panel_shown = panel;
            panel.Visible = true;
            // All panels share pn_panels, so the new one must lie on top.
            panel.BringToFront();
            ((IPanelMain)panel).IPanelMain_Show();
        }
        #endregion

        #region Status strip
        /// <summary>
        /// An empty text keeps the text shown and changes only the LED (the blink).
        /// </summary>
        public void Ant_SetConnectionStatus(string tooltip, Image led)
        {
            if (InvokeRequired)
            {
                // BeginInvoke does not wait, so on other threads the strip changes after this call
                // returns.
                BeginInvoke(new Action(() => Ant_SetConnectionStatus(tooltip, led)));
                return;
            }
            // Only the empty string keeps the text; null is assigned like any other text.
            if (tooltip != "")
            {
                status_lbl_connection.Text = tooltip;
                status_lbl_connection.ToolTipText = tooltip;
            }
            status_lbl_connection.Image = led;
        }

        public void Ant_SetConnectionMode(string mode)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => Ant_SetConnectionMode(mode)));
                return;
            }
            status_lbl_mode.Text = mode;
        }
        #endregion

        #region IPanelAntMsg
        public void IPanelAntMsg_AntMsgHandler(ANT_MSG msg)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => IPanelAntMsg_AntMsgHandler(msg)));
                return;
            }
            // Only the panel shown gets device messages; hidden panels miss them, and panels
            // without IPanelAntMsg ignore them.
            IPanelAntMsg panel = m_panel_shown as IPanelAntMsg;
            if (panel != null) panel.IPanelAntMsg_AntMsgHandler(msg);
        }

        public void IPanelAntMsg_UpdateData()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(IPanelAntMsg_UpdateData));
                return;
            }
            IPanelAntMsg panel = m_panel_shown as IPanelAntMsg;
            if (panel != null) panel.IPanelAntMsg_UpdateData();
        }

        public void IPanelAntMsg_AntConnected()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(IPanelAntMsg_AntConnected));
                return;
            }
            IPanelAntMsg panel = m_panel_shown as IPanelAntMsg;
            if (panel != null) panel.IPanelAntMsg_AntConnected();
        }

        public void IPanelAntMsg_AntDisconnected(bool signal_lost)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => IPanelAntMsg_AntDisconnected(signal_lost)));
                return;
            }
            IPanelAntMsg panel = m_panel_shown as IPanelAntMsg;
            if (panel != null) panel.IPanelAntMsg_AntDisconnected(signal_lost);
        }
        #endregion

        #region Events
        private void MainForm_Load(object sender, EventArgs e)
        {
            // The first panel is made only once the window loads, after Program has set up what
            // panels need.
            HomeFrm();
        }

        /// <summary>
        /// A user's close is confirmed first; then the meter is disconnected, which puts it back
        /// in standard mode.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user asks. Application exit or a Windows shutdown closes without
            // a question.
            if (e.CloseReason == CloseReason.UserClosing &&
                !UserWindows.ShowQuestion_YesNo(MsgLocale.MainForm_MainForm_FormClosing_msg, this))
            {
                e.Cancel = true;
                return;
            }
            try
            {
                // A failed disconnect is ignored so that the window still closes.
                CConnectionStatusMgr.Instance.Ant_Disconnect();
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
