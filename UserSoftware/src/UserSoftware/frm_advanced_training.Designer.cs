namespace UserSoftware {
    partial class frm_advanced_training {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.pn_main = new System.Windows.Forms.Panel();
            this.layout_main = new System.Windows.Forms.TableLayoutPanel();
            this.layout_param_linear = new System.Windows.Forms.TableLayoutPanel();
            this.param_5 = new cntrl_panel_value();
            this.param_0 = new cntrl_panel_value();
            this.param_1 = new cntrl_panel_value();
            this.param_timer = new cntrl_panel_timer();
            this.param_title = new cntrl_panel_value();
            this.param_2 = new cntrl_panel_value();
            this.param_3 = new cntrl_panel_value();
            this.param_4 = new cntrl_panel_value();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.param_title_2 = new cntrl_panel_value();
            this.layout_graph_linear = new System.Windows.Forms.TableLayoutPanel();
            this.graphic_linear_title = new cntrl_panel_blind_panel();
            this.msgf2_graph = new OxyPlot.WindowsForms.PlotView();
            this.panel_btn_commands = new System.Windows.Forms.Panel();
            this.layout_btn = new System.Windows.Forms.TableLayoutPanel();
            this.panelBorderColor1 = new Ixrora.SupportLib.WindowsForms.PanelBorderColor();
            this.btn_record_training = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.panelBorderColor2 = new Ixrora.SupportLib.WindowsForms.PanelBorderColor();
            this.btn_setup_graph = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.panel_btn_commands_not_used = new System.Windows.Forms.Panel();
            this.chk_not_update_data = new Ixrora.SupportLib.WindowsForms.CheckBoxColor();
            this.lbl_rate = new System.Windows.Forms.Label();
            this.chk_not_update_graph = new Ixrora.SupportLib.WindowsForms.CheckBoxColor();
            this.param_oca = new cntrl_panel_oca();
            this.pn_back = new System.Windows.Forms.Panel();
            this.refresh_timer = new System.Windows.Forms.Timer(this.components);
            this.pn_main.SuspendLayout();
            this.layout_main.SuspendLayout();
            this.layout_param_linear.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.layout_graph_linear.SuspendLayout();
            this.panel_btn_commands.SuspendLayout();
            this.layout_btn.SuspendLayout();
            this.panelBorderColor1.SuspendLayout();
            this.panelBorderColor2.SuspendLayout();
            this.panel_btn_commands_not_used.SuspendLayout();
            this.pn_back.SuspendLayout();
            this.SuspendLayout();
            // 
            // pn_main
            // 
            this.pn_main.Controls.Add(this.layout_main);
            this.pn_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pn_main.Location = new System.Drawing.Point(0, 0);
            this.pn_main.Name = "pn_main";
            this.pn_main.Size = new System.Drawing.Size(1019, 594);
            this.pn_main.TabIndex = 32;
            // 
            // layout_main
            // 
            this.layout_main.ColumnCount = 4;
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.layout_main.Controls.Add(this.layout_param_linear, 1, 2);
            this.layout_main.Controls.Add(this.layout_graph_linear, 2, 2);
            this.layout_main.Controls.Add(this.panel_btn_commands, 1, 0);
            this.layout_main.Controls.Add(this.panel_btn_commands_not_used, 1, 1);
            this.layout_main.Controls.Add(this.param_oca, 2, 0);
            this.layout_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_main.ForeColor = System.Drawing.Color.White;
            this.layout_main.Location = new System.Drawing.Point(0, 0);
            this.layout_main.Margin = new System.Windows.Forms.Padding(0);
            this.layout_main.Name = "layout_main";
            this.layout_main.RowCount = 4;
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.layout_main.Size = new System.Drawing.Size(1019, 594);
            this.layout_main.TabIndex = 1;
            // 
            // layout_param_linear
            // 
            this.layout_param_linear.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_param_linear.ColumnCount = 1;
            this.layout_param_linear.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_param_linear.Controls.Add(this.param_5, 0, 8);
            this.layout_param_linear.Controls.Add(this.param_0, 0, 2);
            this.layout_param_linear.Controls.Add(this.param_1, 0, 3);
            this.layout_param_linear.Controls.Add(this.param_timer, 0, 1);
            this.layout_param_linear.Controls.Add(this.param_title, 0, 0);
            this.layout_param_linear.Controls.Add(this.param_2, 0, 5);
            this.layout_param_linear.Controls.Add(this.param_3, 0, 6);
            this.layout_param_linear.Controls.Add(this.param_4, 0, 7);
            this.layout_param_linear.Controls.Add(this.tableLayoutPanel1, 0, 4);
            this.layout_param_linear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_param_linear.Location = new System.Drawing.Point(10, 45);
            this.layout_param_linear.Margin = new System.Windows.Forms.Padding(0);
            this.layout_param_linear.Name = "layout_param_linear";
            this.layout_param_linear.RowCount = 9;
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.5F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.5F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.5F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.5F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.5F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.5F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_param_linear.Size = new System.Drawing.Size(225, 534);
            this.layout_param_linear.TabIndex = 48;
            // 
            // param_5
            // 
            this.param_5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_5.Location = new System.Drawing.Point(1, 457);
            this.param_5.Margin = new System.Windows.Forms.Padding(0);
            this.param_5.Name = "param_5";
            this.param_5.Size = new System.Drawing.Size(223, 76);
            this.param_5.TabIndex = 55;
            // 
            // param_0
            // 
            this.param_0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_0.Location = new System.Drawing.Point(1, 53);
            this.param_0.Margin = new System.Windows.Forms.Padding(0);
            this.param_0.Name = "param_0";
            this.param_0.Size = new System.Drawing.Size(223, 73);
            this.param_0.TabIndex = 0;
            // 
            // param_1
            // 
            this.param_1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_1.Location = new System.Drawing.Point(1, 127);
            this.param_1.Margin = new System.Windows.Forms.Padding(0);
            this.param_1.Name = "param_1";
            this.param_1.Size = new System.Drawing.Size(223, 73);
            this.param_1.TabIndex = 1;
            // 
            // param_timer
            // 
            this.param_timer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_timer.Location = new System.Drawing.Point(1, 22);
            this.param_timer.Margin = new System.Windows.Forms.Padding(0);
            this.param_timer.Name = "param_timer";
            this.param_timer.Size = new System.Drawing.Size(223, 30);
            this.param_timer.TabIndex = 2;
            // 
            // param_title
            // 
            this.param_title.Location = new System.Drawing.Point(1, 1);
            this.param_title.Margin = new System.Windows.Forms.Padding(0);
            this.param_title.Name = "param_title";
            this.param_title.Size = new System.Drawing.Size(223, 20);
            this.param_title.TabIndex = 51;
            // 
            // param_2
            // 
            this.param_2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_2.Location = new System.Drawing.Point(1, 235);
            this.param_2.Margin = new System.Windows.Forms.Padding(0);
            this.param_2.Name = "param_2";
            this.param_2.Size = new System.Drawing.Size(223, 73);
            this.param_2.TabIndex = 52;
            // 
            // param_3
            // 
            this.param_3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_3.Location = new System.Drawing.Point(1, 309);
            this.param_3.Margin = new System.Windows.Forms.Padding(0);
            this.param_3.Name = "param_3";
            this.param_3.Size = new System.Drawing.Size(223, 73);
            this.param_3.TabIndex = 53;
            // 
            // param_4
            // 
            this.param_4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_4.Location = new System.Drawing.Point(1, 383);
            this.param_4.Margin = new System.Windows.Forms.Padding(0);
            this.param_4.Name = "param_4";
            this.param_4.Size = new System.Drawing.Size(223, 73);
            this.param_4.TabIndex = 54;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.param_title_2, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 201);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(223, 33);
            this.tableLayoutPanel1.TabIndex = 56;
            // 
            // param_title_2
            // 
            this.param_title_2.Location = new System.Drawing.Point(0, 13);
            this.param_title_2.Margin = new System.Windows.Forms.Padding(0);
            this.param_title_2.Name = "param_title_2";
            this.param_title_2.Size = new System.Drawing.Size(223, 20);
            this.param_title_2.TabIndex = 57;
            // 
            // layout_graph_linear
            // 
            this.layout_graph_linear.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_graph_linear.ColumnCount = 1;
            this.layout_graph_linear.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_graph_linear.Controls.Add(this.graphic_linear_title, 0, 0);
            this.layout_graph_linear.Controls.Add(this.msgf2_graph, 0, 1);
            this.layout_graph_linear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_graph_linear.Location = new System.Drawing.Point(235, 45);
            this.layout_graph_linear.Margin = new System.Windows.Forms.Padding(0);
            this.layout_graph_linear.Name = "layout_graph_linear";
            this.layout_graph_linear.RowCount = 2;
            this.layout_graph_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_graph_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_graph_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_graph_linear.Size = new System.Drawing.Size(774, 534);
            this.layout_graph_linear.TabIndex = 50;
            // 
            // graphic_linear_title
            // 
            this.graphic_linear_title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphic_linear_title.Location = new System.Drawing.Point(1, 1);
            this.graphic_linear_title.Margin = new System.Windows.Forms.Padding(0);
            this.graphic_linear_title.Name = "graphic_linear_title";
            this.graphic_linear_title.Size = new System.Drawing.Size(772, 20);
            this.graphic_linear_title.TabIndex = 52;
            // 
            // msgf2_graph
            // 
            this.msgf2_graph.BackColor = System.Drawing.Color.DarkRed;
            this.msgf2_graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.msgf2_graph.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.msgf2_graph.Location = new System.Drawing.Point(1, 22);
            this.msgf2_graph.Margin = new System.Windows.Forms.Padding(0);
            this.msgf2_graph.Name = "msgf2_graph";
            this.msgf2_graph.PanCursor = System.Windows.Forms.Cursors.Hand;
            this.msgf2_graph.Size = new System.Drawing.Size(772, 511);
            this.msgf2_graph.TabIndex = 47;
            this.msgf2_graph.Text = "plotView1";
            this.msgf2_graph.ZoomHorizontalCursor = System.Windows.Forms.Cursors.SizeWE;
            this.msgf2_graph.ZoomRectangleCursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.msgf2_graph.ZoomVerticalCursor = System.Windows.Forms.Cursors.SizeNS;
            // 
            // panel_btn_commands
            // 
            this.panel_btn_commands.Controls.Add(this.layout_btn);
            this.panel_btn_commands.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_btn_commands.Location = new System.Drawing.Point(10, 0);
            this.panel_btn_commands.Margin = new System.Windows.Forms.Padding(0);
            this.panel_btn_commands.Name = "panel_btn_commands";
            this.panel_btn_commands.Size = new System.Drawing.Size(225, 30);
            this.panel_btn_commands.TabIndex = 51;
            // 
            // layout_btn
            // 
            this.layout_btn.ColumnCount = 2;
            this.layout_btn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_btn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_btn.Controls.Add(this.panelBorderColor1, 0, 0);
            this.layout_btn.Controls.Add(this.panelBorderColor2, 1, 0);
            this.layout_btn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_btn.Location = new System.Drawing.Point(0, 0);
            this.layout_btn.Margin = new System.Windows.Forms.Padding(0);
            this.layout_btn.Name = "layout_btn";
            this.layout_btn.RowCount = 1;
            this.layout_btn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_btn.Size = new System.Drawing.Size(225, 30);
            this.layout_btn.TabIndex = 0;
            // 
            // panelBorderColor1
            // 
            this.panelBorderColor1.BorderBottom_ = true;
            this.panelBorderColor1.BorderBottomColor_ = System.Drawing.Color.Black;
            this.panelBorderColor1.BorderBottomSize_ = 1;
            this.panelBorderColor1.BorderLeft_ = true;
            this.panelBorderColor1.BorderLeftColor_ = System.Drawing.Color.Black;
            this.panelBorderColor1.BorderLeftSize_ = 1;
            this.panelBorderColor1.BorderRight_ = true;
            this.panelBorderColor1.BorderRightColor_ = System.Drawing.Color.Black;
            this.panelBorderColor1.BorderRightSize_ = 1;
            this.panelBorderColor1.BorderTop_ = true;
            this.panelBorderColor1.BorderTopColor_ = System.Drawing.Color.Black;
            this.panelBorderColor1.BorderTopSize_ = 1;
            this.panelBorderColor1.Controls.Add(this.btn_record_training);
            this.panelBorderColor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBorderColor1.Location = new System.Drawing.Point(0, 0);
            this.panelBorderColor1.Margin = new System.Windows.Forms.Padding(0);
            this.panelBorderColor1.Name = "panelBorderColor1";
            this.panelBorderColor1.Size = new System.Drawing.Size(112, 30);
            this.panelBorderColor1.TabIndex = 0;
            // 
            // btn_record_training
            // 
            this.btn_record_training.BackColor = System.Drawing.Color.Transparent;
            this.btn_record_training.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_record_training.BackColor_None = System.Drawing.Color.White;
            this.btn_record_training.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_record_training.BorderSize_ = 0;
            this.btn_record_training.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Flat;
            this.btn_record_training.CornerRadius = 0;
            this.btn_record_training.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_record_training.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_record_training.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_record_training.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_record_training.ForeColor_None = System.Drawing.Color.Black;
            this.btn_record_training.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_record_training.Image_Hover = global::UserSoftware.Properties.Resources.btn_play_pressed;
            this.btn_record_training.Image_None = global::UserSoftware.Properties.Resources.btn_play_none;
            this.btn_record_training.Image_Pressed = global::UserSoftware.Properties.Resources.btn_play_pressed;
            this.btn_record_training.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_record_training.ImageSize = new System.Drawing.Size(20, 20);
            this.btn_record_training.Location = new System.Drawing.Point(0, 0);
            this.btn_record_training.Margin = new System.Windows.Forms.Padding(0);
            this.btn_record_training.Name = "btn_record_training";
            this.btn_record_training.Padding = new System.Windows.Forms.Padding(24, 0, 8, 0);
            this.btn_record_training.Size = new System.Drawing.Size(112, 30);
            this.btn_record_training.TabIndex = 18;
            this.btn_record_training.Text_ = "START";
            this.btn_record_training.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_record_training.Click += new System.EventHandler(this.btn_record_training_Click);
            // 
            // panelBorderColor2
            // 
            this.panelBorderColor2.BorderBottom_ = true;
            this.panelBorderColor2.BorderBottomColor_ = System.Drawing.Color.Black;
            this.panelBorderColor2.BorderBottomSize_ = 1;
            this.panelBorderColor2.BorderLeft_ = true;
            this.panelBorderColor2.BorderLeftColor_ = System.Drawing.Color.Black;
            this.panelBorderColor2.BorderLeftSize_ = 1;
            this.panelBorderColor2.BorderRight_ = true;
            this.panelBorderColor2.BorderRightColor_ = System.Drawing.Color.Black;
            this.panelBorderColor2.BorderRightSize_ = 1;
            this.panelBorderColor2.BorderTop_ = true;
            this.panelBorderColor2.BorderTopColor_ = System.Drawing.Color.Black;
            this.panelBorderColor2.BorderTopSize_ = 1;
            this.panelBorderColor2.Controls.Add(this.btn_setup_graph);
            this.panelBorderColor2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBorderColor2.Location = new System.Drawing.Point(112, 0);
            this.panelBorderColor2.Margin = new System.Windows.Forms.Padding(0);
            this.panelBorderColor2.Name = "panelBorderColor2";
            this.panelBorderColor2.Size = new System.Drawing.Size(113, 30);
            this.panelBorderColor2.TabIndex = 1;
            // 
            // btn_setup_graph
            // 
            this.btn_setup_graph.BackColor = System.Drawing.Color.Transparent;
            this.btn_setup_graph.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_setup_graph.BackColor_None = System.Drawing.Color.White;
            this.btn_setup_graph.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_setup_graph.BorderSize_ = 0;
            this.btn_setup_graph.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Flat;
            this.btn_setup_graph.CornerRadius = 0;
            this.btn_setup_graph.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_setup_graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_setup_graph.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_setup_graph.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_setup_graph.ForeColor_None = System.Drawing.Color.Black;
            this.btn_setup_graph.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_setup_graph.Image_Hover = global::UserSoftware.Properties.Resources.btn_setup_pressed;
            this.btn_setup_graph.Image_None = global::UserSoftware.Properties.Resources.btn_setup_none;
            this.btn_setup_graph.Image_Pressed = global::UserSoftware.Properties.Resources.btn_setup_pressed;
            this.btn_setup_graph.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_setup_graph.ImageSize = new System.Drawing.Size(20, 20);
            this.btn_setup_graph.Location = new System.Drawing.Point(0, 0);
            this.btn_setup_graph.Margin = new System.Windows.Forms.Padding(0);
            this.btn_setup_graph.Name = "btn_setup_graph";
            this.btn_setup_graph.Padding = new System.Windows.Forms.Padding(24, 0, 8, 0);
            this.btn_setup_graph.Size = new System.Drawing.Size(113, 30);
            this.btn_setup_graph.TabIndex = 45;
            this.btn_setup_graph.Text_ = "SETUP";
            this.btn_setup_graph.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_setup_graph.Click += new System.EventHandler(this.btn_setup_graph_Click);
            // 
            // panel_btn_commands_not_used
            // 
            this.panel_btn_commands_not_used.Controls.Add(this.chk_not_update_data);
            this.panel_btn_commands_not_used.Controls.Add(this.lbl_rate);
            this.panel_btn_commands_not_used.Controls.Add(this.chk_not_update_graph);
            this.panel_btn_commands_not_used.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_btn_commands_not_used.Location = new System.Drawing.Point(10, 30);
            this.panel_btn_commands_not_used.Margin = new System.Windows.Forms.Padding(0);
            this.panel_btn_commands_not_used.Name = "panel_btn_commands_not_used";
            this.panel_btn_commands_not_used.Size = new System.Drawing.Size(225, 15);
            this.panel_btn_commands_not_used.TabIndex = 52;
            // 
            // chk_not_update_data
            // 
            this.chk_not_update_data.AutoSize = true;
            this.chk_not_update_data.BoxSize = 13;
            this.chk_not_update_data.InnerColor = System.Drawing.SystemColors.ControlText;
            this.chk_not_update_data.Location = new System.Drawing.Point(12, 34);
            this.chk_not_update_data.Name = "chk_not_update_data";
            this.chk_not_update_data.Size = new System.Drawing.Size(107, 17);
            this.chk_not_update_data.TabIndex = 35;
            this.chk_not_update_data.Text = "Not Update Data";
            this.chk_not_update_data.UseVisualStyleBackColor = true;
            this.chk_not_update_data.Visible = false;
            // 
            // lbl_rate
            // 
            this.lbl_rate.AutoSize = true;
            this.lbl_rate.BackColor = System.Drawing.Color.Transparent;
            this.lbl_rate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lbl_rate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_rate.Location = new System.Drawing.Point(133, 17);
            this.lbl_rate.Name = "lbl_rate";
            this.lbl_rate.Size = new System.Drawing.Size(33, 13);
            this.lbl_rate.TabIndex = 33;
            this.lbl_rate.Text = "rate:";
            this.lbl_rate.Visible = false;
            // 
            // chk_not_update_graph
            // 
            this.chk_not_update_graph.AutoSize = true;
            this.chk_not_update_graph.BoxSize = 13;
            this.chk_not_update_graph.InnerColor = System.Drawing.SystemColors.ControlText;
            this.chk_not_update_graph.Location = new System.Drawing.Point(14, 13);
            this.chk_not_update_graph.Name = "chk_not_update_graph";
            this.chk_not_update_graph.Size = new System.Drawing.Size(113, 17);
            this.chk_not_update_graph.TabIndex = 34;
            this.chk_not_update_graph.Text = "Not Update Graph";
            this.chk_not_update_graph.UseVisualStyleBackColor = true;
            this.chk_not_update_graph.Visible = false;
            // 
            // param_oca
            // 
            this.param_oca.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_oca.Location = new System.Drawing.Point(235, 0);
            this.param_oca.Margin = new System.Windows.Forms.Padding(0);
            this.param_oca.Name = "param_oca";
            this.param_oca.Size = new System.Drawing.Size(774, 30);
            this.param_oca.TabIndex = 54;
            // 
            // pn_back
            // 
            this.pn_back.Controls.Add(this.pn_main);
            this.pn_back.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pn_back.Location = new System.Drawing.Point(0, 32);
            this.pn_back.Name = "pn_back";
            this.pn_back.Size = new System.Drawing.Size(1019, 594);
            this.pn_back.TabIndex = 33;
            // 
            // refresh_timer
            // 
            this.refresh_timer.Interval = 250;
            this.refresh_timer.Tick += new System.EventHandler(this.refresh_timer_Tick);
            // 
            // frm_advanced_training
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pn_back);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Name = "frm_advanced_training";
            this.Size = new System.Drawing.Size(1019, 626);
            this.Load += new System.EventHandler(this.frm_advanced_training_Load);
            this.Controls.SetChildIndex(this.pn_back, 0);
            this.pn_main.ResumeLayout(false);
            this.layout_main.ResumeLayout(false);
            this.layout_param_linear.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.layout_graph_linear.ResumeLayout(false);
            this.panel_btn_commands.ResumeLayout(false);
            this.layout_btn.ResumeLayout(false);
            this.panelBorderColor1.ResumeLayout(false);
            this.panelBorderColor2.ResumeLayout(false);
            this.panel_btn_commands_not_used.ResumeLayout(false);
            this.panel_btn_commands_not_used.PerformLayout();
            this.pn_back.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pn_main;
        private System.Windows.Forms.TableLayoutPanel layout_main;
        private System.Windows.Forms.TableLayoutPanel layout_param_linear;
        private cntrl_panel_value param_0;
        private cntrl_panel_value param_1;
        private cntrl_panel_timer param_timer;
        private cntrl_panel_value param_title;
        private System.Windows.Forms.TableLayoutPanel layout_graph_linear;
        private cntrl_panel_blind_panel graphic_linear_title;
        private OxyPlot.WindowsForms.PlotView msgf2_graph;
        private System.Windows.Forms.Panel panel_btn_commands;
        private System.Windows.Forms.TableLayoutPanel layout_btn;
        private Ixrora.SupportLib.WindowsForms.PanelBorderColor panelBorderColor1;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_record_training;
        private Ixrora.SupportLib.WindowsForms.PanelBorderColor panelBorderColor2;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_setup_graph;
        private System.Windows.Forms.Panel panel_btn_commands_not_used;
        private cntrl_panel_oca param_oca;
        private Ixrora.SupportLib.WindowsForms.CheckBoxColor chk_not_update_data;
        private System.Windows.Forms.Label lbl_rate;
        private Ixrora.SupportLib.WindowsForms.CheckBoxColor chk_not_update_graph;
        private System.Windows.Forms.Panel pn_back;
        private cntrl_panel_value param_5;
        private cntrl_panel_value param_2;
        private cntrl_panel_value param_3;
        private cntrl_panel_value param_4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private cntrl_panel_value param_title_2;
        private System.Windows.Forms.Timer refresh_timer;
    }
}
