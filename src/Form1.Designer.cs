namespace Net_Speed_Checker
{
    partial class Form1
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.downloadLabel = new System.Windows.Forms.Label();
            this.uploadLabel = new System.Windows.Forms.Label();
            this.usageLabel = new System.Windows.Forms.Label();
            this.notifiCheckBox = new System.Windows.Forms.CheckBox();
            this.limitLabel = new System.Windows.Forms.Label();
            this.limitUpDown = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.limitUpDown)).BeginInit();
            this.SuspendLayout();
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.downloadLabel.AutoSize = true;
            this.downloadLabel.Location = new System.Drawing.Point(12, 12);
            this.downloadLabel.Name = "downloadLabel";
            this.downloadLabel.Text = "Download: 0.00 KB/s";
            this.uploadLabel.AutoSize = true;
            this.uploadLabel.Location = new System.Drawing.Point(12, 37);
            this.uploadLabel.Name = "uploadLabel";
            this.uploadLabel.Text = "Upload: 0.00 KB/s";
            this.usageLabel.AutoSize = true;
            this.usageLabel.Location = new System.Drawing.Point(12, 62);
            this.usageLabel.Name = "usageLabel";
            this.usageLabel.Text = "Today's usage: 0.00 MB";
            this.notifiCheckBox.AutoSize = true;
            this.notifiCheckBox.Location = new System.Drawing.Point(15, 90);
            this.notifiCheckBox.Name = "notifiCheckBox";
            this.notifiCheckBox.Text = "Notifications";
            this.notifiCheckBox.CheckedChanged += new System.EventHandler(this.notifiCheckBox_CheckedChanged);
            this.limitLabel.AutoSize = true;
            this.limitLabel.Location = new System.Drawing.Point(12, 122);
            this.limitLabel.Name = "limitLabel";
            this.limitLabel.Text = "Daily limit (MB, 0 = none):";
            this.limitUpDown.Location = new System.Drawing.Point(170, 120);
            this.limitUpDown.Maximum = new decimal(new int[] { 1048576, 0, 0, 0 });
            this.limitUpDown.Name = "limitUpDown";
            this.limitUpDown.Size = new System.Drawing.Size(90, 20);
            this.limitUpDown.ValueChanged += new System.EventHandler(this.limitUpDown_ValueChanged);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 155);
            this.Controls.Add(this.downloadLabel);
            this.Controls.Add(this.uploadLabel);
            this.Controls.Add(this.usageLabel);
            this.Controls.Add(this.notifiCheckBox);
            this.Controls.Add(this.limitLabel);
            this.Controls.Add(this.limitUpDown);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Net Speed Checker";
            ((System.ComponentModel.ISupportInitialize)(this.limitUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer timer1;
        internal System.Windows.Forms.Label downloadLabel;
        internal System.Windows.Forms.Label uploadLabel;
        internal System.Windows.Forms.Label usageLabel;
        internal System.Windows.Forms.CheckBox notifiCheckBox;
        private System.Windows.Forms.Label limitLabel;
        internal System.Windows.Forms.NumericUpDown limitUpDown;
    }
}
