namespace UserSoftware
{
    partial class frm_connect_to_pwr
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.picture_back = new System.Windows.Forms.PictureBox();
            this.pn_main = new System.Windows.Forms.Panel();
            this.radio_ant = new Ixrora.SupportLib.WindowsForms.RadioButtonColor();
            this.radio_bth = new Ixrora.SupportLib.WindowsForms.RadioButtonColor();
            this.lbl_connection_type = new System.Windows.Forms.Label();
            this.btn_pwr_disconnect = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.lbl_current_connection_status = new System.Windows.Forms.Label();
            this.txt_pwr_serial_number = new System.Windows.Forms.TextBox();
            this.lbl_current_status = new System.Windows.Forms.TextBox();
            this.lbl_enter_serial_number = new System.Windows.Forms.Label();
            this.btn_pwr_connect = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.refresh_timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picture_back)).BeginInit();
            this.pn_main.SuspendLayout();
            this.SuspendLayout();
            // 
            // picture_back
            // 
            this.picture_back.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picture_back.Image = global::UserSoftware.Properties.Resources._3D_perspectiva;
            this.picture_back.Location = new System.Drawing.Point(0, 32);
            this.picture_back.Margin = new System.Windows.Forms.Padding(0);
            this.picture_back.Name = "picture_back";
            this.picture_back.Size = new System.Drawing.Size(1019, 609);
            this.picture_back.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picture_back.TabIndex = 32;
            this.picture_back.TabStop = false;
            // 
            // pn_main
            // 
            this.pn_main.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pn_main.BackColor = System.Drawing.Color.White;
            this.pn_main.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pn_main.Controls.Add(this.radio_ant);
            this.pn_main.Controls.Add(this.radio_bth);
            this.pn_main.Controls.Add(this.lbl_connection_type);
            this.pn_main.Controls.Add(this.btn_pwr_disconnect);
            this.pn_main.Controls.Add(this.lbl_current_connection_status);
            this.pn_main.Controls.Add(this.txt_pwr_serial_number);
            this.pn_main.Controls.Add(this.lbl_current_status);
            this.pn_main.Controls.Add(this.lbl_enter_serial_number);
            this.pn_main.Controls.Add(this.btn_pwr_connect);
            this.pn_main.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.pn_main.Location = new System.Drawing.Point(208, 172);
            this.pn_main.Name = "pn_main";
            this.pn_main.Size = new System.Drawing.Size(603, 296);
            this.pn_main.TabIndex = 33;
            // 
            // radio_ant
            // 
            this.radio_ant.AutoSize = true;
            this.radio_ant.BoxSize = 13;
            this.radio_ant.InnerColor = System.Drawing.SystemColors.ControlText;
            this.radio_ant.Location = new System.Drawing.Point(300, 24);
            this.radio_ant.Name = "radio_ant";
            this.radio_ant.Size = new System.Drawing.Size(51, 17);
            this.radio_ant.TabIndex = 0;
            this.radio_ant.TabStop = true;
            this.radio_ant.Text = "Ant+";
            this.radio_ant.UseVisualStyleBackColor = true;
            // 
            // radio_bth
            // 
            this.radio_bth.AutoSize = true;
            this.radio_bth.BoxSize = 13;
            this.radio_bth.InnerColor = System.Drawing.SystemColors.ControlText;
            this.radio_bth.Location = new System.Drawing.Point(365, 24);
            this.radio_bth.Name = "radio_bth";
            this.radio_bth.Size = new System.Drawing.Size(79, 17);
            this.radio_bth.TabIndex = 1;
            this.radio_bth.TabStop = true;
            this.radio_bth.Text = "Bluetooth";
            this.radio_bth.UseVisualStyleBackColor = true;
            // 
            // lbl_connection_type
            // 
            this.lbl_connection_type.AutoSize = true;
            this.lbl_connection_type.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_connection_type.ForeColor = System.Drawing.Color.Black;
            this.lbl_connection_type.Location = new System.Drawing.Point(82, 24);
            this.lbl_connection_type.Name = "lbl_connection_type";
            this.lbl_connection_type.Size = new System.Drawing.Size(128, 13);
            this.lbl_connection_type.TabIndex = 62;
            this.lbl_connection_type.Text = "CONNECTION TYPE:";
            // 
            // btn_pwr_disconnect
            // 
            this.btn_pwr_disconnect.BackColor = System.Drawing.Color.Transparent;
            this.btn_pwr_disconnect.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_pwr_disconnect.BackColor_None = System.Drawing.Color.White;
            this.btn_pwr_disconnect.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_pwr_disconnect.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Flat3Sides;
            this.btn_pwr_disconnect.CornerRadius = 0;
            this.btn_pwr_disconnect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_pwr_disconnect.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_pwr_disconnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_pwr_disconnect.ForeColor = System.Drawing.Color.Black;
            this.btn_pwr_disconnect.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_pwr_disconnect.ForeColor_None = System.Drawing.Color.Black;
            this.btn_pwr_disconnect.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_pwr_disconnect.Image_Hover = null;
            this.btn_pwr_disconnect.Image_None = null;
            this.btn_pwr_disconnect.Image_Pressed = null;
            this.btn_pwr_disconnect.Location = new System.Drawing.Point(436, 225);
            this.btn_pwr_disconnect.Name = "btn_pwr_disconnect";
            this.btn_pwr_disconnect.Size = new System.Drawing.Size(83, 41);
            this.btn_pwr_disconnect.TabIndex = 43;
            this.btn_pwr_disconnect.Text_ = "Disconnect";
            this.btn_pwr_disconnect.Click += new System.EventHandler(this.btn_pwr_disconnect_Click);
            // 
            // lbl_current_connection_status
            // 
            this.lbl_current_connection_status.AutoSize = true;
            this.lbl_current_connection_status.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_current_connection_status.ForeColor = System.Drawing.Color.Black;
            this.lbl_current_connection_status.Location = new System.Drawing.Point(82, 127);
            this.lbl_current_connection_status.Name = "lbl_current_connection_status";
            this.lbl_current_connection_status.Size = new System.Drawing.Size(209, 13);
            this.lbl_current_connection_status.TabIndex = 42;
            this.lbl_current_connection_status.Text = "CURRENT CONNECTION STATUS:";
            // 
            // txt_pwr_serial_number
            // 
            this.txt_pwr_serial_number.BackColor = System.Drawing.Color.White;
            this.txt_pwr_serial_number.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_pwr_serial_number.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_pwr_serial_number.ForeColor = System.Drawing.Color.Black;
            this.txt_pwr_serial_number.Location = new System.Drawing.Point(300, 69);
            this.txt_pwr_serial_number.Name = "txt_pwr_serial_number";
            this.txt_pwr_serial_number.Size = new System.Drawing.Size(104, 20);
            this.txt_pwr_serial_number.TabIndex = 38;
            // 
            // lbl_current_status
            // 
            this.lbl_current_status.BackColor = System.Drawing.Color.White;
            this.lbl_current_status.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_current_status.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_current_status.ForeColor = System.Drawing.Color.Black;
            this.lbl_current_status.Location = new System.Drawing.Point(300, 125);
            this.lbl_current_status.Multiline = true;
            this.lbl_current_status.Name = "lbl_current_status";
            this.lbl_current_status.ReadOnly = true;
            this.lbl_current_status.Size = new System.Drawing.Size(219, 79);
            this.lbl_current_status.TabIndex = 39;
            // 
            // lbl_enter_serial_number
            // 
            this.lbl_enter_serial_number.AutoSize = true;
            this.lbl_enter_serial_number.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_enter_serial_number.ForeColor = System.Drawing.Color.Black;
            this.lbl_enter_serial_number.Location = new System.Drawing.Point(82, 69);
            this.lbl_enter_serial_number.Name = "lbl_enter_serial_number";
            this.lbl_enter_serial_number.Size = new System.Drawing.Size(205, 39);
            this.lbl_enter_serial_number.TabIndex = 41;
            this.lbl_enter_serial_number.Text = "ENTER INpower SERIAL NUMBER\r\nto connect:\r\n(Empty for any)";
            // 
            // btn_pwr_connect
            // 
            this.btn_pwr_connect.BackColor = System.Drawing.Color.Transparent;
            this.btn_pwr_connect.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_pwr_connect.BackColor_None = System.Drawing.Color.White;
            this.btn_pwr_connect.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_pwr_connect.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Flat3Sides;
            this.btn_pwr_connect.CornerRadius = 0;
            this.btn_pwr_connect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_pwr_connect.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_pwr_connect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_pwr_connect.ForeColor = System.Drawing.Color.Black;
            this.btn_pwr_connect.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_pwr_connect.ForeColor_None = System.Drawing.Color.Black;
            this.btn_pwr_connect.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_pwr_connect.Image_Hover = null;
            this.btn_pwr_connect.Image_None = null;
            this.btn_pwr_connect.Image_Pressed = null;
            this.btn_pwr_connect.Location = new System.Drawing.Point(300, 225);
            this.btn_pwr_connect.Name = "btn_pwr_connect";
            this.btn_pwr_connect.Size = new System.Drawing.Size(83, 41);
            this.btn_pwr_connect.TabIndex = 40;
            this.btn_pwr_connect.Text_ = "Connect";
            this.btn_pwr_connect.Click += new System.EventHandler(this.btn_pwr_connect_Click);
            // 
            // refresh_timer
            // 
            this.refresh_timer.Interval = 250;
            this.refresh_timer.Tick += new System.EventHandler(this.refresh_timer_Tick);
            // 
            // frm_connect_to_pwr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pn_main);
            this.Controls.Add(this.picture_back);
            this.Name = "frm_connect_to_pwr";
            this.Size = new System.Drawing.Size(1019, 641);
            this.Load += new System.EventHandler(this.frm_connect_to_pwr_Load);
            this.Controls.SetChildIndex(this.picture_back, 0);
            this.Controls.SetChildIndex(this.pn_main, 0);
            ((System.ComponentModel.ISupportInitialize)(this.picture_back)).EndInit();
            this.pn_main.ResumeLayout(false);
            this.pn_main.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox picture_back;
        private System.Windows.Forms.Panel pn_main;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_pwr_disconnect;
        private System.Windows.Forms.Label lbl_current_connection_status;
        private System.Windows.Forms.TextBox txt_pwr_serial_number;
        private System.Windows.Forms.TextBox lbl_current_status;
        private System.Windows.Forms.Label lbl_enter_serial_number;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_pwr_connect;
        private System.Windows.Forms.Timer refresh_timer;
        private Ixrora.SupportLib.WindowsForms.RadioButtonColor radio_ant;
        private Ixrora.SupportLib.WindowsForms.RadioButtonColor radio_bth;
        private System.Windows.Forms.Label lbl_connection_type;


    }
}
