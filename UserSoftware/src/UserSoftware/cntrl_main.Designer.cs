namespace UserSoftware
{
    partial class cntrl_main
    {
        /// <summary> 
        /// Variable del diseñador necesaria.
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
            this.panel_selected = new System.Windows.Forms.Panel();
            this.picture = new System.Windows.Forms.PictureBox();
            this.buttonFlat1 = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            ((System.ComponentModel.ISupportInitialize)(this.picture)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_selected
            // 
            this.panel_selected.BackColor = System.Drawing.Color.DarkRed;
            this.panel_selected.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_selected.Location = new System.Drawing.Point(0, 0);
            this.panel_selected.Margin = new System.Windows.Forms.Padding(0);
            this.panel_selected.Name = "panel_selected";
            this.panel_selected.Size = new System.Drawing.Size(261, 4);
            this.panel_selected.TabIndex = 39;
            // 
            // picture
            // 
            this.picture.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.picture.Location = new System.Drawing.Point(42, 18);
            this.picture.Margin = new System.Windows.Forms.Padding(0);
            this.picture.Name = "picture";
            this.picture.Size = new System.Drawing.Size(176, 264);
            this.picture.TabIndex = 40;
            this.picture.TabStop = false;
            this.picture.Click += new System.EventHandler(this.picture_Click);
            // 
            // buttonFlat1
            // 
            this.buttonFlat1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonFlat1.BackColor = System.Drawing.Color.Transparent;
            this.buttonFlat1.BackColor_Hover = System.Drawing.Color.Gray;
            this.buttonFlat1.BackColor_None = System.Drawing.Color.White;
            this.buttonFlat1.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.buttonFlat1.BorderSize_ = 0;
            this.buttonFlat1.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.OnOff;
            this.buttonFlat1.CornerRadius = 0;
            this.buttonFlat1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonFlat1.ForeColor_Hover = System.Drawing.Color.White;
            this.buttonFlat1.ForeColor_None = System.Drawing.Color.Black;
            this.buttonFlat1.ForeColor_Pressed = System.Drawing.Color.White;
            this.buttonFlat1.Image_Hover = null;
            this.buttonFlat1.Image_None = null;
            this.buttonFlat1.Image_Pressed = null;
            this.buttonFlat1.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonFlat1.ImageSize = new System.Drawing.Size(176, 274);
            this.buttonFlat1.Location = new System.Drawing.Point(22, 26);
            this.buttonFlat1.Margin = new System.Windows.Forms.Padding(0);
            this.buttonFlat1.Name = "buttonFlat1";
            this.buttonFlat1.Size = new System.Drawing.Size(59, 129);
            this.buttonFlat1.TabIndex = 41;
            this.buttonFlat1.Text_ = null;
            this.buttonFlat1.Visible = false;
            // 
            // cntrl_main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.buttonFlat1);
            this.Controls.Add(this.picture);
            this.Controls.Add(this.panel_selected);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "cntrl_main";
            this.Size = new System.Drawing.Size(261, 282);
            this.Load += new System.EventHandler(this.cntrl_main_Load);
            this.MouseEnter += new System.EventHandler(this.cntrl_main_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.cntrl_main_MouseLeave);
            this.Resize += new System.EventHandler(this.cntrl_main_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.picture)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_selected;
        private System.Windows.Forms.PictureBox picture;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat buttonFlat1;
    }
}
