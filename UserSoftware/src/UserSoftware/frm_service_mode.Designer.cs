namespace UserSoftware
{
    partial class frm_service_mode
    {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.refresh_timer = new System.Windows.Forms.Timer(this.components);
            this.pn_back = new System.Windows.Forms.Panel();
            this.pn_main = new System.Windows.Forms.Panel();
            this.gb_balance_program = new Ixrora.SupportLib.WindowsForms.GroupBoxRounded();
            this.lbl_balance_program_new_value = new System.Windows.Forms.Label();
            this.lbl_balance_program_current_value = new System.Windows.Forms.Label();
            this.txt_balance_left_new = new System.Windows.Forms.TextBox();
            this.txt_balance_right_curr = new System.Windows.Forms.TextBox();
            this.txt_balance_left_curr = new System.Windows.Forms.TextBox();
            this.lbl_balance_program_balance_right = new System.Windows.Forms.Label();
            this.btn_balance_program = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.lbl_balance_program_balance_left = new System.Windows.Forms.Label();
            this.gb_calibration = new Ixrora.SupportLib.WindowsForms.GroupBoxRounded();
            this.txt_last_calibration_value = new System.Windows.Forms.TextBox();
            this.txt_calibration_value = new System.Windows.Forms.TextBox();
            this.lbl_calibration_last_calibration_value = new System.Windows.Forms.Label();
            this.btn_calibration_calibrate = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.lbl_calibration_calibration_value = new System.Windows.Forms.Label();
            this.gb_firmware_upgrade = new Ixrora.SupportLib.WindowsForms.GroupBoxRounded();
            this.gb_upgrade_proccess = new Ixrora.SupportLib.WindowsForms.GroupBoxRounded();
            this.chk_ignore_revision_check = new Ixrora.SupportLib.WindowsForms.CheckBoxColor();
            this.txt_upgrade_status = new System.Windows.Forms.TextBox();
            this.btn_load_file = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.progbar_upgrade = new System.Windows.Forms.ProgressBar();
            this.lbl_upgrade_proccess_status = new System.Windows.Forms.Label();
            this.gb_fwfile = new Ixrora.SupportLib.WindowsForms.GroupBoxRounded();
            this.txt_file_firmware_version = new System.Windows.Forms.TextBox();
            this.txt_file_name = new System.Windows.Forms.TextBox();
            this.lbl_fwfile_firmware_revison = new System.Windows.Forms.Label();
            this.lbl_fwfile_name = new System.Windows.Forms.Label();
            this.btn_select_file = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.gb_id_data = new Ixrora.SupportLib.WindowsForms.GroupBoxRounded();
            this.gb_batteryid = new Ixrora.SupportLib.WindowsForms.GroupBoxRounded();
            this.picturebox_battery_estimated = new System.Windows.Forms.PictureBox();
            this.lbl_battery_estimated = new System.Windows.Forms.Label();
            this.lbl_batteryid_battery_status = new System.Windows.Forms.Label();
            this.msg52_txt_descfield = new System.Windows.Forms.TextBox();
            this.lbl_batteryid_estimated_battery = new System.Windows.Forms.Label();
            this.gb_productid = new Ixrora.SupportLib.WindowsForms.GroupBoxRounded();
            this.txt_filter_level = new System.Windows.Forms.TextBox();
            this.lbl_productid_serial_number = new System.Windows.Forms.Label();
            this.msg51_txt_serialnum = new System.Windows.Forms.TextBox();
            this.msg51_txt_swrev = new System.Windows.Forms.TextBox();
            this.lbl_productid_firmware_revision = new System.Windows.Forms.Label();
            this.gb_manid = new Ixrora.SupportLib.WindowsForms.GroupBoxRounded();
            this.lbl_manid_model_number = new System.Windows.Forms.Label();
            this.msg50_txt_manid = new System.Windows.Forms.TextBox();
            this.msg50_txt_modelnum = new System.Windows.Forms.TextBox();
            this.msg50_txt_hwrev = new System.Windows.Forms.TextBox();
            this.lbl_manid_manufacturer = new System.Windows.Forms.Label();
            this.lbl_manid_hw_revision = new System.Windows.Forms.Label();
            this.pn_back.SuspendLayout();
            this.pn_main.SuspendLayout();
            this.gb_balance_program.SuspendLayout();
            this.gb_calibration.SuspendLayout();
            this.gb_firmware_upgrade.SuspendLayout();
            this.gb_upgrade_proccess.SuspendLayout();
            this.gb_fwfile.SuspendLayout();
            this.gb_id_data.SuspendLayout();
            this.gb_batteryid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picturebox_battery_estimated)).BeginInit();
            this.gb_productid.SuspendLayout();
            this.gb_manid.SuspendLayout();
            this.SuspendLayout();
            // 
            // refresh_timer
            // 
            this.refresh_timer.Interval = 250;
            this.refresh_timer.Tick += new System.EventHandler(this.refresh_timer_Tick);
            // 
            // pn_back
            // 
            this.pn_back.Controls.Add(this.pn_main);
            this.pn_back.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pn_back.Location = new System.Drawing.Point(0, 32);
            this.pn_back.Name = "pn_back";
            this.pn_back.Size = new System.Drawing.Size(1019, 609);
            this.pn_back.TabIndex = 59;
            // 
            // pn_main
            // 
            this.pn_main.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pn_main.BackColor = System.Drawing.Color.Gray;
            this.pn_main.Controls.Add(this.gb_balance_program);
            this.pn_main.Controls.Add(this.gb_calibration);
            this.pn_main.Controls.Add(this.gb_firmware_upgrade);
            this.pn_main.Controls.Add(this.gb_id_data);
            this.pn_main.Location = new System.Drawing.Point(20, 27);
            this.pn_main.Name = "pn_main";
            this.pn_main.Size = new System.Drawing.Size(978, 554);
            this.pn_main.TabIndex = 10;
            // 
            // gb_balance_program
            // 
            this.gb_balance_program.BackgroundColor = System.Drawing.Color.White;
            this.gb_balance_program.BackgroundColorGradient = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(235)))), ((int)(((byte)(246)))));
            this.gb_balance_program.BackgroundGradientMode = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_balance_program.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(178)))), ((int)(((byte)(227)))));
            this.gb_balance_program.BorderWidth = 1F;
            this.gb_balance_program.Caption = "BALANCE PROGRAM";
            this.gb_balance_program.CaptionAlignment = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_balance_program.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(240)))));
            this.gb_balance_program.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_balance_program.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.gb_balance_program.CaptionHeight = 25;
            this.gb_balance_program.CaptionPadding = new System.Windows.Forms.Padding(20);
            this.gb_balance_program.CaptionVisible = true;
            this.gb_balance_program.Controls.Add(this.lbl_balance_program_new_value);
            this.gb_balance_program.Controls.Add(this.lbl_balance_program_current_value);
            this.gb_balance_program.Controls.Add(this.txt_balance_left_new);
            this.gb_balance_program.Controls.Add(this.txt_balance_right_curr);
            this.gb_balance_program.Controls.Add(this.txt_balance_left_curr);
            this.gb_balance_program.Controls.Add(this.lbl_balance_program_balance_right);
            this.gb_balance_program.Controls.Add(this.btn_balance_program);
            this.gb_balance_program.Controls.Add(this.lbl_balance_program_balance_left);
            this.gb_balance_program.CornerRadius = 1;
            this.gb_balance_program.Corners = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCorners.All;
            this.gb_balance_program.DropShadowThickness = 3;
            this.gb_balance_program.DropShadowVisible = false;
            this.gb_balance_program.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.gb_balance_program.Location = new System.Drawing.Point(493, 361);
            this.gb_balance_program.MinimumSize = new System.Drawing.Size(10, 10);
            this.gb_balance_program.Name = "gb_balance_program";
            this.gb_balance_program.Size = new System.Drawing.Size(480, 155);
            this.gb_balance_program.TabIndex = 61;
            this.gb_balance_program.TabStop = false;
            // 
            // lbl_balance_program_new_value
            // 
            this.lbl_balance_program_new_value.AutoSize = true;
            this.lbl_balance_program_new_value.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbl_balance_program_new_value.Location = new System.Drawing.Point(276, 34);
            this.lbl_balance_program_new_value.Name = "lbl_balance_program_new_value";
            this.lbl_balance_program_new_value.Size = new System.Drawing.Size(76, 13);
            this.lbl_balance_program_new_value.TabIndex = 26;
            this.lbl_balance_program_new_value.Text = "New Value (%)";
            // 
            // lbl_balance_program_current_value
            // 
            this.lbl_balance_program_current_value.AutoSize = true;
            this.lbl_balance_program_current_value.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbl_balance_program_current_value.Location = new System.Drawing.Point(145, 34);
            this.lbl_balance_program_current_value.Name = "lbl_balance_program_current_value";
            this.lbl_balance_program_current_value.Size = new System.Drawing.Size(88, 13);
            this.lbl_balance_program_current_value.TabIndex = 25;
            this.lbl_balance_program_current_value.Text = "Current Value (%)";
            // 
            // txt_balance_left_new
            // 
            this.txt_balance_left_new.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_balance_left_new.Location = new System.Drawing.Point(257, 61);
            this.txt_balance_left_new.Name = "txt_balance_left_new";
            this.txt_balance_left_new.Size = new System.Drawing.Size(118, 20);
            this.txt_balance_left_new.TabIndex = 13;
            // 
            // txt_balance_right_curr
            // 
            this.txt_balance_right_curr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_balance_right_curr.Location = new System.Drawing.Point(133, 91);
            this.txt_balance_right_curr.Name = "txt_balance_right_curr";
            this.txt_balance_right_curr.ReadOnly = true;
            this.txt_balance_right_curr.Size = new System.Drawing.Size(118, 20);
            this.txt_balance_right_curr.TabIndex = 5;
            // 
            // txt_balance_left_curr
            // 
            this.txt_balance_left_curr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_balance_left_curr.Location = new System.Drawing.Point(133, 61);
            this.txt_balance_left_curr.Name = "txt_balance_left_curr";
            this.txt_balance_left_curr.ReadOnly = true;
            this.txt_balance_left_curr.Size = new System.Drawing.Size(118, 20);
            this.txt_balance_left_curr.TabIndex = 3;
            // 
            // lbl_balance_program_balance_right
            // 
            this.lbl_balance_program_balance_right.AutoSize = true;
            this.lbl_balance_program_balance_right.Location = new System.Drawing.Point(16, 93);
            this.lbl_balance_program_balance_right.Name = "lbl_balance_program_balance_right";
            this.lbl_balance_program_balance_right.Size = new System.Drawing.Size(91, 13);
            this.lbl_balance_program_balance_right.TabIndex = 4;
            this.lbl_balance_program_balance_right.Text = "Balance Right:";
            // 
            // btn_balance_program
            // 
            this.btn_balance_program.BackColor = System.Drawing.SystemColors.Control;
            this.btn_balance_program.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_balance_program.BackColor_None = System.Drawing.Color.White;
            this.btn_balance_program.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_balance_program.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Image;
            this.btn_balance_program.CornerRadius = 0;
            this.btn_balance_program.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_balance_program.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_balance_program.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_balance_program.ForeColor_None = System.Drawing.Color.Black;
            this.btn_balance_program.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_balance_program.Image_Hover = null;
            this.btn_balance_program.Image_None = null;
            this.btn_balance_program.Image_Pressed = null;
            this.btn_balance_program.Location = new System.Drawing.Point(387, 91);
            this.btn_balance_program.Name = "btn_balance_program";
            this.btn_balance_program.Size = new System.Drawing.Size(71, 41);
            this.btn_balance_program.TabIndex = 12;
            this.btn_balance_program.Text_ = "Program";
            this.btn_balance_program.Click += new System.EventHandler(this.btn_balance_program_Click);
            // 
            // lbl_balance_program_balance_left
            // 
            this.lbl_balance_program_balance_left.AutoSize = true;
            this.lbl_balance_program_balance_left.Location = new System.Drawing.Point(16, 63);
            this.lbl_balance_program_balance_left.Name = "lbl_balance_program_balance_left";
            this.lbl_balance_program_balance_left.Size = new System.Drawing.Size(83, 13);
            this.lbl_balance_program_balance_left.TabIndex = 2;
            this.lbl_balance_program_balance_left.Text = "Balance Left:";
            // 
            // gb_calibration
            // 
            this.gb_calibration.BackgroundColor = System.Drawing.Color.White;
            this.gb_calibration.BackgroundColorGradient = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(235)))), ((int)(((byte)(246)))));
            this.gb_calibration.BackgroundGradientMode = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_calibration.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(178)))), ((int)(((byte)(227)))));
            this.gb_calibration.BorderWidth = 1F;
            this.gb_calibration.Caption = "CALIBRATION";
            this.gb_calibration.CaptionAlignment = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_calibration.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(240)))));
            this.gb_calibration.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_calibration.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.gb_calibration.CaptionHeight = 25;
            this.gb_calibration.CaptionPadding = new System.Windows.Forms.Padding(20);
            this.gb_calibration.CaptionVisible = true;
            this.gb_calibration.Controls.Add(this.txt_last_calibration_value);
            this.gb_calibration.Controls.Add(this.txt_calibration_value);
            this.gb_calibration.Controls.Add(this.lbl_calibration_last_calibration_value);
            this.gb_calibration.Controls.Add(this.btn_calibration_calibrate);
            this.gb_calibration.Controls.Add(this.lbl_calibration_calibration_value);
            this.gb_calibration.CornerRadius = 1;
            this.gb_calibration.Corners = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCorners.All;
            this.gb_calibration.DropShadowThickness = 3;
            this.gb_calibration.DropShadowVisible = false;
            this.gb_calibration.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.gb_calibration.Location = new System.Drawing.Point(493, 199);
            this.gb_calibration.MinimumSize = new System.Drawing.Size(10, 10);
            this.gb_calibration.Name = "gb_calibration";
            this.gb_calibration.Size = new System.Drawing.Size(480, 155);
            this.gb_calibration.TabIndex = 60;
            this.gb_calibration.TabStop = false;
            // 
            // txt_last_calibration_value
            // 
            this.txt_last_calibration_value.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_last_calibration_value.Location = new System.Drawing.Point(354, 60);
            this.txt_last_calibration_value.Name = "txt_last_calibration_value";
            this.txt_last_calibration_value.ReadOnly = true;
            this.txt_last_calibration_value.Size = new System.Drawing.Size(54, 20);
            this.txt_last_calibration_value.TabIndex = 5;
            // 
            // txt_calibration_value
            // 
            this.txt_calibration_value.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_calibration_value.Location = new System.Drawing.Point(133, 60);
            this.txt_calibration_value.Name = "txt_calibration_value";
            this.txt_calibration_value.ReadOnly = true;
            this.txt_calibration_value.Size = new System.Drawing.Size(54, 20);
            this.txt_calibration_value.TabIndex = 3;
            // 
            // lbl_calibration_last_calibration_value
            // 
            this.lbl_calibration_last_calibration_value.AutoSize = true;
            this.lbl_calibration_last_calibration_value.Location = new System.Drawing.Point(213, 62);
            this.lbl_calibration_last_calibration_value.Name = "lbl_calibration_last_calibration_value";
            this.lbl_calibration_last_calibration_value.Size = new System.Drawing.Size(135, 13);
            this.lbl_calibration_last_calibration_value.TabIndex = 4;
            this.lbl_calibration_last_calibration_value.Text = "Last Calibration Value:";
            // 
            // btn_calibration_calibrate
            // 
            this.btn_calibration_calibrate.BackColor = System.Drawing.SystemColors.Control;
            this.btn_calibration_calibrate.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_calibration_calibrate.BackColor_None = System.Drawing.Color.White;
            this.btn_calibration_calibrate.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_calibration_calibrate.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Image;
            this.btn_calibration_calibrate.CornerRadius = 0;
            this.btn_calibration_calibrate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_calibration_calibrate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_calibration_calibrate.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_calibration_calibrate.ForeColor_None = System.Drawing.Color.Black;
            this.btn_calibration_calibrate.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_calibration_calibrate.Image_Hover = null;
            this.btn_calibration_calibrate.Image_None = null;
            this.btn_calibration_calibrate.Image_Pressed = null;
            this.btn_calibration_calibrate.Location = new System.Drawing.Point(387, 99);
            this.btn_calibration_calibrate.Name = "btn_calibration_calibrate";
            this.btn_calibration_calibrate.Size = new System.Drawing.Size(71, 41);
            this.btn_calibration_calibrate.TabIndex = 12;
            this.btn_calibration_calibrate.Text_ = "Calibrate";
            this.btn_calibration_calibrate.Click += new System.EventHandler(this.btn_calibration_calibrate_Click);
            // 
            // lbl_calibration_calibration_value
            // 
            this.lbl_calibration_calibration_value.AutoSize = true;
            this.lbl_calibration_calibration_value.Location = new System.Drawing.Point(16, 62);
            this.lbl_calibration_calibration_value.Name = "lbl_calibration_calibration_value";
            this.lbl_calibration_calibration_value.Size = new System.Drawing.Size(107, 13);
            this.lbl_calibration_calibration_value.TabIndex = 2;
            this.lbl_calibration_calibration_value.Text = "Calibration Value:";
            // 
            // gb_firmware_upgrade
            // 
            this.gb_firmware_upgrade.BackgroundColor = System.Drawing.Color.White;
            this.gb_firmware_upgrade.BackgroundColorGradient = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(235)))), ((int)(((byte)(246)))));
            this.gb_firmware_upgrade.BackgroundGradientMode = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_firmware_upgrade.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(178)))), ((int)(((byte)(227)))));
            this.gb_firmware_upgrade.BorderWidth = 1F;
            this.gb_firmware_upgrade.Caption = "FIRMWARE UPGRADE";
            this.gb_firmware_upgrade.CaptionAlignment = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_firmware_upgrade.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(240)))));
            this.gb_firmware_upgrade.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_firmware_upgrade.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.gb_firmware_upgrade.CaptionHeight = 25;
            this.gb_firmware_upgrade.CaptionPadding = new System.Windows.Forms.Padding(20);
            this.gb_firmware_upgrade.CaptionVisible = true;
            this.gb_firmware_upgrade.Controls.Add(this.gb_upgrade_proccess);
            this.gb_firmware_upgrade.Controls.Add(this.gb_fwfile);
            this.gb_firmware_upgrade.CornerRadius = 1;
            this.gb_firmware_upgrade.Corners = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCorners.All;
            this.gb_firmware_upgrade.DropShadowThickness = 3;
            this.gb_firmware_upgrade.DropShadowVisible = false;
            this.gb_firmware_upgrade.Location = new System.Drawing.Point(8, 199);
            this.gb_firmware_upgrade.MinimumSize = new System.Drawing.Size(10, 10);
            this.gb_firmware_upgrade.Name = "gb_firmware_upgrade";
            this.gb_firmware_upgrade.Size = new System.Drawing.Size(480, 317);
            this.gb_firmware_upgrade.TabIndex = 59;
            this.gb_firmware_upgrade.TabStop = false;
            // 
            // gb_upgrade_proccess
            // 
            this.gb_upgrade_proccess.BackgroundColor = System.Drawing.Color.White;
            this.gb_upgrade_proccess.BackgroundColorGradient = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(235)))), ((int)(((byte)(246)))));
            this.gb_upgrade_proccess.BackgroundGradientMode = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_upgrade_proccess.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(178)))), ((int)(((byte)(227)))));
            this.gb_upgrade_proccess.BorderWidth = 1F;
            this.gb_upgrade_proccess.Caption = "UPGRADE PROCESS";
            this.gb_upgrade_proccess.CaptionAlignment = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_upgrade_proccess.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(240)))));
            this.gb_upgrade_proccess.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_upgrade_proccess.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.gb_upgrade_proccess.CaptionHeight = 25;
            this.gb_upgrade_proccess.CaptionPadding = new System.Windows.Forms.Padding(10);
            this.gb_upgrade_proccess.CaptionVisible = true;
            this.gb_upgrade_proccess.Controls.Add(this.chk_ignore_revision_check);
            this.gb_upgrade_proccess.Controls.Add(this.txt_upgrade_status);
            this.gb_upgrade_proccess.Controls.Add(this.btn_load_file);
            this.gb_upgrade_proccess.Controls.Add(this.progbar_upgrade);
            this.gb_upgrade_proccess.Controls.Add(this.lbl_upgrade_proccess_status);
            this.gb_upgrade_proccess.CornerRadius = 1;
            this.gb_upgrade_proccess.Corners = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCorners.All;
            this.gb_upgrade_proccess.DropShadowThickness = 3;
            this.gb_upgrade_proccess.DropShadowVisible = false;
            this.gb_upgrade_proccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_upgrade_proccess.Location = new System.Drawing.Point(9, 145);
            this.gb_upgrade_proccess.MinimumSize = new System.Drawing.Size(10, 10);
            this.gb_upgrade_proccess.Name = "gb_upgrade_proccess";
            this.gb_upgrade_proccess.Size = new System.Drawing.Size(462, 160);
            this.gb_upgrade_proccess.TabIndex = 60;
            this.gb_upgrade_proccess.TabStop = false;
            // 
            // chk_ignore_revision_check
            // 
            this.chk_ignore_revision_check.AutoSize = true;
            this.chk_ignore_revision_check.BoxSize = 13;
            this.chk_ignore_revision_check.InnerColor = System.Drawing.SystemColors.ControlText;
            this.chk_ignore_revision_check.Location = new System.Drawing.Point(161, 113);
            this.chk_ignore_revision_check.Name = "chk_ignore_revision_check";
            this.chk_ignore_revision_check.Size = new System.Drawing.Size(155, 17);
            this.chk_ignore_revision_check.TabIndex = 57;
            this.chk_ignore_revision_check.Text = "Ignore Revision Check";
            this.chk_ignore_revision_check.UseVisualStyleBackColor = true;
            // 
            // txt_upgrade_status
            // 
            this.txt_upgrade_status.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_upgrade_status.Location = new System.Drawing.Point(129, 35);
            this.txt_upgrade_status.Name = "txt_upgrade_status";
            this.txt_upgrade_status.ReadOnly = true;
            this.txt_upgrade_status.Size = new System.Drawing.Size(325, 20);
            this.txt_upgrade_status.TabIndex = 3;
            // 
            // btn_load_file
            // 
            this.btn_load_file.BackColor = System.Drawing.SystemColors.Control;
            this.btn_load_file.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_load_file.BackColor_None = System.Drawing.Color.White;
            this.btn_load_file.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_load_file.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Image;
            this.btn_load_file.CornerRadius = 0;
            this.btn_load_file.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_load_file.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_load_file.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_load_file.ForeColor_None = System.Drawing.Color.Black;
            this.btn_load_file.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_load_file.Image_Hover = null;
            this.btn_load_file.Image_None = null;
            this.btn_load_file.Image_Pressed = null;
            this.btn_load_file.Location = new System.Drawing.Point(383, 99);
            this.btn_load_file.Name = "btn_load_file";
            this.btn_load_file.Size = new System.Drawing.Size(71, 41);
            this.btn_load_file.TabIndex = 12;
            this.btn_load_file.Text_ = "Load File";
            this.btn_load_file.Click += new System.EventHandler(this.btn_load_file_Click);
            // 
            // progbar_upgrade
            // 
            this.progbar_upgrade.Location = new System.Drawing.Point(129, 70);
            this.progbar_upgrade.Name = "progbar_upgrade";
            this.progbar_upgrade.Size = new System.Drawing.Size(325, 23);
            this.progbar_upgrade.TabIndex = 4;
            // 
            // lbl_upgrade_proccess_status
            // 
            this.lbl_upgrade_proccess_status.AutoSize = true;
            this.lbl_upgrade_proccess_status.Location = new System.Drawing.Point(12, 40);
            this.lbl_upgrade_proccess_status.Name = "lbl_upgrade_proccess_status";
            this.lbl_upgrade_proccess_status.Size = new System.Drawing.Size(47, 13);
            this.lbl_upgrade_proccess_status.TabIndex = 2;
            this.lbl_upgrade_proccess_status.Text = "Status:";
            // 
            // gb_fwfile
            // 
            this.gb_fwfile.BackgroundColor = System.Drawing.Color.White;
            this.gb_fwfile.BackgroundColorGradient = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(235)))), ((int)(((byte)(246)))));
            this.gb_fwfile.BackgroundGradientMode = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_fwfile.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(178)))), ((int)(((byte)(227)))));
            this.gb_fwfile.BorderWidth = 1F;
            this.gb_fwfile.Caption = "FIRMWARE FILE";
            this.gb_fwfile.CaptionAlignment = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_fwfile.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(240)))));
            this.gb_fwfile.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_fwfile.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.gb_fwfile.CaptionHeight = 25;
            this.gb_fwfile.CaptionPadding = new System.Windows.Forms.Padding(10);
            this.gb_fwfile.CaptionVisible = true;
            this.gb_fwfile.Controls.Add(this.txt_file_firmware_version);
            this.gb_fwfile.Controls.Add(this.txt_file_name);
            this.gb_fwfile.Controls.Add(this.lbl_fwfile_firmware_revison);
            this.gb_fwfile.Controls.Add(this.lbl_fwfile_name);
            this.gb_fwfile.Controls.Add(this.btn_select_file);
            this.gb_fwfile.CornerRadius = 1;
            this.gb_fwfile.Corners = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCorners.All;
            this.gb_fwfile.DropShadowThickness = 3;
            this.gb_fwfile.DropShadowVisible = false;
            this.gb_fwfile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_fwfile.Location = new System.Drawing.Point(9, 32);
            this.gb_fwfile.MinimumSize = new System.Drawing.Size(10, 10);
            this.gb_fwfile.Name = "gb_fwfile";
            this.gb_fwfile.Size = new System.Drawing.Size(462, 108);
            this.gb_fwfile.TabIndex = 59;
            this.gb_fwfile.TabStop = false;
            // 
            // txt_file_firmware_version
            // 
            this.txt_file_firmware_version.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_file_firmware_version.Location = new System.Drawing.Point(129, 70);
            this.txt_file_firmware_version.Name = "txt_file_firmware_version";
            this.txt_file_firmware_version.ReadOnly = true;
            this.txt_file_firmware_version.Size = new System.Drawing.Size(124, 20);
            this.txt_file_firmware_version.TabIndex = 5;
            // 
            // txt_file_name
            // 
            this.txt_file_name.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_file_name.Location = new System.Drawing.Point(129, 35);
            this.txt_file_name.Name = "txt_file_name";
            this.txt_file_name.ReadOnly = true;
            this.txt_file_name.Size = new System.Drawing.Size(238, 20);
            this.txt_file_name.TabIndex = 3;
            // 
            // lbl_fwfile_firmware_revison
            // 
            this.lbl_fwfile_firmware_revison.AutoSize = true;
            this.lbl_fwfile_firmware_revison.Location = new System.Drawing.Point(12, 72);
            this.lbl_fwfile_firmware_revison.Name = "lbl_fwfile_firmware_revison";
            this.lbl_fwfile_firmware_revison.Size = new System.Drawing.Size(114, 13);
            this.lbl_fwfile_firmware_revison.TabIndex = 4;
            this.lbl_fwfile_firmware_revison.Text = "Firmware Revision:";
            // 
            // lbl_fwfile_name
            // 
            this.lbl_fwfile_name.AutoSize = true;
            this.lbl_fwfile_name.Location = new System.Drawing.Point(12, 42);
            this.lbl_fwfile_name.Name = "lbl_fwfile_name";
            this.lbl_fwfile_name.Size = new System.Drawing.Size(43, 13);
            this.lbl_fwfile_name.TabIndex = 2;
            this.lbl_fwfile_name.Text = "Name:";
            // 
            // btn_select_file
            // 
            this.btn_select_file.BackColor = System.Drawing.SystemColors.Control;
            this.btn_select_file.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_select_file.BackColor_None = System.Drawing.Color.White;
            this.btn_select_file.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_select_file.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Image;
            this.btn_select_file.CornerRadius = 0;
            this.btn_select_file.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_select_file.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_select_file.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_select_file.ForeColor_None = System.Drawing.Color.Black;
            this.btn_select_file.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_select_file.Image_Hover = null;
            this.btn_select_file.Image_None = null;
            this.btn_select_file.Image_Pressed = null;
            this.btn_select_file.Location = new System.Drawing.Point(383, 42);
            this.btn_select_file.Name = "btn_select_file";
            this.btn_select_file.Size = new System.Drawing.Size(71, 41);
            this.btn_select_file.TabIndex = 12;
            this.btn_select_file.Text_ = "Select File";
            this.btn_select_file.Click += new System.EventHandler(this.btn_select_file_Click);
            // 
            // gb_id_data
            // 
            this.gb_id_data.BackgroundColor = System.Drawing.Color.White;
            this.gb_id_data.BackgroundColorGradient = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(235)))), ((int)(((byte)(246)))));
            this.gb_id_data.BackgroundGradientMode = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_id_data.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(178)))), ((int)(((byte)(227)))));
            this.gb_id_data.BorderWidth = 1F;
            this.gb_id_data.Caption = "ID DATA";
            this.gb_id_data.CaptionAlignment = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_id_data.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(240)))));
            this.gb_id_data.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_id_data.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.gb_id_data.CaptionHeight = 25;
            this.gb_id_data.CaptionPadding = new System.Windows.Forms.Padding(20);
            this.gb_id_data.CaptionVisible = true;
            this.gb_id_data.Controls.Add(this.gb_batteryid);
            this.gb_id_data.Controls.Add(this.gb_productid);
            this.gb_id_data.Controls.Add(this.gb_manid);
            this.gb_id_data.CornerRadius = 1;
            this.gb_id_data.Corners = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCorners.All;
            this.gb_id_data.DropShadowThickness = 3;
            this.gb_id_data.DropShadowVisible = false;
            this.gb_id_data.Location = new System.Drawing.Point(8, 10);
            this.gb_id_data.MinimumSize = new System.Drawing.Size(10, 10);
            this.gb_id_data.Name = "gb_id_data";
            this.gb_id_data.Size = new System.Drawing.Size(965, 183);
            this.gb_id_data.TabIndex = 58;
            this.gb_id_data.TabStop = false;
            // 
            // gb_batteryid
            // 
            this.gb_batteryid.BackgroundColor = System.Drawing.Color.White;
            this.gb_batteryid.BackgroundColorGradient = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(235)))), ((int)(((byte)(246)))));
            this.gb_batteryid.BackgroundGradientMode = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_batteryid.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(178)))), ((int)(((byte)(227)))));
            this.gb_batteryid.BorderWidth = 1F;
            this.gb_batteryid.Caption = "BATTERY INFORMATION";
            this.gb_batteryid.CaptionAlignment = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_batteryid.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(240)))));
            this.gb_batteryid.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_batteryid.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.gb_batteryid.CaptionHeight = 25;
            this.gb_batteryid.CaptionPadding = new System.Windows.Forms.Padding(10);
            this.gb_batteryid.CaptionVisible = true;
            this.gb_batteryid.Controls.Add(this.picturebox_battery_estimated);
            this.gb_batteryid.Controls.Add(this.lbl_battery_estimated);
            this.gb_batteryid.Controls.Add(this.lbl_batteryid_battery_status);
            this.gb_batteryid.Controls.Add(this.msg52_txt_descfield);
            this.gb_batteryid.Controls.Add(this.lbl_batteryid_estimated_battery);
            this.gb_batteryid.CornerRadius = 1;
            this.gb_batteryid.Corners = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCorners.All;
            this.gb_batteryid.DropShadowThickness = 3;
            this.gb_batteryid.DropShadowVisible = false;
            this.gb_batteryid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_batteryid.Location = new System.Drawing.Point(650, 33);
            this.gb_batteryid.MinimumSize = new System.Drawing.Size(10, 10);
            this.gb_batteryid.Name = "gb_batteryid";
            this.gb_batteryid.Size = new System.Drawing.Size(300, 141);
            this.gb_batteryid.TabIndex = 60;
            this.gb_batteryid.TabStop = false;
            // 
            // picturebox_battery_estimated
            // 
            this.picturebox_battery_estimated.Image = global::UserSoftware.Properties.Resources.battery_critical;
            this.picturebox_battery_estimated.Location = new System.Drawing.Point(157, 71);
            this.picturebox_battery_estimated.Margin = new System.Windows.Forms.Padding(0);
            this.picturebox_battery_estimated.Name = "picturebox_battery_estimated";
            this.picturebox_battery_estimated.Size = new System.Drawing.Size(39, 20);
            this.picturebox_battery_estimated.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picturebox_battery_estimated.TabIndex = 22;
            this.picturebox_battery_estimated.TabStop = false;
            this.picturebox_battery_estimated.Visible = false;
            // 
            // lbl_battery_estimated
            // 
            this.lbl_battery_estimated.AutoSize = true;
            this.lbl_battery_estimated.BackColor = System.Drawing.Color.Transparent;
            this.lbl_battery_estimated.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_battery_estimated.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_battery_estimated.Location = new System.Drawing.Point(201, 75);
            this.lbl_battery_estimated.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_battery_estimated.Name = "lbl_battery_estimated";
            this.lbl_battery_estimated.Size = new System.Drawing.Size(92, 13);
            this.lbl_battery_estimated.TabIndex = 21;
            this.lbl_battery_estimated.Text = "/ 120 .. 180 hours";
            this.lbl_battery_estimated.Visible = false;
            // 
            // lbl_batteryid_battery_status
            // 
            this.lbl_batteryid_battery_status.AutoSize = true;
            this.lbl_batteryid_battery_status.BackColor = System.Drawing.Color.Transparent;
            this.lbl_batteryid_battery_status.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_batteryid_battery_status.Location = new System.Drawing.Point(18, 41);
            this.lbl_batteryid_battery_status.Name = "lbl_batteryid_battery_status";
            this.lbl_batteryid_battery_status.Size = new System.Drawing.Size(91, 13);
            this.lbl_batteryid_battery_status.TabIndex = 20;
            this.lbl_batteryid_battery_status.Text = "Battery Status:";
            // 
            // msg52_txt_descfield
            // 
            this.msg52_txt_descfield.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.msg52_txt_descfield.Location = new System.Drawing.Point(157, 38);
            this.msg52_txt_descfield.Name = "msg52_txt_descfield";
            this.msg52_txt_descfield.ReadOnly = true;
            this.msg52_txt_descfield.Size = new System.Drawing.Size(124, 20);
            this.msg52_txt_descfield.TabIndex = 19;
            // 
            // lbl_batteryid_estimated_battery
            // 
            this.lbl_batteryid_estimated_battery.AutoSize = true;
            this.lbl_batteryid_estimated_battery.BackColor = System.Drawing.Color.Transparent;
            this.lbl_batteryid_estimated_battery.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_batteryid_estimated_battery.Location = new System.Drawing.Point(18, 75);
            this.lbl_batteryid_estimated_battery.Name = "lbl_batteryid_estimated_battery";
            this.lbl_batteryid_estimated_battery.Size = new System.Drawing.Size(135, 13);
            this.lbl_batteryid_estimated_battery.TabIndex = 16;
            this.lbl_batteryid_estimated_battery.Text = "Estimated Battery Life:";
            // 
            // gb_productid
            // 
            this.gb_productid.BackgroundColor = System.Drawing.Color.White;
            this.gb_productid.BackgroundColorGradient = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(235)))), ((int)(((byte)(246)))));
            this.gb_productid.BackgroundGradientMode = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_productid.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(178)))), ((int)(((byte)(227)))));
            this.gb_productid.BorderWidth = 1F;
            this.gb_productid.Caption = "PRODUCT INFORMATION";
            this.gb_productid.CaptionAlignment = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_productid.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(240)))));
            this.gb_productid.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_productid.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.gb_productid.CaptionHeight = 25;
            this.gb_productid.CaptionPadding = new System.Windows.Forms.Padding(10);
            this.gb_productid.CaptionVisible = true;
            this.gb_productid.Controls.Add(this.txt_filter_level);
            this.gb_productid.Controls.Add(this.lbl_productid_serial_number);
            this.gb_productid.Controls.Add(this.msg51_txt_serialnum);
            this.gb_productid.Controls.Add(this.msg51_txt_swrev);
            this.gb_productid.Controls.Add(this.lbl_productid_firmware_revision);
            this.gb_productid.CornerRadius = 1;
            this.gb_productid.Corners = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCorners.All;
            this.gb_productid.DropShadowThickness = 3;
            this.gb_productid.DropShadowVisible = false;
            this.gb_productid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_productid.Location = new System.Drawing.Point(332, 32);
            this.gb_productid.MinimumSize = new System.Drawing.Size(10, 10);
            this.gb_productid.Name = "gb_productid";
            this.gb_productid.Size = new System.Drawing.Size(300, 141);
            this.gb_productid.TabIndex = 60;
            this.gb_productid.TabStop = false;
            // 
            // txt_filter_level
            // 
            this.txt_filter_level.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_filter_level.Location = new System.Drawing.Point(249, 75);
            this.txt_filter_level.Name = "txt_filter_level";
            this.txt_filter_level.ReadOnly = true;
            this.txt_filter_level.Size = new System.Drawing.Size(22, 20);
            this.txt_filter_level.TabIndex = 19;
            this.txt_filter_level.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lbl_productid_serial_number
            // 
            this.lbl_productid_serial_number.AutoSize = true;
            this.lbl_productid_serial_number.BackColor = System.Drawing.Color.Transparent;
            this.lbl_productid_serial_number.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_productid_serial_number.Location = new System.Drawing.Point(29, 42);
            this.lbl_productid_serial_number.Name = "lbl_productid_serial_number";
            this.lbl_productid_serial_number.Size = new System.Drawing.Size(90, 13);
            this.lbl_productid_serial_number.TabIndex = 18;
            this.lbl_productid_serial_number.Text = "Serial Number:";
            // 
            // msg51_txt_serialnum
            // 
            this.msg51_txt_serialnum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.msg51_txt_serialnum.Location = new System.Drawing.Point(148, 40);
            this.msg51_txt_serialnum.Name = "msg51_txt_serialnum";
            this.msg51_txt_serialnum.ReadOnly = true;
            this.msg51_txt_serialnum.Size = new System.Drawing.Size(123, 20);
            this.msg51_txt_serialnum.TabIndex = 17;
            // 
            // msg51_txt_swrev
            // 
            this.msg51_txt_swrev.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.msg51_txt_swrev.Location = new System.Drawing.Point(148, 75);
            this.msg51_txt_swrev.Name = "msg51_txt_swrev";
            this.msg51_txt_swrev.ReadOnly = true;
            this.msg51_txt_swrev.Size = new System.Drawing.Size(98, 20);
            this.msg51_txt_swrev.TabIndex = 15;
            // 
            // lbl_productid_firmware_revision
            // 
            this.lbl_productid_firmware_revision.AutoSize = true;
            this.lbl_productid_firmware_revision.BackColor = System.Drawing.Color.Transparent;
            this.lbl_productid_firmware_revision.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_productid_firmware_revision.Location = new System.Drawing.Point(29, 77);
            this.lbl_productid_firmware_revision.Name = "lbl_productid_firmware_revision";
            this.lbl_productid_firmware_revision.Size = new System.Drawing.Size(114, 13);
            this.lbl_productid_firmware_revision.TabIndex = 16;
            this.lbl_productid_firmware_revision.Text = "Firmware Revision:";
            // 
            // gb_manid
            // 
            this.gb_manid.BackgroundColor = System.Drawing.Color.White;
            this.gb_manid.BackgroundColorGradient = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(235)))), ((int)(((byte)(246)))));
            this.gb_manid.BackgroundGradientMode = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_manid.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(178)))), ((int)(((byte)(227)))));
            this.gb_manid.BorderWidth = 1F;
            this.gb_manid.Caption = "MANUFACTURER\'S INFORMATION";
            this.gb_manid.CaptionAlignment = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_manid.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(240)))));
            this.gb_manid.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_manid.CaptionForeColor = System.Drawing.SystemColors.ControlText;
            this.gb_manid.CaptionHeight = 25;
            this.gb_manid.CaptionPadding = new System.Windows.Forms.Padding(10);
            this.gb_manid.CaptionVisible = true;
            this.gb_manid.Controls.Add(this.lbl_manid_model_number);
            this.gb_manid.Controls.Add(this.msg50_txt_manid);
            this.gb_manid.Controls.Add(this.msg50_txt_modelnum);
            this.gb_manid.Controls.Add(this.msg50_txt_hwrev);
            this.gb_manid.Controls.Add(this.lbl_manid_manufacturer);
            this.gb_manid.Controls.Add(this.lbl_manid_hw_revision);
            this.gb_manid.CornerRadius = 1;
            this.gb_manid.Corners = Ixrora.SupportLib.WindowsForms.GroupBoxRounded.GroupBoxCorners.All;
            this.gb_manid.DropShadowThickness = 3;
            this.gb_manid.DropShadowVisible = false;
            this.gb_manid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_manid.Location = new System.Drawing.Point(14, 32);
            this.gb_manid.MinimumSize = new System.Drawing.Size(10, 10);
            this.gb_manid.Name = "gb_manid";
            this.gb_manid.Size = new System.Drawing.Size(300, 141);
            this.gb_manid.TabIndex = 59;
            this.gb_manid.TabStop = false;
            // 
            // lbl_manid_model_number
            // 
            this.lbl_manid_model_number.AutoSize = true;
            this.lbl_manid_model_number.BackColor = System.Drawing.Color.Transparent;
            this.lbl_manid_model_number.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_manid_model_number.Location = new System.Drawing.Point(28, 76);
            this.lbl_manid_model_number.Name = "lbl_manid_model_number";
            this.lbl_manid_model_number.Size = new System.Drawing.Size(92, 13);
            this.lbl_manid_model_number.TabIndex = 20;
            this.lbl_manid_model_number.Text = "Model Number:";
            // 
            // msg50_txt_manid
            // 
            this.msg50_txt_manid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.msg50_txt_manid.Location = new System.Drawing.Point(147, 39);
            this.msg50_txt_manid.Name = "msg50_txt_manid";
            this.msg50_txt_manid.ReadOnly = true;
            this.msg50_txt_manid.Size = new System.Drawing.Size(124, 20);
            this.msg50_txt_manid.TabIndex = 17;
            // 
            // msg50_txt_modelnum
            // 
            this.msg50_txt_modelnum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.msg50_txt_modelnum.Location = new System.Drawing.Point(147, 74);
            this.msg50_txt_modelnum.Name = "msg50_txt_modelnum";
            this.msg50_txt_modelnum.ReadOnly = true;
            this.msg50_txt_modelnum.Size = new System.Drawing.Size(125, 20);
            this.msg50_txt_modelnum.TabIndex = 19;
            // 
            // msg50_txt_hwrev
            // 
            this.msg50_txt_hwrev.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.msg50_txt_hwrev.Location = new System.Drawing.Point(147, 109);
            this.msg50_txt_hwrev.Name = "msg50_txt_hwrev";
            this.msg50_txt_hwrev.ReadOnly = true;
            this.msg50_txt_hwrev.Size = new System.Drawing.Size(124, 20);
            this.msg50_txt_hwrev.TabIndex = 15;
            // 
            // lbl_manid_manufacturer
            // 
            this.lbl_manid_manufacturer.AutoSize = true;
            this.lbl_manid_manufacturer.BackColor = System.Drawing.Color.Transparent;
            this.lbl_manid_manufacturer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_manid_manufacturer.Location = new System.Drawing.Point(28, 41);
            this.lbl_manid_manufacturer.Name = "lbl_manid_manufacturer";
            this.lbl_manid_manufacturer.Size = new System.Drawing.Size(86, 13);
            this.lbl_manid_manufacturer.TabIndex = 18;
            this.lbl_manid_manufacturer.Text = "Manufacturer:";
            // 
            // lbl_manid_hw_revision
            // 
            this.lbl_manid_hw_revision.AutoSize = true;
            this.lbl_manid_hw_revision.BackColor = System.Drawing.Color.Transparent;
            this.lbl_manid_hw_revision.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_manid_hw_revision.Location = new System.Drawing.Point(28, 111);
            this.lbl_manid_hw_revision.Name = "lbl_manid_hw_revision";
            this.lbl_manid_hw_revision.Size = new System.Drawing.Size(85, 13);
            this.lbl_manid_hw_revision.TabIndex = 16;
            this.lbl_manid_hw_revision.Text = "HW Revision:";
            // 
            // frm_service_mode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pn_back);
            this.Name = "frm_service_mode";
            this.Size = new System.Drawing.Size(1019, 641);
            this.Load += new System.EventHandler(this.frm_service_mode_Load);
            this.Controls.SetChildIndex(this.pn_back, 0);
            this.pn_back.ResumeLayout(false);
            this.pn_main.ResumeLayout(false);
            this.gb_balance_program.ResumeLayout(false);
            this.gb_balance_program.PerformLayout();
            this.gb_calibration.ResumeLayout(false);
            this.gb_calibration.PerformLayout();
            this.gb_firmware_upgrade.ResumeLayout(false);
            this.gb_upgrade_proccess.ResumeLayout(false);
            this.gb_upgrade_proccess.PerformLayout();
            this.gb_fwfile.ResumeLayout(false);
            this.gb_fwfile.PerformLayout();
            this.gb_id_data.ResumeLayout(false);
            this.gb_batteryid.ResumeLayout(false);
            this.gb_batteryid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picturebox_battery_estimated)).EndInit();
            this.gb_productid.ResumeLayout(false);
            this.gb_productid.PerformLayout();
            this.gb_manid.ResumeLayout(false);
            this.gb_manid.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer refresh_timer;
        private System.Windows.Forms.Panel pn_back;
        private System.Windows.Forms.Panel pn_main;
        private Ixrora.SupportLib.WindowsForms.GroupBoxRounded gb_id_data;
        private Ixrora.SupportLib.WindowsForms.GroupBoxRounded gb_batteryid;
        private System.Windows.Forms.Label lbl_batteryid_battery_status;
        private System.Windows.Forms.TextBox msg52_txt_descfield;
        private System.Windows.Forms.Label lbl_batteryid_estimated_battery;
        private Ixrora.SupportLib.WindowsForms.GroupBoxRounded gb_productid;
        private System.Windows.Forms.Label lbl_productid_serial_number;
        private System.Windows.Forms.TextBox msg51_txt_serialnum;
        private System.Windows.Forms.TextBox msg51_txt_swrev;
        private System.Windows.Forms.Label lbl_productid_firmware_revision;
        private Ixrora.SupportLib.WindowsForms.GroupBoxRounded gb_manid;
        private System.Windows.Forms.Label lbl_manid_model_number;
        private System.Windows.Forms.TextBox msg50_txt_manid;
        private System.Windows.Forms.TextBox msg50_txt_modelnum;
        private System.Windows.Forms.TextBox msg50_txt_hwrev;
        private System.Windows.Forms.Label lbl_manid_manufacturer;
        private System.Windows.Forms.Label lbl_manid_hw_revision;
        private Ixrora.SupportLib.WindowsForms.CheckBoxColor chk_ignore_revision_check;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_load_file;
        private System.Windows.Forms.TextBox txt_upgrade_status;
        private System.Windows.Forms.Label lbl_upgrade_proccess_status;
        private System.Windows.Forms.ProgressBar progbar_upgrade;
        private System.Windows.Forms.TextBox txt_file_firmware_version;
        private System.Windows.Forms.Label lbl_fwfile_firmware_revison;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_select_file;
        private System.Windows.Forms.TextBox txt_file_name;
        private System.Windows.Forms.Label lbl_fwfile_name;
        private Ixrora.SupportLib.WindowsForms.GroupBoxRounded gb_firmware_upgrade;
        private Ixrora.SupportLib.WindowsForms.GroupBoxRounded gb_upgrade_proccess;
        private Ixrora.SupportLib.WindowsForms.GroupBoxRounded gb_fwfile;
        private System.Windows.Forms.PictureBox picturebox_battery_estimated;
        private System.Windows.Forms.Label lbl_battery_estimated;
        private Ixrora.SupportLib.WindowsForms.GroupBoxRounded gb_calibration;
        private System.Windows.Forms.TextBox txt_last_calibration_value;
        private System.Windows.Forms.TextBox txt_calibration_value;
        private System.Windows.Forms.Label lbl_calibration_last_calibration_value;
        private System.Windows.Forms.Label lbl_calibration_calibration_value;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_calibration_calibrate;
        private Ixrora.SupportLib.WindowsForms.GroupBoxRounded gb_balance_program;
        private System.Windows.Forms.TextBox txt_balance_right_curr;
        private System.Windows.Forms.TextBox txt_balance_left_curr;
        private System.Windows.Forms.Label lbl_balance_program_balance_right;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_balance_program;
        private System.Windows.Forms.Label lbl_balance_program_balance_left;
        private System.Windows.Forms.TextBox txt_balance_left_new;
        private System.Windows.Forms.TextBox txt_filter_level;
        private System.Windows.Forms.Label lbl_balance_program_current_value;
        private System.Windows.Forms.Label lbl_balance_program_new_value;



    }
}
