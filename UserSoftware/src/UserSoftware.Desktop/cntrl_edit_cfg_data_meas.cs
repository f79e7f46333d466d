/*
 * A fixed-layout row control: the constructor places its four children at pixel positions within a
 * 409x34 strip, and the properties read and write them directly. SetMeasNames refills the
 * measurement list. While it runs, m_filling blocks EventMeasChange, so only changes made by the
 * user reach the handler, identified by ControlIndex.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Ixrora.SupportLib.WindowsForms;

namespace UserSoftware
{
    /// <summary>
    /// One slot of the advanced-training set-up: a check box to use it, its description, the
    /// measurement chosen from a list and that measurement's unit.
    /// </summary>
    public class cntrl_edit_cfg_data_meas : UserControl
    {
        /// <summary>
        /// Receives the ControlIndex of the row that changed, so one handler can serve several
        /// rows.
        /// </summary>
        public delegate void dMeasChange(int control_inx);

        /// <summary>
        /// Raised when the user picks another measurement; filling the list does not raise it.
        /// </summary>
        public event dMeasChange EventMeasChange;

        private CheckBoxColor chk_selected;
        private Label lbl_desc;
        private ComboBoxColor cmb_meas;
        private Label lbl_unit;
        /// <summary>
        /// True only while SetMeasNames is refilling the list.
        /// </summary>
        private bool m_filling = false;

        public cntrl_edit_cfg_data_meas()
        {
            chk_selected = new CheckBoxColor();
            chk_selected.SetBounds(0, 8, 18, 18);
            lbl_desc = new Label();
            lbl_desc.SetBounds(22, 0, 150, 34);
            lbl_desc.TextAlign = ContentAlignment.MiddleLeft;
            cmb_meas = new ComboBoxColor();
            cmb_meas.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_meas.SetBounds(176, 6, 170, 22);
            cmb_meas.SelectedIndexChanged += cmb_meas_SelectedIndexChanged;
            lbl_unit = new Label();
            lbl_unit.SetBounds(350, 0, 59, 34);
            lbl_unit.TextAlign = ContentAlignment.MiddleLeft;
            this.Controls.Add(chk_selected);
            this.Controls.Add(lbl_desc);
            this.Controls.Add(cmb_meas);
            this.Controls.Add(lbl_unit);
            this.Size = new Size(409, 34);
        }

        /// <summary>
        /// Set by the owner. The row does not use it itself; it only passes it back through
        /// EventMeasChange.
        /// </summary>
        public int ControlIndex { get; set; }

        public Color SetForeColor
        {
            set { lbl_desc.ForeColor = value; lbl_unit.ForeColor = value; chk_selected.ForeColor = value; }
        }

        /// <summary>
        /// Text of the selected item; empty when nothing is selected, since the list is
        /// DropDownList.
        /// </summary>
        public string GetMeasName
        {
            get { return cmb_meas.Text; }
        }

        public string MeasUnit
        {
            get { return lbl_unit.Text; }
            set { lbl_unit.Text = value; }
        }

        public string MeasDesc
        {
            get { return lbl_desc.Text; }
            set { lbl_desc.Text = value; }
        }

        public bool MeasSelected
        {
            get { return chk_selected.Checked; }
            set { chk_selected.Checked = value; }
        }

        public bool MeasSelectedVisible
        {
            get { return chk_selected.Visible; }
            set { chk_selected.Visible = value; }
        }

        public void SetMeasNames(List<string> names, string selected)
        {
            m_filling = true;
            try
            {
                cmb_meas.Items.Clear();
                cmb_meas.Items.AddRange(names.ToArray());
                // If selected is not in names, IndexOf gives -1 and the list is left with no
                // selection.
                cmb_meas.SelectedIndex = names.IndexOf(selected);
            }
            finally
            {
                // Cleared in finally, so a failed refill does not leave later user choices silent.
                m_filling = false;
            }
        }

        private void cmb_meas_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Clearing and reselecting during SetMeasNames also raise SelectedIndexChanged; the
            // flag filters those out.
            if (!m_filling && EventMeasChange != null) EventMeasChange(ControlIndex);
        }
    }
}
