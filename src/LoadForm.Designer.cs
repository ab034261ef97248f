namespace FullRead
{
    partial class LoadForm
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Label loadlabel;
        public System.Windows.Forms.PictureBox loadingico;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadForm));
            this.loadingico = new System.Windows.Forms.PictureBox();
            this.loadlabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.loadingico)).BeginInit();
            this.SuspendLayout();
            // 
            // loadingico
            // 
            this.loadingico.Image = ((System.Drawing.Image)(resources.GetObject("loadingico.Image")));
            this.loadingico.Location = new System.Drawing.Point(20, 10);
            this.loadingico.Margin = new System.Windows.Forms.Padding(0);
            this.loadingico.Name = "loadingico";
            this.loadingico.Size = new System.Drawing.Size(32, 32);
            this.loadingico.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.loadingico.TabIndex = 0;
            this.loadingico.TabStop = false;
            // 
            // loadlabel
            // 
            this.loadlabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.loadlabel.AutoSize = true;
            this.loadlabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.loadlabel.Location = new System.Drawing.Point(61, 20);
            this.loadlabel.Margin = new System.Windows.Forms.Padding(0);
            this.loadlabel.MaximumSize = new System.Drawing.Size(550, 300);
            this.loadlabel.Name = "loadlabel";
            this.loadlabel.Size = new System.Drawing.Size(53, 12);
            this.loadlabel.TabIndex = 1;
            this.loadlabel.Text = "加载信息";
            // 
            // LoadForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(294, 52);
            this.ControlBox = false;
            this.Controls.Add(this.loadlabel);
            this.Controls.Add(this.loadingico);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(600, 500);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 80);
            this.Name = "LoadForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "信息提示";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoadForm_FormClosing);
            this.Load += new System.EventHandler(this.LoadForm_Load);
            this.VisibleChanged += new System.EventHandler(this.LoadForm_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.loadingico)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
