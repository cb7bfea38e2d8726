namespace APX_Radio_Xtractor
{
    partial class Form1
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.LogFolderTextBox = new System.Windows.Forms.TextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.BrowseButton = new System.Windows.Forms.Button();
            this.ConnectButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.radioTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aPXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xTSXTLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.radioConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.masterClearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.armResetCaptureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disarmResetCaptureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forceCaptureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IPselectToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.autoIPSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forceCaptureImmedToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dynCmdToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.CurrentTaskprogressBar = new System.Windows.Forms.ProgressBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.AutoStartCheckBox1 = new System.Windows.Forms.CheckBox();
            this.routeDeleteCheckBox1 = new System.Windows.Forms.CheckBox();
            this.startbutton = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ipAddressGroupBox = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.IpAddressTextBox = new System.Windows.Forms.TextBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.ipAddressGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // LogFolderTextBox
            // 
            this.LogFolderTextBox.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.LogFolderTextBox.Location = new System.Drawing.Point(6, 22);
            this.LogFolderTextBox.Name = "LogFolderTextBox";
            this.LogFolderTextBox.ReadOnly = true;
            this.LogFolderTextBox.Size = new System.Drawing.Size(302, 20);
            this.LogFolderTextBox.TabIndex = 0;
            // 
            // BrowseButton
            // 
            this.BrowseButton.Location = new System.Drawing.Point(330, 20);
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.Size = new System.Drawing.Size(69, 23);
            this.BrowseButton.TabIndex = 1;
            this.BrowseButton.Text = "&Browse";
            this.BrowseButton.UseVisualStyleBackColor = true;
            this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // ConnectButton
            // 
            this.ConnectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ConnectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConnectButton.Location = new System.Drawing.Point(12, 301);
            this.ConnectButton.Name = "ConnectButton";
            this.ConnectButton.Size = new System.Drawing.Size(108, 32);
            this.ConnectButton.TabIndex = 6;
            this.ConnectButton.Text = "&Connect";
            this.ConnectButton.UseVisualStyleBackColor = true;
            this.ConnectButton.Click += new System.EventHandler(this.ConnectButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.LogFolderTextBox);
            this.groupBox2.Controls.Add(this.BrowseButton);
            this.groupBox2.Location = new System.Drawing.Point(14, 35);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(470, 61);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Log File Save Location";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.radioTypeToolStripMenuItem,
            this.radioConfigurationToolStripMenuItem,
            this.IPselectToolStripMenuItem1,
            this.dynCmdToolStripMenuItem1,
            this.forceCaptureImmedToolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(520, 24);
            this.menuStrip1.TabIndex = 11;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // radioTypeToolStripMenuItem
            // 
            this.radioTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aPXToolStripMenuItem,
            this.xTSXTLToolStripMenuItem});
            this.radioTypeToolStripMenuItem.Name = "radioTypeToolStripMenuItem";
            this.radioTypeToolStripMenuItem.Size = new System.Drawing.Size(78, 20);
            this.radioTypeToolStripMenuItem.Text = "Radio &Type";
            // 
            // aPXToolStripMenuItem
            // 
            this.aPXToolStripMenuItem.Checked = true;
            this.aPXToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.aPXToolStripMenuItem.Name = "aPXToolStripMenuItem";
            this.aPXToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.aPXToolStripMenuItem.Text = "&APX";
            this.aPXToolStripMenuItem.Click += new System.EventHandler(this.radioTypeToolStripMenuItem_Click);
            // 
            // xTSXTLToolStripMenuItem
            // 
            this.xTSXTLToolStripMenuItem.Name = "xTSXTLToolStripMenuItem";
            this.xTSXTLToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.xTSXTLToolStripMenuItem.Text = "&XTS/XTL";
            this.xTSXTLToolStripMenuItem.Click += new System.EventHandler(this.radioTypeToolStripMenuItem_Click);
            // 
            // radioConfigurationToolStripMenuItem
            // 
            this.radioConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.masterClearToolStripMenuItem,
            this.armResetCaptureToolStripMenuItem,
            this.disarmResetCaptureToolStripMenuItem,
            this.forceCaptureToolStripMenuItem});
            this.radioConfigurationToolStripMenuItem.Name = "radioConfigurationToolStripMenuItem";
            this.radioConfigurationToolStripMenuItem.Size = new System.Drawing.Size(126, 20);
            this.radioConfigurationToolStripMenuItem.Text = "&Radio Configuration";
            // 
            // masterClearToolStripMenuItem
            // 
            this.masterClearToolStripMenuItem.Name = "masterClearToolStripMenuItem";
            this.masterClearToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.masterClearToolStripMenuItem.Text = "Master Clear";
            this.masterClearToolStripMenuItem.Visible = false;
            this.masterClearToolStripMenuItem.Click += new System.EventHandler(this.allToolStripMenuItem_Click);
            // 
            // armResetCaptureToolStripMenuItem
            // 
            this.armResetCaptureToolStripMenuItem.Name = "armResetCaptureToolStripMenuItem";
            this.armResetCaptureToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.armResetCaptureToolStripMenuItem.Text = "Arm Reset Capture";
            this.armResetCaptureToolStripMenuItem.Visible = false;
            this.armResetCaptureToolStripMenuItem.Click += new System.EventHandler(this.allToolStripMenuItem_Click);
            // 
            // disarmResetCaptureToolStripMenuItem
            // 
            this.disarmResetCaptureToolStripMenuItem.Name = "disarmResetCaptureToolStripMenuItem";
            this.disarmResetCaptureToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.disarmResetCaptureToolStripMenuItem.Text = "Disarm Reset Capture";
            this.disarmResetCaptureToolStripMenuItem.Visible = false;
            this.disarmResetCaptureToolStripMenuItem.Click += new System.EventHandler(this.allToolStripMenuItem_Click);
            // 
            // forceCaptureToolStripMenuItem
            // 
            this.forceCaptureToolStripMenuItem.Name = "forceCaptureToolStripMenuItem";
            this.forceCaptureToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.forceCaptureToolStripMenuItem.Text = "Force Capture";
            this.forceCaptureToolStripMenuItem.Visible = false;
            this.forceCaptureToolStripMenuItem.Click += new System.EventHandler(this.allToolStripMenuItem_Click);
            // 
            // IPselectToolStripMenuItem1
            // 
            this.IPselectToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoIPSelectionToolStripMenuItem});
            this.IPselectToolStripMenuItem1.Name = "IPselectToolStripMenuItem1";
            this.IPselectToolStripMenuItem1.Size = new System.Drawing.Size(63, 20);
            this.IPselectToolStripMenuItem1.Text = "IP Select";
            // 
            // autoIPSelectionToolStripMenuItem
            // 
            this.autoIPSelectionToolStripMenuItem.Checked = true;
            this.autoIPSelectionToolStripMenuItem.CheckOnClick = true;
            this.autoIPSelectionToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoIPSelectionToolStripMenuItem.Name = "autoIPSelectionToolStripMenuItem";
            this.autoIPSelectionToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.autoIPSelectionToolStripMenuItem.Text = "Auto IP Selection";
            this.autoIPSelectionToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.autoIPSelectionToolStripMenuItem_CheckStateChanged);
            // 
            // forceCaptureImmedToolStripMenuItem1
            // 
            this.forceCaptureImmedToolStripMenuItem1.Enabled = false;
            this.forceCaptureImmedToolStripMenuItem1.Name = "forceCaptureImmedToolStripMenuItem1";
            this.forceCaptureImmedToolStripMenuItem1.Size = new System.Drawing.Size(93, 20);
            this.forceCaptureImmedToolStripMenuItem1.Text = "Force Capture";
            this.forceCaptureImmedToolStripMenuItem1.Visible = false;
            this.forceCaptureImmedToolStripMenuItem1.Click += new System.EventHandler(this.forceCaptureImmedToolStripMenuItem_Click);
            // 
            // dynCmdToolStripMenuItem1
            // 
            this.dynCmdToolStripMenuItem1.Enabled = false;
            this.dynCmdToolStripMenuItem1.Name = "dynCmdToolStripMenuItem1";
            this.dynCmdToolStripMenuItem1.Size = new System.Drawing.Size(81, 20);
            this.dynCmdToolStripMenuItem1.Text = "&Commands";
            this.dynCmdToolStripMenuItem1.ToolTipText = "Commands on this menu can be sent once logging has been initiated via the Start Log button.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 221);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Current Task Progress";
            // 
            // CurrentTaskprogressBar
            // 
            this.CurrentTaskprogressBar.BackColor = System.Drawing.SystemColors.Highlight;
            this.CurrentTaskprogressBar.Location = new System.Drawing.Point(14, 237);
            this.CurrentTaskprogressBar.Name = "CurrentTaskprogressBar";
            this.CurrentTaskprogressBar.Size = new System.Drawing.Size(470, 23);
            this.CurrentTaskprogressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.CurrentTaskprogressBar.TabIndex = 13;
            // 
            // AutoStartCheckBox1
            // 
            this.AutoStartCheckBox1.AutoSize = true;
            this.AutoStartCheckBox1.Location = new System.Drawing.Point(244, 28);
            this.AutoStartCheckBox1.Name = "AutoStartCheckBox1";
            this.AutoStartCheckBox1.Size = new System.Drawing.Size(125, 17);
            this.AutoStartCheckBox1.TabIndex = 17;
            this.AutoStartCheckBox1.Text = "Auto Detect Enabled";
            this.toolTip1.SetToolTip(this.AutoStartCheckBox1, "Check to enable auto detection of an APX radio connection. \r\nRadio will be automatically detected when connected/powered on.\r\nUncheck to disable as well as stopping any current process.");
            this.AutoStartCheckBox1.UseVisualStyleBackColor = true;
            this.AutoStartCheckBox1.CheckedChanged += new System.EventHandler(this.AutoStartCheckBox1_CheckedChanged);
            // 
            // routeDeleteCheckBox1
            // 
            this.routeDeleteCheckBox1.AutoSize = true;
            this.routeDeleteCheckBox1.Location = new System.Drawing.Point(44, 28);
            this.routeDeleteCheckBox1.Name = "routeDeleteCheckBox1";
            this.routeDeleteCheckBox1.Size = new System.Drawing.Size(114, 17);
            this.routeDeleteCheckBox1.TabIndex = 18;
            this.routeDeleteCheckBox1.Text = "Auto Route Delete";
            this.toolTip1.SetToolTip(this.routeDeleteCheckBox1, "User Must be an Admin on this computer to use Route Delete.\r\n\r\nCheck to enable deleting the APX radio's IP from the PC's default\r\n route table. Used to reduce PC to radio IP broadcast traffic.");
            this.routeDeleteCheckBox1.UseVisualStyleBackColor = true;
            // 
            // startbutton
            // 
            this.startbutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.startbutton.Enabled = false;
            this.startbutton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.startbutton.Location = new System.Drawing.Point(126, 301);
            this.startbutton.Name = "startbutton";
            this.startbutton.Size = new System.Drawing.Size(108, 32);
            this.startbutton.TabIndex = 14;
            this.startbutton.Text = "&Start Log";
            this.startbutton.UseVisualStyleBackColor = true;
            this.startbutton.Click += new System.EventHandler(this.startbutton_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 344);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(520, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 15;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(39, 17);
            this.toolStripStatusLabel1.Text = "Ready";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Enabled = false;
            this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Location = new System.Drawing.Point(400, 301);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(108, 32);
            this.cancelButton.TabIndex = 16;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.AutoStartCheckBox1);
            this.groupBox1.Controls.Add(this.routeDeleteCheckBox1);
            this.groupBox1.Location = new System.Drawing.Point(14, 156);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(470, 51);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Radio Auto Detect Settings (APX only)";
            // 
            // ipAddressGroupBox
            // 
            this.ipAddressGroupBox.Controls.Add(this.label2);
            this.ipAddressGroupBox.Controls.Add(this.IpAddressTextBox);
            this.ipAddressGroupBox.Enabled = false;
            this.ipAddressGroupBox.Location = new System.Drawing.Point(20, 103);
            this.ipAddressGroupBox.Name = "ipAddressGroupBox";
            this.ipAddressGroupBox.Size = new System.Drawing.Size(464, 47);
            this.ipAddressGroupBox.TabIndex = 20;
            this.ipAddressGroupBox.TabStop = false;
            this.ipAddressGroupBox.Text = "IP Selection ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "IP Address: ";
            // 
            // IpAddressTextBox
            // 
            this.IpAddressTextBox.Location = new System.Drawing.Point(89, 17);
            this.IpAddressTextBox.Name = "IpAddressTextBox";
            this.IpAddressTextBox.Size = new System.Drawing.Size(131, 20);
            this.IpAddressTextBox.TabIndex = 0;
            this.IpAddressTextBox.Text = "192.168.128.1";
            this.IpAddressTextBox.TextChanged += new System.EventHandler(this.IpAddressTextBox_TextChanged);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 366);
            this.Controls.Add(this.ipAddressGroupBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.startbutton);
            this.Controls.Add(this.CurrentTaskprogressBar);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.ConnectButton);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ipAddressGroupBox.ResumeLayout(false);
            this.ipAddressGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox LogFolderTextBox;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button BrowseButton;
        private System.Windows.Forms.Button ConnectButton;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar CurrentTaskprogressBar;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem radioConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem masterClearToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem armResetCaptureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disarmResetCaptureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem forceCaptureToolStripMenuItem;
        private System.Windows.Forms.Button startbutton;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ToolStripMenuItem dynCmdToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem radioTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aPXToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem xTSXTLToolStripMenuItem;
        private System.Windows.Forms.CheckBox AutoStartCheckBox1;
        private System.Windows.Forms.CheckBox routeDeleteCheckBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolStripMenuItem IPselectToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem autoIPSelectionToolStripMenuItem;
        private System.Windows.Forms.GroupBox ipAddressGroupBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox IpAddressTextBox;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ToolStripMenuItem forceCaptureImmedToolStripMenuItem1;
    }
}
