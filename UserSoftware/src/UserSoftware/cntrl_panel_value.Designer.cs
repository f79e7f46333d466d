namespace UserSoftware
{
    partial class cntrl_panel_value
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
            this.layout = new System.Windows.Forms.TableLayoutPanel();
            this.cel_1 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.cel_3 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.cel_0 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.cel_2 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.layout.SuspendLayout();
            this.SuspendLayout();
            // 
            // layout
            // 
            this.layout.ColumnCount = 4;
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout.Controls.Add(this.cel_1, 1, 0);
            this.layout.Controls.Add(this.cel_3, 3, 0);
            this.layout.Controls.Add(this.cel_0, 0, 0);
            this.layout.Controls.Add(this.cel_2, 2, 0);
            this.layout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout.Location = new System.Drawing.Point(0, 0);
            this.layout.Margin = new System.Windows.Forms.Padding(0);
            this.layout.Name = "layout";
            this.layout.RowCount = 1;
            this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout.Size = new System.Drawing.Size(198, 94);
            this.layout.TabIndex = 1;
            // 
            // cel_1
            // 
            this.cel_1.BorderBottom_ = true;
            this.cel_1.BorderBottomColor_ = System.Drawing.Color.Black;
            this.cel_1.BorderBottomSize_ = 1;
            this.cel_1.BorderLeft_ = true;
            this.cel_1.BorderLeftColor_ = System.Drawing.Color.Black;
            this.cel_1.BorderLeftSize_ = 1;
            this.cel_1.BorderRight_ = true;
            this.cel_1.BorderRightColor_ = System.Drawing.Color.Black;
            this.cel_1.BorderRightSize_ = 1;
            this.cel_1.BorderTop_ = true;
            this.cel_1.BorderTopColor_ = System.Drawing.Color.Black;
            this.cel_1.BorderTopSize_ = 1;
            this.cel_1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cel_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cel_1.Location = new System.Drawing.Point(5, 0);
            this.cel_1.Margin = new System.Windows.Forms.Padding(0);
            this.cel_1.Name = "cel_1";
            this.cel_1.Size = new System.Drawing.Size(110, 94);
            this.cel_1.TabIndex = 3;
            this.cel_1.Text = "Param Name";
            this.cel_1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cel_3
            // 
            this.cel_3.BorderBottom_ = true;
            this.cel_3.BorderBottomColor_ = System.Drawing.Color.Black;
            this.cel_3.BorderBottomSize_ = 1;
            this.cel_3.BorderLeft_ = true;
            this.cel_3.BorderLeftColor_ = System.Drawing.Color.Black;
            this.cel_3.BorderLeftSize_ = 1;
            this.cel_3.BorderRight_ = true;
            this.cel_3.BorderRightColor_ = System.Drawing.Color.Black;
            this.cel_3.BorderRightSize_ = 1;
            this.cel_3.BorderTop_ = true;
            this.cel_3.BorderTopColor_ = System.Drawing.Color.Black;
            this.cel_3.BorderTopSize_ = 1;
            this.cel_3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cel_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cel_3.Location = new System.Drawing.Point(156, 0);
            this.cel_3.Margin = new System.Windows.Forms.Padding(0);
            this.cel_3.Name = "cel_3";
            this.cel_3.Size = new System.Drawing.Size(42, 94);
            this.cel_3.TabIndex = 2;
            this.cel_3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cel_0
            // 
            this.cel_0.BorderBottom_ = true;
            this.cel_0.BorderBottomColor_ = System.Drawing.Color.Black;
            this.cel_0.BorderBottomSize_ = 1;
            this.cel_0.BorderLeft_ = true;
            this.cel_0.BorderLeftColor_ = System.Drawing.Color.Black;
            this.cel_0.BorderLeftSize_ = 1;
            this.cel_0.BorderRight_ = true;
            this.cel_0.BorderRightColor_ = System.Drawing.Color.Black;
            this.cel_0.BorderRightSize_ = 1;
            this.cel_0.BorderTop_ = true;
            this.cel_0.BorderTopColor_ = System.Drawing.Color.Black;
            this.cel_0.BorderTopSize_ = 1;
            this.cel_0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cel_0.Location = new System.Drawing.Point(0, 0);
            this.cel_0.Margin = new System.Windows.Forms.Padding(0);
            this.cel_0.Name = "cel_0";
            this.cel_0.Size = new System.Drawing.Size(5, 94);
            this.cel_0.TabIndex = 0;
            // 
            // cel_2
            // 
            this.cel_2.BorderBottom_ = true;
            this.cel_2.BorderBottomColor_ = System.Drawing.Color.Black;
            this.cel_2.BorderBottomSize_ = 1;
            this.cel_2.BorderLeft_ = true;
            this.cel_2.BorderLeftColor_ = System.Drawing.Color.Black;
            this.cel_2.BorderLeftSize_ = 1;
            this.cel_2.BorderRight_ = true;
            this.cel_2.BorderRightColor_ = System.Drawing.Color.Black;
            this.cel_2.BorderRightSize_ = 1;
            this.cel_2.BorderTop_ = true;
            this.cel_2.BorderTopColor_ = System.Drawing.Color.Black;
            this.cel_2.BorderTopSize_ = 1;
            this.cel_2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cel_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cel_2.Location = new System.Drawing.Point(115, 0);
            this.cel_2.Margin = new System.Windows.Forms.Padding(0);
            this.cel_2.Name = "cel_2";
            this.cel_2.Size = new System.Drawing.Size(41, 94);
            this.cel_2.TabIndex = 1;
            this.cel_2.Text = "kk";
            this.cel_2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cntrl_panel_value
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layout);
            this.Name = "cntrl_panel_value";
            this.Size = new System.Drawing.Size(198, 94);
            this.layout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel layout;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor  cel_0;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor  cel_2;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor  cel_3;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor  cel_1;
    }
}
