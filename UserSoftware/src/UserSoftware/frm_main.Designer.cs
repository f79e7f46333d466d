namespace UserSoftware
{
    partial class frm_main
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_main));
            this.refresh_timer = new System.Windows.Forms.Timer(this.components);
            this.pn_back = new System.Windows.Forms.Panel();
            this.pn_main = new System.Windows.Forms.Panel();
            this.layout_main = new System.Windows.Forms.TableLayoutPanel();
            this.btn_connect = new cntrl_main();
            this.btn_documentation = new cntrl_main();
            this.btn_basic_training_mode = new cntrl_main();
            this.btn_advanced_training_mode = new cntrl_main();
            this.btn_service_mode = new cntrl_main();
            this.pn_top = new System.Windows.Forms.Panel();
            this.picture_logo = new System.Windows.Forms.PictureBox();
            this.btn_about = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.pn_back.SuspendLayout();
            this.pn_main.SuspendLayout();
            this.layout_main.SuspendLayout();
            this.pn_top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture_logo)).BeginInit();
            this.SuspendLayout();
            // 
            // refresh_timer
            // 
            this.refresh_timer.Interval = 500;
            this.refresh_timer.Tick += new System.EventHandler(this.refresh_timer_Tick);
            // 
            // pn_back
            // 
            this.pn_back.Controls.Add(this.pn_main);
            this.pn_back.Controls.Add(this.pn_top);
            this.pn_back.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pn_back.Location = new System.Drawing.Point(0, 0);
            this.pn_back.Name = "pn_back";
            this.pn_back.Size = new System.Drawing.Size(1019, 641);
            this.pn_back.TabIndex = 9;
            // 
            // pn_main
            // 
            this.pn_main.Controls.Add(this.layout_main);
            this.pn_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pn_main.Location = new System.Drawing.Point(0, 80);
            this.pn_main.Name = "pn_main";
            this.pn_main.Size = new System.Drawing.Size(1019, 561);
            this.pn_main.TabIndex = 11;
            // 
            // layout_main
            // 
            this.layout_main.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_main.ColumnCount = 5;
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.layout_main.Controls.Add(this.btn_connect, 0, 0);
            this.layout_main.Controls.Add(this.btn_documentation, 1, 0);
            this.layout_main.Controls.Add(this.btn_basic_training_mode, 2, 0);
            this.layout_main.Controls.Add(this.btn_advanced_training_mode, 3, 0);
            this.layout_main.Controls.Add(this.btn_service_mode, 4, 0);
            this.layout_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_main.Location = new System.Drawing.Point(0, 0);
            this.layout_main.Margin = new System.Windows.Forms.Padding(0);
            this.layout_main.Name = "layout_main";
            this.layout_main.RowCount = 1;
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 560F));
            this.layout_main.Size = new System.Drawing.Size(1019, 561);
            this.layout_main.TabIndex = 0;
            // 
            // btn_connect
            // 
            this.btn_connect.BackColor = System.Drawing.Color.Black;
            this.btn_connect.BackColor_ = System.Drawing.Color.Black;
            this.btn_connect.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_connect.Cursor_ = System.Windows.Forms.Cursors.Default;
            this.btn_connect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_connect.HighLighColor = System.Drawing.Color.DarkRed;
            this.btn_connect.Image_Hover = global::UserSoftware.Properties.Resources.icono_connect_over;
            this.btn_connect.Image_None = global::UserSoftware.Properties.Resources.icono_connect;
            this.btn_connect.Location = new System.Drawing.Point(1, 1);
            this.btn_connect.Margin = new System.Windows.Forms.Padding(0);
            this.btn_connect.Name = "btn_connect";
            this.btn_connect.Size = new System.Drawing.Size(202, 559);
            this.btn_connect.TabIndex = 0;
            this.btn_connect.Click += new System.EventHandler(this.btn_connect_Click);
            // 
            // btn_documentation
            // 
            this.btn_documentation.BackColor = System.Drawing.Color.Black;
            this.btn_documentation.BackColor_ = System.Drawing.Color.Black;
            this.btn_documentation.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_documentation.Cursor_ = System.Windows.Forms.Cursors.Default;
            this.btn_documentation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_documentation.HighLighColor = System.Drawing.Color.DarkRed;
            this.btn_documentation.Image_Hover = global::UserSoftware.Properties.Resources.icono_documentation_over;
            this.btn_documentation.Image_None = global::UserSoftware.Properties.Resources.icono_documentation;
            this.btn_documentation.Location = new System.Drawing.Point(204, 1);
            this.btn_documentation.Margin = new System.Windows.Forms.Padding(0);
            this.btn_documentation.Name = "btn_documentation";
            this.btn_documentation.Size = new System.Drawing.Size(202, 559);
            this.btn_documentation.TabIndex = 1;
            this.btn_documentation.Click += new System.EventHandler(this.btn_documentation_Click);
            // 
            // btn_basic_training_mode
            // 
            this.btn_basic_training_mode.BackColor = System.Drawing.Color.Black;
            this.btn_basic_training_mode.BackColor_ = System.Drawing.Color.Black;
            this.btn_basic_training_mode.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_basic_training_mode.Cursor_ = System.Windows.Forms.Cursors.Default;
            this.btn_basic_training_mode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_basic_training_mode.HighLighColor = System.Drawing.Color.DarkRed;
            this.btn_basic_training_mode.Image_Hover = global::UserSoftware.Properties.Resources.icono_basic_over;
            this.btn_basic_training_mode.Image_None = global::UserSoftware.Properties.Resources.icono_basic;
            this.btn_basic_training_mode.Location = new System.Drawing.Point(407, 1);
            this.btn_basic_training_mode.Margin = new System.Windows.Forms.Padding(0);
            this.btn_basic_training_mode.Name = "btn_basic_training_mode";
            this.btn_basic_training_mode.Size = new System.Drawing.Size(202, 559);
            this.btn_basic_training_mode.TabIndex = 2;
            this.btn_basic_training_mode.Click += new System.EventHandler(this.btn_basic_training_mode_Click);
            // 
            // btn_advanced_training_mode
            // 
            this.btn_advanced_training_mode.BackColor = System.Drawing.Color.Black;
            this.btn_advanced_training_mode.BackColor_ = System.Drawing.Color.Black;
            this.btn_advanced_training_mode.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_advanced_training_mode.Cursor_ = System.Windows.Forms.Cursors.Default;
            this.btn_advanced_training_mode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_advanced_training_mode.HighLighColor = System.Drawing.Color.DarkRed;
            this.btn_advanced_training_mode.Image_Hover = global::UserSoftware.Properties.Resources.icono_advance_over;
            this.btn_advanced_training_mode.Image_None = global::UserSoftware.Properties.Resources.icono_advance;
            this.btn_advanced_training_mode.Location = new System.Drawing.Point(610, 1);
            this.btn_advanced_training_mode.Margin = new System.Windows.Forms.Padding(0);
            this.btn_advanced_training_mode.Name = "btn_advanced_training_mode";
            this.btn_advanced_training_mode.Size = new System.Drawing.Size(202, 559);
            this.btn_advanced_training_mode.TabIndex = 3;
            this.btn_advanced_training_mode.Click += new System.EventHandler(this.btn_advanced_training_mode_Click);
            // 
            // btn_service_mode
            // 
            this.btn_service_mode.BackColor = System.Drawing.Color.Black;
            this.btn_service_mode.BackColor_ = System.Drawing.Color.Black;
            this.btn_service_mode.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_service_mode.Cursor_ = System.Windows.Forms.Cursors.Default;
            this.btn_service_mode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_service_mode.HighLighColor = System.Drawing.Color.DarkRed;
            this.btn_service_mode.Image_Hover = global::UserSoftware.Properties.Resources.icono_service_over;
            this.btn_service_mode.Image_None = global::UserSoftware.Properties.Resources.icono_service;
            this.btn_service_mode.Location = new System.Drawing.Point(813, 1);
            this.btn_service_mode.Margin = new System.Windows.Forms.Padding(0);
            this.btn_service_mode.Name = "btn_service_mode";
            this.btn_service_mode.Size = new System.Drawing.Size(205, 559);
            this.btn_service_mode.TabIndex = 4;
            this.btn_service_mode.Click += new System.EventHandler(this.btn_service_mode_Click);
            // 
            // pn_top
            // 
            this.pn_top.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pn_top.Controls.Add(this.picture_logo);
            this.pn_top.Controls.Add(this.btn_about);
            this.pn_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.pn_top.Location = new System.Drawing.Point(0, 0);
            this.pn_top.Name = "pn_top";
            this.pn_top.Size = new System.Drawing.Size(1019, 80);
            this.pn_top.TabIndex = 12;
            // 
            // picture_logo
            // 
            this.picture_logo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.picture_logo.BackColor = System.Drawing.Color.Transparent;
            this.picture_logo.Image = global::UserSoftware.Properties.Resources.logo_product_INpower;
            this.picture_logo.Location = new System.Drawing.Point(346, 0);
            this.picture_logo.Name = "picture_logo";
            this.picture_logo.Size = new System.Drawing.Size(324, 78);
            this.picture_logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picture_logo.TabIndex = 11;
            this.picture_logo.TabStop = false;
            // 
            // btn_about
            // 
            this.btn_about.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_about.BackColor = System.Drawing.Color.Transparent;
            this.btn_about.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_about.BackColor_None = System.Drawing.Color.White;
            this.btn_about.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_about.BorderSize_ = 0;
            this.btn_about.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Text;
            this.btn_about.CornerRadius = 0;
            this.btn_about.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_about.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_about.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_about.ForeColor_None = System.Drawing.Color.Black;
            this.btn_about.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_about.Image_Hover = null;
            this.btn_about.Image_None = null;
            this.btn_about.Image_Pressed = null;
            this.btn_about.Location = new System.Drawing.Point(963, 24);
            this.btn_about.Margin = new System.Windows.Forms.Padding(0);
            this.btn_about.Name = "btn_about";
            this.btn_about.Size = new System.Drawing.Size(32, 32);
            this.btn_about.TabIndex = 37;
            this.btn_about.Text_ = "?";
            this.btn_about.Click += new System.EventHandler(this.btn_about_Click);
            // 
            // frm_main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pn_back);
            this.DoubleBuffered = true;
            this.Name = "frm_main";
            this.Size = new System.Drawing.Size(1019, 641);
            this.Load += new System.EventHandler(this.frm_main_Load);
            this.pn_back.ResumeLayout(false);
            this.pn_main.ResumeLayout(false);
            this.layout_main.ResumeLayout(false);
            this.pn_top.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picture_logo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Timer refresh_timer;
        private System.Windows.Forms.Panel pn_back;
        private System.Windows.Forms.Panel pn_main;
        private System.Windows.Forms.TableLayoutPanel layout_main;
        private System.Windows.Forms.Panel pn_top;
        private System.Windows.Forms.PictureBox picture_logo;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_about;
        private cntrl_main btn_connect;
        private cntrl_main btn_documentation;
        private cntrl_main btn_basic_training_mode;
        private cntrl_main btn_advanced_training_mode;
        private cntrl_main btn_service_mode;
    }
}
