namespace GreenPower
{
	partial class InstallerForm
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallerForm));
			this.MainProgressBar = new System.Windows.Forms.ProgressBar();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.InstallButton = new System.Windows.Forms.Button();
			this.CancelInstallerButton = new System.Windows.Forms.Button();
			this.MessageLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// MainProgressBar
			// 
			this.MainProgressBar.Location = new System.Drawing.Point(12, 156);
			this.MainProgressBar.Name = "MainProgressBar";
			this.MainProgressBar.Size = new System.Drawing.Size(298, 23);
			this.MainProgressBar.TabIndex = 0;
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.FromArgb(40, 40, 40);
			this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureBox2.Location = new System.Drawing.Point(0, 140);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(319, 10);
			this.pictureBox2.TabIndex = 79;
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(69, 69, 69);
			this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureBox1.ErrorImage = null;
			this.pictureBox1.Image = global::GreenPowerInstaller.Properties.Resources.greenfield_logo_white;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Padding = new System.Windows.Forms.Padding(10, 10, 0, 0);
			this.pictureBox1.Size = new System.Drawing.Size(319, 140);
			this.pictureBox1.TabIndex = 78;
			this.pictureBox1.TabStop = false;
			// 
			// InstallButton
			// 
			this.InstallButton.Font = new System.Drawing.Font("Segoe UI", 12F);
			this.InstallButton.Location = new System.Drawing.Point(12, 198);
			this.InstallButton.Name = "InstallButton";
			this.InstallButton.Size = new System.Drawing.Size(190, 35);
			this.InstallButton.TabIndex = 80;
			this.InstallButton.Text = "Install Latest Version";
			this.InstallButton.UseVisualStyleBackColor = true;
			this.InstallButton.Click += new System.EventHandler(this.InstallButton_Click);
			// 
			// CancelInstallerButton
			// 
			this.CancelInstallerButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelInstallerButton.Font = new System.Drawing.Font("Segoe UI", 12F);
			this.CancelInstallerButton.Location = new System.Drawing.Point(208, 198);
			this.CancelInstallerButton.Name = "CancelInstallerButton";
			this.CancelInstallerButton.Size = new System.Drawing.Size(102, 35);
			this.CancelInstallerButton.TabIndex = 81;
			this.CancelInstallerButton.Text = "Cancel";
			this.CancelInstallerButton.UseVisualStyleBackColor = true;
			this.CancelInstallerButton.Click += new System.EventHandler(this.CancelInstallerButton_Click);
			// 
			// MessageLabel
			// 
			this.MessageLabel.AutoSize = true;
			this.MessageLabel.ForeColor = System.Drawing.SystemColors.AppWorkspace;
			this.MessageLabel.Location = new System.Drawing.Point(12, 182);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(123, 13);
			this.MessageLabel.TabIndex = 82;
			this.MessageLabel.Text = "GreenPower 6 Installer";
			// 
			// InstallerForm
			// 
			this.AcceptButton = this.InstallButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(319, 242);
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.CancelInstallerButton);
			this.Controls.Add(this.InstallButton);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.MainProgressBar);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.Text = "Install GreenPower 6";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.InstallerForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ProgressBar MainProgressBar;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button InstallButton;
		private System.Windows.Forms.Button CancelInstallerButton;
		private System.Windows.Forms.Label MessageLabel;
	}
}
