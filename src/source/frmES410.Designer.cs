using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ES410
{
    partial class frmES410
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( frmES410 ) );
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btnSet = new System.Windows.Forms.Button();
            this.cmbTimeMode = new System.Windows.Forms.ComboBox();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.txtCableLength = new System.Windows.Forms.TextBox();
            this.txtMillisecondOffset = new System.Windows.Forms.TextBox();
            this.cmbTimeZone = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblClockTime = new System.Windows.Forms.Label();
            this.cmbSerialPorts = new System.Windows.Forms.ComboBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBox12.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox12
            // 
            this.groupBox12.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox12.Controls.Add( this.groupBox1 );
            this.groupBox12.Controls.Add( this.label2 );
            this.groupBox12.Controls.Add( this.label1 );
            this.groupBox12.Controls.Add( this.lblClockTime );
            this.groupBox12.Controls.Add( this.cmbSerialPorts );
            this.groupBox12.Location = new System.Drawing.Point( 3, 12 );
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size( 279, 294 );
            this.groupBox12.TabIndex = 3;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "ES-410 Settings:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.label10 );
            this.groupBox1.Controls.Add( this.label9 );
            this.groupBox1.Controls.Add( this.btnSet );
            this.groupBox1.Controls.Add( this.cmbTimeMode );
            this.groupBox1.Controls.Add( this.dtpDate );
            this.groupBox1.Controls.Add( this.dtpTime );
            this.groupBox1.Controls.Add( this.txtCableLength );
            this.groupBox1.Controls.Add( this.txtMillisecondOffset );
            this.groupBox1.Controls.Add( this.cmbTimeZone );
            this.groupBox1.Controls.Add( this.label8 );
            this.groupBox1.Controls.Add( this.label7 );
            this.groupBox1.Controls.Add( this.label6 );
            this.groupBox1.Controls.Add( this.label5 );
            this.groupBox1.Controls.Add( this.label4 );
            this.groupBox1.Controls.Add( this.label3 );
            this.groupBox1.Location = new System.Drawing.Point( 7, 78 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 264, 210 );
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "GPS Receiver Parameters:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point( 160, 59 );
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size( 20, 13 );
            this.label10.TabIndex = 21;
            this.label10.Text = "ms";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point( 160, 83 );
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size( 16, 13 );
            this.label9.TabIndex = 20;
            this.label9.Text = "ft.";
            // 
            // btnSet
            // 
            this.btnSet.Enabled = false;
            this.btnSet.Location = new System.Drawing.Point( 101, 179 );
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size( 63, 25 );
            this.btnSet.TabIndex = 19;
            this.btnSet.Text = "Set";
            this.btnSet.UseVisualStyleBackColor = true;
            this.btnSet.Click += new System.EventHandler( this.btnSet_Click );
            // 
            // cmbTimeMode
            // 
            this.cmbTimeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeMode.FormattingEnabled = true;
            this.cmbTimeMode.Items.AddRange( new object[] {
            "GPS",
            "UTC"} );
            this.cmbTimeMode.Location = new System.Drawing.Point( 113, 151 );
            this.cmbTimeMode.Name = "cmbTimeMode";
            this.cmbTimeMode.Size = new System.Drawing.Size( 135, 21 );
            this.cmbTimeMode.TabIndex = 18;
            this.cmbTimeMode.SelectedIndexChanged += new System.EventHandler( this.cmbTimeMode_SelectedIndexChanged );
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point( 113, 127 );
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size( 134, 20 );
            this.dtpDate.TabIndex = 17;
            // 
            // dtpTime
            // 
            this.dtpTime.CustomFormat = "HH:mm:ss";
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTime.Location = new System.Drawing.Point( 113, 103 );
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Size = new System.Drawing.Size( 134, 20 );
            this.dtpTime.TabIndex = 16;
            // 
            // txtCableLength
            // 
            this.txtCableLength.Location = new System.Drawing.Point( 113, 79 );
            this.txtCableLength.Name = "txtCableLength";
            this.txtCableLength.Size = new System.Drawing.Size( 41, 20 );
            this.txtCableLength.TabIndex = 15;
            this.txtCableLength.Text = "1";
            this.txtCableLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtMillisecondOffset
            // 
            this.txtMillisecondOffset.Location = new System.Drawing.Point( 113, 55 );
            this.txtMillisecondOffset.Name = "txtMillisecondOffset";
            this.txtMillisecondOffset.Size = new System.Drawing.Size( 41, 20 );
            this.txtMillisecondOffset.TabIndex = 14;
            this.txtMillisecondOffset.Text = "0";
            this.txtMillisecondOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cmbTimeZone
            // 
            this.cmbTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeZone.FormattingEnabled = true;
            this.cmbTimeZone.Items.AddRange( new object[] {
            "-12",
            "-11.5",
            "-11",
            "-10.5",
            "-10      (Hawaii)",
            "-9.5",
            "-9",
            "-8.5",
            "-8        (Pacific)",
            "-7.5",
            "-7        (Mountain)",
            "-6.5",
            "-6        (Central)",
            "-5.5",
            "-5        (Eastern)",
            "-4.5",
            "-4        (Atlantic)",
            "-3.5",
            "-3",
            "-2.5",
            "-2",
            "-1.5",
            "-1",
            "-0.5",
            "0         (UTC)",
            "+0.5",
            "+1",
            "+1.5",
            "+2",
            "+2.5",
            "+3",
            "+3.5",
            "+4",
            "+4.5",
            "+5",
            "+5.5",
            "+6",
            "+6.5",
            "+7",
            "7.5",
            "+8       (W. Australia)",
            "+8.5",
            "+9",
            "+9.5    (C. Australia)",
            "+10     (E. Australia)",
            "+10.5",
            "+11",
            "+11.5",
            "+12"} );
            this.cmbTimeZone.Location = new System.Drawing.Point( 113, 31 );
            this.cmbTimeZone.Name = "cmbTimeZone";
            this.cmbTimeZone.Size = new System.Drawing.Size( 135, 21 );
            this.cmbTimeZone.TabIndex = 13;
            this.cmbTimeZone.SelectedIndexChanged += new System.EventHandler( this.cmbTimeZone_SelectedIndexChanged );
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point( 35, 155 );
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size( 63, 13 );
            this.label8.TabIndex = 5;
            this.label8.Text = "Time Mode:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point( 46, 131 );
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size( 52, 13 );
            this.label7.TabIndex = 4;
            this.label7.Text = "Set Date:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point( 46, 107 );
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size( 52, 13 );
            this.label6.TabIndex = 3;
            this.label6.Text = "Set Time:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point( 25, 83 );
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size( 73, 13 );
            this.label5.TabIndex = 2;
            this.label5.Text = "Cable Length:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 5, 59 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 93, 13 );
            this.label4.TabIndex = 1;
            this.label4.Text = "Millisecond Offset:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 37, 35 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 61, 13 );
            this.label3.TabIndex = 0;
            this.label3.Text = "Time Zone:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 132, 24 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 71, 13 );
            this.label2.TabIndex = 18;
            this.label2.Text = "ES-410 Time:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 9, 24 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 58, 13 );
            this.label1.TabIndex = 17;
            this.label1.Text = "Serial Port:";
            // 
            // lblClockTime
            // 
            this.lblClockTime.BackColor = System.Drawing.Color.Black;
            this.lblClockTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblClockTime.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblClockTime.ForeColor = System.Drawing.Color.Yellow;
            this.lblClockTime.Location = new System.Drawing.Point( 135, 40 );
            this.lblClockTime.Name = "lblClockTime";
            this.lblClockTime.Size = new System.Drawing.Size( 136, 21 );
            this.lblClockTime.TabIndex = 16;
            this.lblClockTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbSerialPorts
            // 
            this.cmbSerialPorts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSerialPorts.FormattingEnabled = true;
            this.cmbSerialPorts.Location = new System.Drawing.Point( 9, 40 );
            this.cmbSerialPorts.Name = "cmbSerialPorts";
            this.cmbSerialPorts.Size = new System.Drawing.Size( 99, 21 );
            this.cmbSerialPorts.TabIndex = 14;
            this.cmbSerialPorts.SelectedIndexChanged += new System.EventHandler( this.cmbSerialPorts_SelectedIndexChanged );
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.tsslStatus} );
            this.statusStrip1.Location = new System.Drawing.Point( 0, 309 );
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size( 284, 22 );
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslStatus
            // 
            this.tsslStatus.Name = "tsslStatus";
            this.tsslStatus.Size = new System.Drawing.Size( 0, 17 );
            // 
            // frmES410
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 284, 331 );
            this.Controls.Add( this.statusStrip1 );
            this.Controls.Add( this.groupBox12 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.Name = "frmES410";
            this.Text = "ES-410 Control Panel";
            this.groupBox12.ResumeLayout( false );
            this.groupBox12.PerformLayout();
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.statusStrip1.ResumeLayout( false );
            this.statusStrip1.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.Label lblClockTime;
        private System.Windows.Forms.ComboBox cmbSerialPorts;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatus;
        private System.Windows.Forms.ComboBox cmbTimeZone;
        private System.Windows.Forms.Button btnSet;
        private System.Windows.Forms.ComboBox cmbTimeMode;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.DateTimePicker dtpTime;
        private System.Windows.Forms.TextBox txtCableLength;
        private System.Windows.Forms.TextBox txtMillisecondOffset;
        private System.IO.Ports.SerialPort SerPort;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
    }
}
