namespace UserSoftware
{
    partial class cntrl_panel_oca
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.layout = new System.Windows.Forms.TableLayoutPanel();
            this.cel_1 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.cel_0 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.cel_5 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.cel_6 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.cel_2 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.cel_3 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.cel_4 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.cel_7 = new Ixrora.SupportLib.WindowsForms.LabelBorderColor();
            this.layout.SuspendLayout();
            this.SuspendLayout();
            // 
            // layout
            // 
            this.layout.ColumnCount = 8;
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 175F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout.Controls.Add(this.cel_1, 1, 0);
            this.layout.Controls.Add(this.cel_0, 0, 0);
            this.layout.Controls.Add(this.cel_5, 5, 0);
            this.layout.Controls.Add(this.cel_6, 6, 0);
            this.layout.Controls.Add(this.cel_2, 2, 0);
            this.layout.Controls.Add(this.cel_3, 3, 0);
            this.layout.Controls.Add(this.cel_4, 4, 0);
            this.layout.Controls.Add(this.cel_7, 7, 0);
            this.layout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout.Location = new System.Drawing.Point(0, 0);
            this.layout.Margin = new System.Windows.Forms.Padding(0);
            this.layout.Name = "layout";
            this.layout.RowCount = 1;
            this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout.Size = new System.Drawing.Size(831, 51);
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
            this.cel_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.cel_1.Location = new System.Drawing.Point(50, 0);
            this.cel_1.Margin = new System.Windows.Forms.Padding(0);
            this.cel_1.Name = "cel_1";
            this.cel_1.Size = new System.Drawing.Size(175, 51);
            this.cel_1.TabIndex = 3;
            this.cel_1.Text = "Torque\r\nEffectiveness\r\nLeft (%)";
            this.cel_1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this.cel_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cel_0.Location = new System.Drawing.Point(0, 0);
            this.cel_0.Margin = new System.Windows.Forms.Padding(0);
            this.cel_0.Name = "cel_0";
            this.cel_0.Size = new System.Drawing.Size(50, 51);
            this.cel_0.TabIndex = 0;
            this.cel_0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cel_5
            // 
            this.cel_5.BorderBottom_ = true;
            this.cel_5.BorderBottomColor_ = System.Drawing.Color.Black;
            this.cel_5.BorderBottomSize_ = 1;
            this.cel_5.BorderLeft_ = true;
            this.cel_5.BorderLeftColor_ = System.Drawing.Color.Black;
            this.cel_5.BorderLeftSize_ = 1;
            this.cel_5.BorderRight_ = true;
            this.cel_5.BorderRightColor_ = System.Drawing.Color.Black;
            this.cel_5.BorderRightSize_ = 1;
            this.cel_5.BorderTop_ = true;
            this.cel_5.BorderTopColor_ = System.Drawing.Color.Black;
            this.cel_5.BorderTopSize_ = 1;
            this.cel_5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cel_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cel_5.Location = new System.Drawing.Point(525, 0);
            this.cel_5.Margin = new System.Windows.Forms.Padding(0);
            this.cel_5.Name = "cel_5";
            this.cel_5.Size = new System.Drawing.Size(100, 51);
            this.cel_5.TabIndex = 5;
            this.cel_5.Text = "0";
            this.cel_5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cel_6
            // 
            this.cel_6.BorderBottom_ = true;
            this.cel_6.BorderBottomColor_ = System.Drawing.Color.Black;
            this.cel_6.BorderBottomSize_ = 1;
            this.cel_6.BorderLeft_ = true;
            this.cel_6.BorderLeftColor_ = System.Drawing.Color.Black;
            this.cel_6.BorderLeftSize_ = 1;
            this.cel_6.BorderRight_ = true;
            this.cel_6.BorderRightColor_ = System.Drawing.Color.Black;
            this.cel_6.BorderRightSize_ = 1;
            this.cel_6.BorderTop_ = true;
            this.cel_6.BorderTopColor_ = System.Drawing.Color.Black;
            this.cel_6.BorderTopSize_ = 1;
            this.cel_6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cel_6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cel_6.Location = new System.Drawing.Point(625, 0);
            this.cel_6.Margin = new System.Windows.Forms.Padding(0);
            this.cel_6.Name = "cel_6";
            this.cel_6.Size = new System.Drawing.Size(100, 51);
            this.cel_6.TabIndex = 6;
            this.cel_6.Text = "0";
            this.cel_6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this.cel_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cel_2.Location = new System.Drawing.Point(225, 0);
            this.cel_2.Margin = new System.Windows.Forms.Padding(0);
            this.cel_2.Name = "cel_2";
            this.cel_2.Size = new System.Drawing.Size(100, 51);
            this.cel_2.TabIndex = 1;
            this.cel_2.Text = "0";
            this.cel_2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this.cel_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cel_3.Location = new System.Drawing.Point(325, 0);
            this.cel_3.Margin = new System.Windows.Forms.Padding(0);
            this.cel_3.Name = "cel_3";
            this.cel_3.Size = new System.Drawing.Size(100, 51);
            this.cel_3.TabIndex = 7;
            this.cel_3.Text = "0";
            this.cel_3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cel_4
            // 
            this.cel_4.BorderBottom_ = true;
            this.cel_4.BorderBottomColor_ = System.Drawing.Color.Black;
            this.cel_4.BorderBottomSize_ = 1;
            this.cel_4.BorderLeft_ = true;
            this.cel_4.BorderLeftColor_ = System.Drawing.Color.Black;
            this.cel_4.BorderLeftSize_ = 1;
            this.cel_4.BorderRight_ = true;
            this.cel_4.BorderRightColor_ = System.Drawing.Color.Black;
            this.cel_4.BorderRightSize_ = 1;
            this.cel_4.BorderTop_ = true;
            this.cel_4.BorderTopColor_ = System.Drawing.Color.Black;
            this.cel_4.BorderTopSize_ = 1;
            this.cel_4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cel_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cel_4.Location = new System.Drawing.Point(425, 0);
            this.cel_4.Margin = new System.Windows.Forms.Padding(0);
            this.cel_4.Name = "cel_4";
            this.cel_4.Size = new System.Drawing.Size(100, 51);
            this.cel_4.TabIndex = 4;
            this.cel_4.Text = "0";
            this.cel_4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cel_7
            // 
            this.cel_7.BorderBottom_ = true;
            this.cel_7.BorderBottomColor_ = System.Drawing.Color.Black;
            this.cel_7.BorderBottomSize_ = 1;
            this.cel_7.BorderLeft_ = true;
            this.cel_7.BorderLeftColor_ = System.Drawing.Color.Black;
            this.cel_7.BorderLeftSize_ = 1;
            this.cel_7.BorderRight_ = true;
            this.cel_7.BorderRightColor_ = System.Drawing.Color.Black;
            this.cel_7.BorderRightSize_ = 1;
            this.cel_7.BorderTop_ = true;
            this.cel_7.BorderTopColor_ = System.Drawing.Color.Black;
            this.cel_7.BorderTopSize_ = 1;
            this.cel_7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cel_7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cel_7.Location = new System.Drawing.Point(725, 0);
            this.cel_7.Margin = new System.Windows.Forms.Padding(0);
            this.cel_7.Name = "cel_7";
            this.cel_7.Size = new System.Drawing.Size(106, 51);
            this.cel_7.TabIndex = 8;
            this.cel_7.Text = "0";
            this.cel_7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cntrl_panel_oca
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layout);
            this.Name = "cntrl_panel_oca";
            this.Size = new System.Drawing.Size(831, 51);
            this.layout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel layout;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor cel_0;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor cel_2;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor cel_1;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor cel_5;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor cel_6;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor cel_3;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor cel_4;
        private Ixrora.SupportLib.WindowsForms.LabelBorderColor cel_7;
    }
}
