namespace UserSoftware
{
    partial class frm_about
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
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "row0",
            "text1"}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "row1",
            "text2"}, -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_about));
            this.panel_picture_product = new System.Windows.Forms.Panel();
            this.picture_product = new System.Windows.Forms.PictureBox();
            this.lbl_based_on = new System.Windows.Forms.Label();
            this.btn_see_license = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.listview_component = new System.Windows.Forms.ListView();
            this.column_name = new System.Windows.Forms.ColumnHeader();
            this.column_version = new System.Windows.Forms.ColumnHeader();
            this.column_license = new System.Windows.Forms.ColumnHeader();
            this.lbl_copyright = new System.Windows.Forms.Label();
            this.btn_close = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.lbl_disclaim = new System.Windows.Forms.Label();
            this.lbl_caption = new System.Windows.Forms.Label();
            this.panel_picture_product.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture_product)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_picture_product
            // 
            this.panel_picture_product.Controls.Add(this.picture_product);
            this.panel_picture_product.Location = new System.Drawing.Point(1, 1);
            this.panel_picture_product.Name = "panel_picture_product";
            this.panel_picture_product.Size = new System.Drawing.Size(632, 84);
            this.panel_picture_product.TabIndex = 40;
            // 
            // picture_product
            // 
            this.picture_product.Image = global::UserSoftware.Properties.Resources.logo_product_INpower;
            this.picture_product.Location = new System.Drawing.Point(173, 14);
            this.picture_product.Name = "picture_product";
            this.picture_product.Size = new System.Drawing.Size(286, 54);
            this.picture_product.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picture_product.TabIndex = 18;
            this.picture_product.TabStop = false;
            // 
            // lbl_based_on
            // 
            this.lbl_based_on.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_based_on.Location = new System.Drawing.Point(96, 322);
            this.lbl_based_on.Name = "lbl_based_on";
            this.lbl_based_on.Size = new System.Drawing.Size(432, 27);
            this.lbl_based_on.TabIndex = 39;
            this.lbl_based_on.Text = "Based on the following components:";
            this.lbl_based_on.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_see_license
            // 
            this.btn_see_license.BackColor = System.Drawing.Color.Transparent;
            this.btn_see_license.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_see_license.BackColor_None = System.Drawing.Color.White;
            this.btn_see_license.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_see_license.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Rounded;
            this.btn_see_license.CornerRadius = 0;
            this.btn_see_license.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_see_license.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.btn_see_license.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_see_license.ForeColor_None = System.Drawing.Color.Black;
            this.btn_see_license.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_see_license.Image_Hover = null;
            this.btn_see_license.Image_None = null;
            this.btn_see_license.Image_Pressed = null;
            this.btn_see_license.Location = new System.Drawing.Point(475, 399);
            this.btn_see_license.Name = "btn_see_license";
            this.btn_see_license.Size = new System.Drawing.Size(83, 41);
            this.btn_see_license.TabIndex = 38;
            this.btn_see_license.Text_ = "See License";
            this.btn_see_license.Click += new System.EventHandler(this.btn_see_license_Click);
            // 
            // listview_component
            // 
            this.listview_component.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.column_name,
            this.column_version,
            this.column_license});
            this.listview_component.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.listview_component.FullRowSelect = true;
            this.listview_component.HideSelection = false;
            this.listview_component.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.listview_component.Location = new System.Drawing.Point(164, 359);
            this.listview_component.MultiSelect = false;
            this.listview_component.Name = "listview_component";
            this.listview_component.Size = new System.Drawing.Size(297, 122);
            this.listview_component.TabIndex = 37;
            this.listview_component.UseCompatibleStateImageBehavior = false;
            this.listview_component.View = System.Windows.Forms.View.Details;
            // 
            // column_name
            // 
            this.column_name.Text = "Name";
            this.column_name.Width = 171;
            // 
            // column_version
            // 
            this.column_version.Text = "Version";
            this.column_version.Width = 102;
            // 
            // column_license
            // 
            this.column_license.Text = "License";
            this.column_license.Width = 6;
            // 
            // lbl_copyright
            // 
            this.lbl_copyright.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_copyright.Location = new System.Drawing.Point(99, 145);
            this.lbl_copyright.Name = "lbl_copyright";
            this.lbl_copyright.Size = new System.Drawing.Size(429, 32);
            this.lbl_copyright.TabIndex = 36;
            this.lbl_copyright.Text = "Caption";
            this.lbl_copyright.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btn_close
            // 
            this.btn_close.BackColor = System.Drawing.Color.Transparent;
            this.btn_close.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_close.BackColor_None = System.Drawing.Color.White;
            this.btn_close.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_close.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.Rounded;
            this.btn_close.CornerRadius = 0;
            this.btn_close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_close.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.btn_close.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_close.ForeColor_None = System.Drawing.Color.Black;
            this.btn_close.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_close.Image_Hover = null;
            this.btn_close.Image_None = null;
            this.btn_close.Image_Pressed = null;
            this.btn_close.Location = new System.Drawing.Point(272, 497);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(83, 41);
            this.btn_close.TabIndex = 34;
            this.btn_close.Text_ = "Close";
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // lbl_disclaim
            // 
            this.lbl_disclaim.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_disclaim.Location = new System.Drawing.Point(96, 183);
            this.lbl_disclaim.Name = "lbl_disclaim";
            this.lbl_disclaim.Size = new System.Drawing.Size(432, 138);
            this.lbl_disclaim.TabIndex = 35;
            this.lbl_disclaim.Text = resources.GetString("lbl_disclaim.Text");
            this.lbl_disclaim.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbl_caption
            // 
            this.lbl_caption.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_caption.Location = new System.Drawing.Point(77, 103);
            this.lbl_caption.Name = "lbl_caption";
            this.lbl_caption.Size = new System.Drawing.Size(470, 32);
            this.lbl_caption.TabIndex = 33;
            this.lbl_caption.Text = "Caption";
            this.lbl_caption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frm_about
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btn_close;
            this.ClientSize = new System.Drawing.Size(633, 552);
            this.Controls.Add(this.panel_picture_product);
            this.Controls.Add(this.lbl_based_on);
            this.Controls.Add(this.btn_see_license);
            this.Controls.Add(this.listview_component);
            this.Controls.Add(this.lbl_copyright);
            this.Controls.Add(this.btn_close);
            this.Controls.Add(this.lbl_disclaim);
            this.Controls.Add(this.lbl_caption);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_about";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.frm_about_Load);
            this.panel_picture_product.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picture_product)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_picture_product;
        private System.Windows.Forms.PictureBox picture_product;
        private System.Windows.Forms.Label lbl_based_on;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_see_license;
        private System.Windows.Forms.ListView listview_component;
        private System.Windows.Forms.ColumnHeader column_name;
        private System.Windows.Forms.ColumnHeader column_version;
        private System.Windows.Forms.ColumnHeader column_license;
        private System.Windows.Forms.Label lbl_copyright;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_close;
        private System.Windows.Forms.Label lbl_disclaim;
        private System.Windows.Forms.Label lbl_caption;
    }
}
