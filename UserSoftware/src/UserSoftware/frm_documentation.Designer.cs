namespace UserSoftware
{
    partial class frm_documentation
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
            this.picture_back = new System.Windows.Forms.PictureBox();
            this.link_label = new System.Windows.Forms.LinkLabel();
            this.lbl_documentation_available = new System.Windows.Forms.Label();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.pn_main = new System.Windows.Forms.Panel();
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
            // link_label
            // 
            this.link_label.AutoSize = true;
            this.link_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.link_label.LinkColor = System.Drawing.Color.RoyalBlue;
            this.link_label.Location = new System.Drawing.Point(132, 65);
            this.link_label.Name = "link_label";
            this.link_label.Size = new System.Drawing.Size(237, 20);
            this.link_label.TabIndex = 2;
            this.link_label.TabStop = true;
            this.link_label.Tag = "http://docs.example/";
            this.link_label.Text = "http://docs.example/";
            this.link_label.Visible = false;
            this.link_label.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // lbl_documentation_available
            // 
            this.lbl_documentation_available.AutoSize = true;
            this.lbl_documentation_available.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_documentation_available.ForeColor = System.Drawing.Color.Black;
            this.lbl_documentation_available.Location = new System.Drawing.Point(101, 27);
            this.lbl_documentation_available.Name = "lbl_documentation_available";
            this.lbl_documentation_available.Size = new System.Drawing.Size(319, 20);
            this.lbl_documentation_available.TabIndex = 1;
            this.lbl_documentation_available.Text = "DOCUMENTATION IS AVAILABLE AT:";
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(23, 285);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(472, 231);
            this.richTextBox1.TabIndex = 5;
            this.richTextBox1.Text = "";
            this.richTextBox1.Visible = false;
            // 
            // pn_main
            // 
            this.pn_main.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pn_main.BackColor = System.Drawing.Color.White;
            this.pn_main.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pn_main.Controls.Add(this.richTextBox1);
            this.pn_main.Controls.Add(this.lbl_documentation_available);
            this.pn_main.Controls.Add(this.link_label);
            this.pn_main.Location = new System.Drawing.Point(208, 172);
            this.pn_main.Name = "pn_main";
            this.pn_main.Size = new System.Drawing.Size(603, 296);
            this.pn_main.TabIndex = 33;
            // 
            // frm_documentation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pn_main);
            this.Controls.Add(this.picture_back);
            this.Name = "frm_documentation";
            this.Size = new System.Drawing.Size(1019, 641);
            this.Load += new System.EventHandler(this.frm_documentation_Load);
            this.Controls.SetChildIndex(this.picture_back, 0);
            this.Controls.SetChildIndex(this.pn_main, 0);
            ((System.ComponentModel.ISupportInitialize)(this.picture_back)).EndInit();
            this.pn_main.ResumeLayout(false);
            this.pn_main.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox picture_back;
        private System.Windows.Forms.LinkLabel link_label;
        private System.Windows.Forms.Label lbl_documentation_available;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Panel pn_main;
    }
}
