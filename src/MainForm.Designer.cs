namespace FIXCap
{
    partial class MainForm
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
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblDevice = new System.Windows.Forms.Label();
            this.cmbDevice = new System.Windows.Forms.ComboBox();
            this.lblPorts = new System.Windows.Forms.Label();
            this.txtPorts = new System.Windows.Forms.TextBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.lvMessages = new System.Windows.Forms.ListView();
            this.lvFields = new System.Windows.Forms.ListView();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblCydeliaMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.colDirection = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colSrcIp = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colSrcPort = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colSrcHost = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colDstIp = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colDstPort = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colDstHost = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colNetworkTime = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colFIXTime = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colDelay = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colMessage = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colTag = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colValue = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colValueDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.pnlTop.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblDevice);
            this.pnlTop.Controls.Add(this.cmbDevice);
            this.pnlTop.Controls.Add(this.lblPorts);
            this.pnlTop.Controls.Add(this.txtPorts);
            this.pnlTop.Controls.Add(this.btnStart);
            this.pnlTop.Controls.Add(this.btnStop);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1000, 40);
            this.pnlTop.TabIndex = 0;
            // 
            // lblDevice
            // 
            this.lblDevice.AutoSize = true;
            this.lblDevice.Location = new System.Drawing.Point(12, 13);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new System.Drawing.Size(41, 13);
            this.lblDevice.TabIndex = 0;
            this.lblDevice.Text = "Device";
            // 
            // cmbDevice
            // 
            this.cmbDevice.Location = new System.Drawing.Point(60, 9);
            this.cmbDevice.Name = "cmbDevice";
            this.cmbDevice.Size = new System.Drawing.Size(400, 21);
            this.cmbDevice.TabIndex = 1;
            // 
            // lblPorts
            // 
            this.lblPorts.AutoSize = true;
            this.lblPorts.Location = new System.Drawing.Point(475, 13);
            this.lblPorts.Name = "lblPorts";
            this.lblPorts.Size = new System.Drawing.Size(165, 13);
            this.lblPorts.TabIndex = 2;
            this.lblPorts.Text = "Ports (comma list, empty for all)";
            // 
            // txtPorts
            // 
            this.txtPorts.Location = new System.Drawing.Point(645, 9);
            this.txtPorts.Name = "txtPorts";
            this.txtPorts.Size = new System.Drawing.Size(150, 20);
            this.txtPorts.TabIndex = 3;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(810, 8);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 4;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(895, 8);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 5;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // lvMessages
            // 
            this.lvMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDirection,
            this.colSrcIp,
            this.colSrcPort,
            this.colSrcHost,
            this.colDstIp,
            this.colDstPort,
            this.colDstHost,
            this.colNetworkTime,
            this.colFIXTime,
            this.colDelay,
            this.colDescription,
            this.colMessage});
            this.lvMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvMessages.FullRowSelect = true;
            this.lvMessages.HideSelection = false;
            this.lvMessages.Location = new System.Drawing.Point(0, 40);
            this.lvMessages.MultiSelect = false;
            this.lvMessages.Name = "lvMessages";
            this.lvMessages.Size = new System.Drawing.Size(1000, 418);
            this.lvMessages.TabIndex = 1;
            this.lvMessages.UseCompatibleStateImageBehavior = false;
            this.lvMessages.View = System.Windows.Forms.View.Details;
            this.lvMessages.SelectedIndexChanged += new System.EventHandler(this.lvMessages_SelectedIndexChanged);
            // 
            // colDirection
            // 
            this.colDirection.Text = "Direction";
            this.colDirection.Width = 70;
            // 
            // colSrcIp
            // 
            this.colSrcIp.Text = "Source IP";
            this.colSrcIp.Width = 90;
            // 
            // colSrcPort
            // 
            this.colSrcPort.Text = "Source Port";
            this.colSrcPort.Width = 70;
            // 
            // colSrcHost
            // 
            this.colSrcHost.Text = "Source Host";
            this.colSrcHost.Width = 100;
            // 
            // colDstIp
            // 
            this.colDstIp.Text = "Destination IP";
            this.colDstIp.Width = 90;
            // 
            // colDstPort
            // 
            this.colDstPort.Text = "Destination Port";
            this.colDstPort.Width = 70;
            // 
            // colDstHost
            // 
            this.colDstHost.Text = "Destination Host";
            this.colDstHost.Width = 100;
            // 
            // colNetworkTime
            // 
            this.colNetworkTime.Text = "Network Time";
            this.colNetworkTime.Width = 150;
            // 
            // colFIXTime
            // 
            this.colFIXTime.Text = "FIX Sending Time";
            this.colFIXTime.Width = 150;
            // 
            // colDelay
            // 
            this.colDelay.Text = "Delay (ms)";
            this.colDelay.Width = 70;
            // 
            // colDescription
            // 
            this.colDescription.Text = "Description";
            this.colDescription.Width = 300;
            // 
            // colMessage
            // 
            this.colMessage.Text = "Message";
            this.colMessage.Width = 400;
            // 
            // lvFields
            // 
            this.lvFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTag,
            this.colName,
            this.colValue,
            this.colValueDescription});
            this.lvFields.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lvFields.FullRowSelect = true;
            this.lvFields.Location = new System.Drawing.Point(0, 458);
            this.lvFields.Name = "lvFields";
            this.lvFields.Size = new System.Drawing.Size(1000, 200);
            this.lvFields.TabIndex = 2;
            this.lvFields.UseCompatibleStateImageBehavior = false;
            this.lvFields.View = System.Windows.Forms.View.Details;
            // 
            // colTag
            // 
            this.colTag.Text = "Tag";
            this.colTag.Width = 60;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 160;
            // 
            // colValue
            // 
            this.colValue.Text = "Value";
            this.colValue.Width = 160;
            // 
            // colValueDescription
            // 
            this.colValueDescription.Text = "Description";
            this.colValueDescription.Width = 200;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblCydeliaMessage});
            this.statusStrip.Location = new System.Drawing.Point(0, 658);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1000, 22);
            this.statusStrip.TabIndex = 3;
            // 
            // lblCydeliaMessage
            // 
            this.lblCydeliaMessage.IsLink = true;
            this.lblCydeliaMessage.Name = "lblCydeliaMessage";
            this.lblCydeliaMessage.Size = new System.Drawing.Size(0, 17);
            this.lblCydeliaMessage.Visible = false;
            this.lblCydeliaMessage.Click += new System.EventHandler(this.lblCydeliaMessage_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 680);
            this.Controls.Add(this.lvMessages);
            this.Controls.Add(this.lvFields);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.statusStrip);
            this.Name = "MainForm";
            this.Text = "FIXCap";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.ComboBox cmbDevice;
        private System.Windows.Forms.Label lblPorts;
        private System.Windows.Forms.TextBox txtPorts;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.ListView lvMessages;
        private System.Windows.Forms.ListView lvFields;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblCydeliaMessage;
        private System.Windows.Forms.ColumnHeader colDirection;
        private System.Windows.Forms.ColumnHeader colSrcIp;
        private System.Windows.Forms.ColumnHeader colSrcPort;
        private System.Windows.Forms.ColumnHeader colSrcHost;
        private System.Windows.Forms.ColumnHeader colDstIp;
        private System.Windows.Forms.ColumnHeader colDstPort;
        private System.Windows.Forms.ColumnHeader colDstHost;
        private System.Windows.Forms.ColumnHeader colNetworkTime;
        private System.Windows.Forms.ColumnHeader colFIXTime;
        private System.Windows.Forms.ColumnHeader colDelay;
        private System.Windows.Forms.ColumnHeader colDescription;
        private System.Windows.Forms.ColumnHeader colMessage;
        private System.Windows.Forms.ColumnHeader colTag;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colValue;
        private System.Windows.Forms.ColumnHeader colValueDescription;
    }
}
