using System;
using System.Windows.Forms;
using System.Drawing;

namespace BradeVel.Drivers.DIG_MTM
{
	/// <summary>
	/// Summary description for PortLANControl.
	/// </summary>
	public class PortLANControl : BradeVel.BaseClasses.EditDriver.PortLANControl
	{
        private System.Windows.Forms.GroupBox gpDemandPolling;
        private System.Windows.Forms.Label lbCycleSec;
        private System.Windows.Forms.NumericUpDown nupPollingCycle;
        private System.Windows.Forms.Label lbPollingCycle;
        private System.Windows.Forms.CheckBox ckUsePolling;
        private System.ComponentModel.IContainer components;
        private const string DIG_MTM_LAN_USE_POLLING = "usepol";
        private const string DIG_MTM_LAN_POLLING_CYCLE = "polcycle";

		public PortLANControl()
		{
            InitializeComponent();

            //
            // Size Adjustment
            //
            ControlShow( "label10" , false );       // Retry
            ControlShow( "udRetry" , false );       // Retry
            ControlShow( "label9" , false );        // Timeout
            ControlShow( "udTimeout" , false );     // Timeout
            ControlShow( "label3" , false );        // My Port
            NumericUpDown ctrlMTP = (NumericUpDown)ControlGet("udMyPort");    // My Port
            ctrlMTP.Minimum = 1024;
            ctrlMTP.Maximum = 65535;
            Label lbWait = (Label)ControlGet("label9");           // Timeout
            Label lbLT = (Label)ControlGet("label7");             // Line Turn Around Delay
            NumericUpDown ctrlWT = (NumericUpDown)ControlGet("udTxWait");     // Wait
            Label lb3 = (Label)ControlGet("label4");               // MS
            {
                int iDif = lbWait.Location.Y - lbLT.Location.Y;
                lbLT.Location = new Point( lbLT.Location.X , lbLT.Location.Y + iDif );
                ctrlWT.Location = new Point( ctrlWT.Location.X , ctrlWT.Location.Y + iDif );
                lb3.Location = new Point( lb3.Location.X , lb3.Location.Y + iDif );
            }

            Label lbRetry = (Label)ControlGet("label10");
            gpDemandPolling.Location = new Point( gpDemandPolling.Location.X , lbRetry.Location.Y );
            Size = new Size( Size.Width , gpDemandPolling.Location.Y + gpDemandPolling.Size.Height );

            {
                Button bnDefault = (Button)ControlGet("bnDefault");
                Point pt = new Point( Size.Width - bnDefault.Size.Width , Size.Height - bnDefault.Size.Height );
                bnDefault.Location = pt;
            }
            //
            // StrTable
            //
            this.m_TitleTbl[String.Format( "[{0}],{1}" , "lan" , DIG_MTM_LAN_POLLING_CYCLE )] = lbPollingCycle.Text;
            this.m_FooterTbl[String.Format( "[{0}],{1}" , "lan" , DIG_MTM_LAN_POLLING_CYCLE )] = lbCycleSec.Text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PortLANControl));
            this.gpDemandPolling = new System.Windows.Forms.GroupBox();
            this.lbCycleSec = new System.Windows.Forms.Label();
            this.nupPollingCycle = new System.Windows.Forms.NumericUpDown();
            this.lbPollingCycle = new System.Windows.Forms.Label();
            this.ckUsePolling = new System.Windows.Forms.CheckBox();
            this.gpDemandPolling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupPollingCycle)).BeginInit();
            this.SuspendLayout();
            // 
            // gpDemandPolling
            // 
            this.gpDemandPolling.AccessibleDescription = resources.GetString("gpDemandPolling.AccessibleDescription");
            this.gpDemandPolling.AccessibleName = resources.GetString("gpDemandPolling.AccessibleName");
            this.gpDemandPolling.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gpDemandPolling.Anchor")));
            this.gpDemandPolling.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gpDemandPolling.BackgroundImage")));
            this.gpDemandPolling.Controls.Add(this.lbCycleSec);
            this.gpDemandPolling.Controls.Add(this.nupPollingCycle);
            this.gpDemandPolling.Controls.Add(this.lbPollingCycle);
            this.gpDemandPolling.Controls.Add(this.ckUsePolling);
            this.gpDemandPolling.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gpDemandPolling.Dock")));
            this.gpDemandPolling.Enabled = ((bool)(resources.GetObject("gpDemandPolling.Enabled")));
            this.gpDemandPolling.Font = ((System.Drawing.Font)(resources.GetObject("gpDemandPolling.Font")));
            this.gpDemandPolling.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gpDemandPolling.ImeMode")));
            this.gpDemandPolling.Location = ((System.Drawing.Point)(resources.GetObject("gpDemandPolling.Location")));
            this.gpDemandPolling.Name = "gpDemandPolling";
            this.gpDemandPolling.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gpDemandPolling.RightToLeft")));
            this.gpDemandPolling.Size = ((System.Drawing.Size)(resources.GetObject("gpDemandPolling.Size")));
            this.gpDemandPolling.TabIndex = ((int)(resources.GetObject("gpDemandPolling.TabIndex")));
            this.gpDemandPolling.TabStop = false;
            this.gpDemandPolling.Text = resources.GetString("gpDemandPolling.Text");
            this.gpDemandPolling.Visible = ((bool)(resources.GetObject("gpDemandPolling.Visible")));
            // 
            // lbCycleSec
            // 
            this.lbCycleSec.AccessibleDescription = resources.GetString("lbCycleSec.AccessibleDescription");
            this.lbCycleSec.AccessibleName = resources.GetString("lbCycleSec.AccessibleName");
            this.lbCycleSec.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbCycleSec.Anchor")));
            this.lbCycleSec.AutoSize = ((bool)(resources.GetObject("lbCycleSec.AutoSize")));
            this.lbCycleSec.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbCycleSec.Dock")));
            this.lbCycleSec.Enabled = ((bool)(resources.GetObject("lbCycleSec.Enabled")));
            this.lbCycleSec.Font = ((System.Drawing.Font)(resources.GetObject("lbCycleSec.Font")));
            this.lbCycleSec.Image = ((System.Drawing.Image)(resources.GetObject("lbCycleSec.Image")));
            this.lbCycleSec.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbCycleSec.ImageAlign")));
            this.lbCycleSec.ImageIndex = ((int)(resources.GetObject("lbCycleSec.ImageIndex")));
            this.lbCycleSec.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbCycleSec.ImeMode")));
            this.lbCycleSec.Location = ((System.Drawing.Point)(resources.GetObject("lbCycleSec.Location")));
            this.lbCycleSec.Name = "lbCycleSec";
            this.lbCycleSec.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbCycleSec.RightToLeft")));
            this.lbCycleSec.Size = ((System.Drawing.Size)(resources.GetObject("lbCycleSec.Size")));
            this.lbCycleSec.TabIndex = ((int)(resources.GetObject("lbCycleSec.TabIndex")));
            this.lbCycleSec.Text = resources.GetString("lbCycleSec.Text");
            this.lbCycleSec.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbCycleSec.TextAlign")));
            this.lbCycleSec.Visible = ((bool)(resources.GetObject("lbCycleSec.Visible")));
            // 
            // nupPollingCycle
            // 
            this.nupPollingCycle.AccessibleDescription = resources.GetString("nupPollingCycle.AccessibleDescription");
            this.nupPollingCycle.AccessibleName = resources.GetString("nupPollingCycle.AccessibleName");
            this.nupPollingCycle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nupPollingCycle.Anchor")));
            this.nupPollingCycle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nupPollingCycle.Dock")));
            this.nupPollingCycle.Enabled = ((bool)(resources.GetObject("nupPollingCycle.Enabled")));
            this.nupPollingCycle.Font = ((System.Drawing.Font)(resources.GetObject("nupPollingCycle.Font")));
            this.nupPollingCycle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nupPollingCycle.ImeMode")));
            this.nupPollingCycle.Increment = new decimal(new int[] {
                                                                        10,
                                                                        0,
                                                                        0,
                                                                        0});
            this.nupPollingCycle.Location = ((System.Drawing.Point)(resources.GetObject("nupPollingCycle.Location")));
            this.nupPollingCycle.Minimum = new decimal(new int[] {
                                                                     10,
                                                                     0,
                                                                     0,
                                                                     0});
            this.nupPollingCycle.Name = "nupPollingCycle";
            this.nupPollingCycle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nupPollingCycle.RightToLeft")));
            this.nupPollingCycle.Size = ((System.Drawing.Size)(resources.GetObject("nupPollingCycle.Size")));
            this.nupPollingCycle.TabIndex = ((int)(resources.GetObject("nupPollingCycle.TabIndex")));
            this.nupPollingCycle.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nupPollingCycle.TextAlign")));
            this.nupPollingCycle.ThousandsSeparator = ((bool)(resources.GetObject("nupPollingCycle.ThousandsSeparator")));
            this.nupPollingCycle.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nupPollingCycle.UpDownAlign")));
            this.nupPollingCycle.Value = new decimal(new int[] {
                                                                   20,
                                                                   0,
                                                                   0,
                                                                   0});
            this.nupPollingCycle.Visible = ((bool)(resources.GetObject("nupPollingCycle.Visible")));
            this.nupPollingCycle.ValueChanged += new System.EventHandler(this.nupPollingCycle_ValueChanged);
            // 
            // lbPollingCycle
            // 
            this.lbPollingCycle.AccessibleDescription = resources.GetString("lbPollingCycle.AccessibleDescription");
            this.lbPollingCycle.AccessibleName = resources.GetString("lbPollingCycle.AccessibleName");
            this.lbPollingCycle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbPollingCycle.Anchor")));
            this.lbPollingCycle.AutoSize = ((bool)(resources.GetObject("lbPollingCycle.AutoSize")));
            this.lbPollingCycle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbPollingCycle.Dock")));
            this.lbPollingCycle.Enabled = ((bool)(resources.GetObject("lbPollingCycle.Enabled")));
            this.lbPollingCycle.Font = ((System.Drawing.Font)(resources.GetObject("lbPollingCycle.Font")));
            this.lbPollingCycle.Image = ((System.Drawing.Image)(resources.GetObject("lbPollingCycle.Image")));
            this.lbPollingCycle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPollingCycle.ImageAlign")));
            this.lbPollingCycle.ImageIndex = ((int)(resources.GetObject("lbPollingCycle.ImageIndex")));
            this.lbPollingCycle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbPollingCycle.ImeMode")));
            this.lbPollingCycle.Location = ((System.Drawing.Point)(resources.GetObject("lbPollingCycle.Location")));
            this.lbPollingCycle.Name = "lbPollingCycle";
            this.lbPollingCycle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbPollingCycle.RightToLeft")));
            this.lbPollingCycle.Size = ((System.Drawing.Size)(resources.GetObject("lbPollingCycle.Size")));
            this.lbPollingCycle.TabIndex = ((int)(resources.GetObject("lbPollingCycle.TabIndex")));
            this.lbPollingCycle.Text = resources.GetString("lbPollingCycle.Text");
            this.lbPollingCycle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPollingCycle.TextAlign")));
            this.lbPollingCycle.Visible = ((bool)(resources.GetObject("lbPollingCycle.Visible")));
            // 
            // ckUsePolling
            // 
            this.ckUsePolling.AccessibleDescription = resources.GetString("ckUsePolling.AccessibleDescription");
            this.ckUsePolling.AccessibleName = resources.GetString("ckUsePolling.AccessibleName");
            this.ckUsePolling.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ckUsePolling.Anchor")));
            this.ckUsePolling.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ckUsePolling.Appearance")));
            this.ckUsePolling.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckUsePolling.BackgroundImage")));
            this.ckUsePolling.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckUsePolling.CheckAlign")));
            this.ckUsePolling.Checked = true;
            this.ckUsePolling.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckUsePolling.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ckUsePolling.Dock")));
            this.ckUsePolling.Enabled = ((bool)(resources.GetObject("ckUsePolling.Enabled")));
            this.ckUsePolling.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ckUsePolling.FlatStyle")));
            this.ckUsePolling.Font = ((System.Drawing.Font)(resources.GetObject("ckUsePolling.Font")));
            this.ckUsePolling.Image = ((System.Drawing.Image)(resources.GetObject("ckUsePolling.Image")));
            this.ckUsePolling.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckUsePolling.ImageAlign")));
            this.ckUsePolling.ImageIndex = ((int)(resources.GetObject("ckUsePolling.ImageIndex")));
            this.ckUsePolling.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ckUsePolling.ImeMode")));
            this.ckUsePolling.Location = ((System.Drawing.Point)(resources.GetObject("ckUsePolling.Location")));
            this.ckUsePolling.Name = "ckUsePolling";
            this.ckUsePolling.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ckUsePolling.RightToLeft")));
            this.ckUsePolling.Size = ((System.Drawing.Size)(resources.GetObject("ckUsePolling.Size")));
            this.ckUsePolling.TabIndex = ((int)(resources.GetObject("ckUsePolling.TabIndex")));
            this.ckUsePolling.Text = resources.GetString("ckUsePolling.Text");
            this.ckUsePolling.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckUsePolling.TextAlign")));
            this.ckUsePolling.Visible = ((bool)(resources.GetObject("ckUsePolling.Visible")));
            this.ckUsePolling.CheckedChanged += new System.EventHandler(this.ckUsePolling_CheckedChanged);
            // 
            // PortLANControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.gpDemandPolling);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "PortLANControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Controls.SetChildIndex(this.gpDemandPolling, 0);
            this.gpDemandPolling.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nupPollingCycle)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion


        private void ckUsePolling_CheckedChanged(object sender, System.EventArgs e)
        {
            EnablePollingCycle( ckUsePolling.Checked );
        }
        private void EnablePollingCycle( bool bEnable )
        {
            lbPollingCycle.Enabled = bEnable;
            nupPollingCycle.Enabled = bEnable;
            lbCycleSec.Enabled = bEnable;
        }

        private void nupPollingCycle_ValueChanged(object sender, System.EventArgs e)
        {
            int iValues = (int)nupPollingCycle.Value;
            if( (iValues % 10) >= 5 )
            {
                nupPollingCycle.Value = (decimal)( ( (iValues/10)+1 ) * 10 );
            }
            else
            {
                nupPollingCycle.Value = (decimal)( ( (iValues/10)+0 ) * 10 );
            }
        }

        public override uint DoDataExchange(bool bSave)
        {
            base.DoDataExchange( bSave );

            DDX_Check( bSave , ckUsePolling , String.Format( "[{0}],{1}" , "lan" , DIG_MTM_LAN_USE_POLLING ) );
            DDX_Text(  bSave , nupPollingCycle , String.Format( "[{0}],{1}" , "lan" , DIG_MTM_LAN_POLLING_CYCLE ) );
            return( 0 );
        }

        public override void AddSummary(string strTitle , string strValue)
        {
            if( ckUsePolling.Checked == false )
            {
                if( strTitle == lbPollingCycle.Text ||
                    strTitle == String.Format( "[{0}],{1}" , "lan" , DIG_MTM_LAN_POLLING_CYCLE ) )
                {
                    return;
                }
            }
            base.AddSummary( strTitle , strValue );
        }
    }
}
