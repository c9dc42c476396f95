namespace HyperVDataCollector
{
    partial class MainForm
    {
        private System.Windows.Forms.Button btnCollectData;
        private System.Windows.Forms.Label lblCollectedData;
        private System.Windows.Forms.TextBox txtCollectedData;
        private System.Windows.Forms.GroupBox grpBoxSelectData;
        private System.Windows.Forms.RadioButton rdbtnListOfVirtualMachines;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpbxConnectionData;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblHostName;
        private System.Windows.Forms.TextBox txtHostName;
        private System.Windows.Forms.TextBox txtDomain;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.RadioButton rdbtnOSBasicInformation;
        private System.Windows.Forms.Button btnClose;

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
            this.btnCollectData = new System.Windows.Forms.Button();
            this.lblCollectedData = new System.Windows.Forms.Label();
            this.txtCollectedData = new System.Windows.Forms.TextBox();
            this.grpBoxSelectData = new System.Windows.Forms.GroupBox();
            this.rdbtnOSBasicInformation = new System.Windows.Forms.RadioButton();
            this.rdbtnListOfVirtualMachines = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.grpbxConnectionData = new System.Windows.Forms.GroupBox();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.lblDomain = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblHostName = new System.Windows.Forms.Label();
            this.txtHostName = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpBoxSelectData.SuspendLayout();
            this.grpbxConnectionData.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCollectData
            // 
            this.btnCollectData.Location = new System.Drawing.Point(414, 314);
            this.btnCollectData.Name = "btnCollectData";
            this.btnCollectData.Size = new System.Drawing.Size(75, 23);
            this.btnCollectData.TabIndex = 15;
            this.btnCollectData.Text = "Collect";
            this.btnCollectData.UseVisualStyleBackColor = true;
            this.btnCollectData.Click += new System.EventHandler(this.btnCollectData_Click);
            // 
            // lblCollectedData
            // 
            this.lblCollectedData.AutoSize = true;
            this.lblCollectedData.Location = new System.Drawing.Point(353, 39);
            this.lblCollectedData.Name = "lblCollectedData";
            this.lblCollectedData.Size = new System.Drawing.Size(78, 13);
            this.lblCollectedData.TabIndex = 13;
            this.lblCollectedData.Text = "Collected data:";
            // 
            // txtCollectedData
            // 
            this.txtCollectedData.Location = new System.Drawing.Point(356, 70);
            this.txtCollectedData.Multiline = true;
            this.txtCollectedData.Name = "txtCollectedData";
            this.txtCollectedData.ReadOnly = true;
            this.txtCollectedData.Size = new System.Drawing.Size(249, 217);
            this.txtCollectedData.TabIndex = 12;
            // 
            // grpBoxSelectData
            // 
            this.grpBoxSelectData.Controls.Add(this.rdbtnOSBasicInformation);
            this.grpBoxSelectData.Controls.Add(this.rdbtnListOfVirtualMachines);
            this.grpBoxSelectData.Location = new System.Drawing.Point(73, 215);
            this.grpBoxSelectData.Name = "grpBoxSelectData";
            this.grpBoxSelectData.Size = new System.Drawing.Size(200, 122);
            this.grpBoxSelectData.TabIndex = 14;
            this.grpBoxSelectData.TabStop = false;
            this.grpBoxSelectData.Text = "Select data to collect:";
            // 
            // rdbtnOSBasicInformation
            // 
            this.rdbtnOSBasicInformation.AutoSize = true;
            this.rdbtnOSBasicInformation.Location = new System.Drawing.Point(19, 55);
            this.rdbtnOSBasicInformation.Name = "rdbtnOSBasicInformation";
            this.rdbtnOSBasicInformation.Size = new System.Drawing.Size(122, 17);
            this.rdbtnOSBasicInformation.TabIndex = 6;
            this.rdbtnOSBasicInformation.Text = "OS basic information";
            this.rdbtnOSBasicInformation.UseVisualStyleBackColor = true;
            // 
            // rdbtnListOfVirtualMachines
            // 
            this.rdbtnListOfVirtualMachines.AutoSize = true;
            this.rdbtnListOfVirtualMachines.Checked = true;
            this.rdbtnListOfVirtualMachines.Location = new System.Drawing.Point(19, 29);
            this.rdbtnListOfVirtualMachines.Name = "rdbtnListOfVirtualMachines";
            this.rdbtnListOfVirtualMachines.Size = new System.Drawing.Size(134, 17);
            this.rdbtnListOfVirtualMachines.TabIndex = 5;
            this.rdbtnListOfVirtualMachines.TabStop = true;
            this.rdbtnListOfVirtualMachines.Text = "List of Virtual Machines";
            this.rdbtnListOfVirtualMachines.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(70, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(171, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Collect data from a Hyper-V system";
            // 
            // grpbxConnectionData
            // 
            this.grpbxConnectionData.Controls.Add(this.txtDomain);
            this.grpbxConnectionData.Controls.Add(this.lblDomain);
            this.grpbxConnectionData.Controls.Add(this.txtUserName);
            this.grpbxConnectionData.Controls.Add(this.txtPassword);
            this.grpbxConnectionData.Controls.Add(this.lblUserName);
            this.grpbxConnectionData.Controls.Add(this.lblPassword);
            this.grpbxConnectionData.Controls.Add(this.lblHostName);
            this.grpbxConnectionData.Controls.Add(this.txtHostName);
            this.grpbxConnectionData.Location = new System.Drawing.Point(73, 70);
            this.grpbxConnectionData.Name = "grpbxConnectionData";
            this.grpbxConnectionData.Size = new System.Drawing.Size(201, 139);
            this.grpbxConnectionData.TabIndex = 10;
            this.grpbxConnectionData.TabStop = false;
            this.grpbxConnectionData.Text = "Connection data:";
            // 
            // txtDomain
            // 
            this.txtDomain.Location = new System.Drawing.Point(83, 98);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(100, 20);
            this.txtDomain.TabIndex = 4;
            this.txtDomain.UseSystemPasswordChar = false;
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(16, 101);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(46, 13);
            this.lblDomain.TabIndex = 6;
            this.lblDomain.Text = "Domain:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(83, 46);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(100, 20);
            this.txtUserName.TabIndex = 2;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(83, 72);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(100, 20);
            this.txtPassword.TabIndex = 3;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(16, 49);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(61, 13);
            this.lblUserName.TabIndex = 0;
            this.lblUserName.Text = "User name:";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(16, 75);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 4;
            this.lblPassword.Text = "Password:";
            // 
            // lblHostName
            // 
            this.lblHostName.AutoSize = true;
            this.lblHostName.Location = new System.Drawing.Point(16, 23);
            this.lblHostName.Name = "lblHostName";
            this.lblHostName.Size = new System.Drawing.Size(61, 13);
            this.lblHostName.TabIndex = 2;
            this.lblHostName.Text = "Host name:";
            // 
            // txtHostName
            // 
            this.txtHostName.Location = new System.Drawing.Point(83, 20);
            this.txtHostName.Name = "txtHostName";
            this.txtHostName.Size = new System.Drawing.Size(100, 20);
            this.txtHostName.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(530, 314);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 16;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(674, 377);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnCollectData);
            this.Controls.Add(this.lblCollectedData);
            this.Controls.Add(this.txtCollectedData);
            this.Controls.Add(this.grpBoxSelectData);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.grpbxConnectionData);
            this.Name = "MainForm";
            this.Text = "Hyper-V Manager";
            this.grpBoxSelectData.ResumeLayout(false);
            this.grpBoxSelectData.PerformLayout();
            this.grpbxConnectionData.ResumeLayout(false);
            this.grpbxConnectionData.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
