/*
 * Edits a machine's settings for a driver editor: a model picked from a nine-item drop-down and a
 * slave address limited to 1 through 255. The constructor registers label texts under the same
 * [node] keys that DoDataExchange binds. The default button resets the values through the base
 * class.
 */
namespace BradeVel.Drivers.GARNEREX_INVS
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using BradeVel.BaseClasses.EditDriver;

	/// <summary>
	/// MachineSIOControl の概要の説明です。
	/// </summary>
	public class MachineSIOControl : BradeVel.BaseClasses.EditDriver.DriverControl
	{
		private System.Windows.Forms.Button bnDefault;
		private System.Windows.Forms.NumericUpDown udSlaveAddr;
		private System.Windows.Forms.Label lbSlaveAddress;
		private System.Windows.Forms.ComboBox cbSeries;
		private System.Windows.Forms.Label lbInvertorModel;
		private System.Windows.Forms.Label lblwaring;

        private string strPreExtAddress     = string.Empty;
        /// <summary>
        /// Key suffix shared by the title table and the data exchange, so both name the entry
        /// "[node],StaNo".
        /// </summary>
        private string DefSlaveAddress      = "StaNo";

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public MachineSIOControl()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
			// Titles use the same keys as DoDataExchange, so each label's text pairs with its
			// stored entry.
			m_TitleTbl[String.Format("[node],{0}","model")] = lbInvertorModel.Text;		//machine型番	[mac s-name]
            m_TitleTbl[String.Format("[node],{0}",DefSlaveAddress)] = lbSlaveAddress.Text;		//ｽﾚｰﾌﾞｱﾄﾞﾚｽ		[Slv Addr]
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MachineSIOControl));
			this.lbInvertorModel = new System.Windows.Forms.Label();
			this.bnDefault = new System.Windows.Forms.Button();
			this.lbSlaveAddress = new System.Windows.Forms.Label();
			this.cbSeries = new System.Windows.Forms.ComboBox();
			this.udSlaveAddr = new System.Windows.Forms.NumericUpDown();
			this.lblwaring = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.udSlaveAddr)).BeginInit();
			this.SuspendLayout();
			// 
			// lbInvertorModel
			// 
			this.lbInvertorModel.AccessibleDescription = resources.GetString("lbInvertorModel.AccessibleDescription");
			this.lbInvertorModel.AccessibleName = resources.GetString("lbInvertorModel.AccessibleName");
			this.lbInvertorModel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbInvertorModel.Anchor")));
			this.lbInvertorModel.AutoSize = ((bool)(resources.GetObject("lbInvertorModel.AutoSize")));
			this.lbInvertorModel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbInvertorModel.Dock")));
			this.lbInvertorModel.Enabled = ((bool)(resources.GetObject("lbInvertorModel.Enabled")));
			this.lbInvertorModel.Font = ((System.Drawing.Font)(resources.GetObject("lbInvertorModel.Font")));
			this.lbInvertorModel.Image = ((System.Drawing.Image)(resources.GetObject("lbInvertorModel.Image")));
			this.lbInvertorModel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbInvertorModel.ImageAlign")));
			this.lbInvertorModel.ImageIndex = ((int)(resources.GetObject("lbInvertorModel.ImageIndex")));
			this.lbInvertorModel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbInvertorModel.ImeMode")));
			this.lbInvertorModel.Location = ((System.Drawing.Point)(resources.GetObject("lbInvertorModel.Location")));
			this.lbInvertorModel.Name = "lbInvertorModel";
			this.lbInvertorModel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbInvertorModel.RightToLeft")));
			this.lbInvertorModel.Size = ((System.Drawing.Size)(resources.GetObject("lbInvertorModel.Size")));
			this.lbInvertorModel.TabIndex = ((int)(resources.GetObject("lbInvertorModel.TabIndex")));
			this.lbInvertorModel.Text = resources.GetString("lbInvertorModel.Text");
			this.lbInvertorModel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbInvertorModel.TextAlign")));
			this.lbInvertorModel.Visible = ((bool)(resources.GetObject("lbInvertorModel.Visible")));
			// 
			// bnDefault
			// 
			this.bnDefault.AccessibleDescription = resources.GetString("bnDefault.AccessibleDescription");
			this.bnDefault.AccessibleName = resources.GetString("bnDefault.AccessibleName");
			this.bnDefault.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnDefault.Anchor")));
			this.bnDefault.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnDefault.BackgroundImage")));
			this.bnDefault.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnDefault.Dock")));
			this.bnDefault.Enabled = ((bool)(resources.GetObject("bnDefault.Enabled")));
			this.bnDefault.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnDefault.FlatStyle")));
			this.bnDefault.Font = ((System.Drawing.Font)(resources.GetObject("bnDefault.Font")));
			this.bnDefault.Image = ((System.Drawing.Image)(resources.GetObject("bnDefault.Image")));
			this.bnDefault.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDefault.ImageAlign")));
			this.bnDefault.ImageIndex = ((int)(resources.GetObject("bnDefault.ImageIndex")));
			this.bnDefault.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnDefault.ImeMode")));
			this.bnDefault.Location = ((System.Drawing.Point)(resources.GetObject("bnDefault.Location")));
			this.bnDefault.Name = "bnDefault";
			this.bnDefault.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnDefault.RightToLeft")));
			this.bnDefault.Size = ((System.Drawing.Size)(resources.GetObject("bnDefault.Size")));
			this.bnDefault.TabIndex = ((int)(resources.GetObject("bnDefault.TabIndex")));
			this.bnDefault.Text = resources.GetString("bnDefault.Text");
			this.bnDefault.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDefault.TextAlign")));
			this.bnDefault.Visible = ((bool)(resources.GetObject("bnDefault.Visible")));
			this.bnDefault.Click += new System.EventHandler(this.bnDefault_Click);
			// 
			// lbSlaveAddress
			// 
			this.lbSlaveAddress.AccessibleDescription = resources.GetString("lbSlaveAddress.AccessibleDescription");
			this.lbSlaveAddress.AccessibleName = resources.GetString("lbSlaveAddress.AccessibleName");
			this.lbSlaveAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbSlaveAddress.Anchor")));
			this.lbSlaveAddress.AutoSize = ((bool)(resources.GetObject("lbSlaveAddress.AutoSize")));
			this.lbSlaveAddress.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbSlaveAddress.Dock")));
			this.lbSlaveAddress.Enabled = ((bool)(resources.GetObject("lbSlaveAddress.Enabled")));
			this.lbSlaveAddress.Font = ((System.Drawing.Font)(resources.GetObject("lbSlaveAddress.Font")));
			this.lbSlaveAddress.Image = ((System.Drawing.Image)(resources.GetObject("lbSlaveAddress.Image")));
			this.lbSlaveAddress.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbSlaveAddress.ImageAlign")));
			this.lbSlaveAddress.ImageIndex = ((int)(resources.GetObject("lbSlaveAddress.ImageIndex")));
			this.lbSlaveAddress.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbSlaveAddress.ImeMode")));
			this.lbSlaveAddress.Location = ((System.Drawing.Point)(resources.GetObject("lbSlaveAddress.Location")));
			this.lbSlaveAddress.Name = "lbSlaveAddress";
			this.lbSlaveAddress.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbSlaveAddress.RightToLeft")));
			this.lbSlaveAddress.Size = ((System.Drawing.Size)(resources.GetObject("lbSlaveAddress.Size")));
			this.lbSlaveAddress.TabIndex = ((int)(resources.GetObject("lbSlaveAddress.TabIndex")));
			this.lbSlaveAddress.Text = resources.GetString("lbSlaveAddress.Text");
			this.lbSlaveAddress.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbSlaveAddress.TextAlign")));
			this.lbSlaveAddress.Visible = ((bool)(resources.GetObject("lbSlaveAddress.Visible")));
			// 
			// cbSeries
			// 
			this.cbSeries.AccessibleDescription = resources.GetString("cbSeries.AccessibleDescription");
			this.cbSeries.AccessibleName = resources.GetString("cbSeries.AccessibleName");
			this.cbSeries.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbSeries.Anchor")));
			this.cbSeries.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbSeries.BackgroundImage")));
			this.cbSeries.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbSeries.Dock")));
			this.cbSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSeries.Enabled = ((bool)(resources.GetObject("cbSeries.Enabled")));
			this.cbSeries.Font = ((System.Drawing.Font)(resources.GetObject("cbSeries.Font")));
			this.cbSeries.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbSeries.ImeMode")));
			this.cbSeries.IntegralHeight = ((bool)(resources.GetObject("cbSeries.IntegralHeight")));
			this.cbSeries.ItemHeight = ((int)(resources.GetObject("cbSeries.ItemHeight")));
			this.cbSeries.Items.AddRange(new object[] {
														  resources.GetString("cbSeries.Items"),
														  resources.GetString("cbSeries.Items1"),
														  resources.GetString("cbSeries.Items2"),
														  resources.GetString("cbSeries.Items3"),
														  resources.GetString("cbSeries.Items4"),
														  resources.GetString("cbSeries.Items5"),
														  resources.GetString("cbSeries.Items6"),
														  resources.GetString("cbSeries.Items7"),
														  resources.GetString("cbSeries.Items8")});
			this.cbSeries.Location = ((System.Drawing.Point)(resources.GetObject("cbSeries.Location")));
			this.cbSeries.MaxDropDownItems = ((int)(resources.GetObject("cbSeries.MaxDropDownItems")));
			this.cbSeries.MaxLength = ((int)(resources.GetObject("cbSeries.MaxLength")));
			this.cbSeries.Name = "cbSeries";
			this.cbSeries.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbSeries.RightToLeft")));
			this.cbSeries.Size = ((System.Drawing.Size)(resources.GetObject("cbSeries.Size")));
			this.cbSeries.TabIndex = ((int)(resources.GetObject("cbSeries.TabIndex")));
			this.cbSeries.Text = resources.GetString("cbSeries.Text");
			this.cbSeries.Visible = ((bool)(resources.GetObject("cbSeries.Visible")));
			// 
			// udSlaveAddr
			// 
			this.udSlaveAddr.AccessibleDescription = resources.GetString("udSlaveAddr.AccessibleDescription");
			this.udSlaveAddr.AccessibleName = resources.GetString("udSlaveAddr.AccessibleName");
			this.udSlaveAddr.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("udSlaveAddr.Anchor")));
			this.udSlaveAddr.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("udSlaveAddr.Dock")));
			this.udSlaveAddr.Enabled = ((bool)(resources.GetObject("udSlaveAddr.Enabled")));
			this.udSlaveAddr.Font = ((System.Drawing.Font)(resources.GetObject("udSlaveAddr.Font")));
			this.udSlaveAddr.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("udSlaveAddr.ImeMode")));
			this.udSlaveAddr.Location = ((System.Drawing.Point)(resources.GetObject("udSlaveAddr.Location")));
			this.udSlaveAddr.Maximum = new System.Decimal(new int[] {
																		255,
																		0,
																		0,
																		0});
			this.udSlaveAddr.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.udSlaveAddr.Name = "udSlaveAddr";
			this.udSlaveAddr.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("udSlaveAddr.RightToLeft")));
			this.udSlaveAddr.Size = ((System.Drawing.Size)(resources.GetObject("udSlaveAddr.Size")));
			this.udSlaveAddr.TabIndex = ((int)(resources.GetObject("udSlaveAddr.TabIndex")));
			this.udSlaveAddr.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("udSlaveAddr.TextAlign")));
			this.udSlaveAddr.ThousandsSeparator = ((bool)(resources.GetObject("udSlaveAddr.ThousandsSeparator")));
			this.udSlaveAddr.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("udSlaveAddr.UpDownAlign")));
			this.udSlaveAddr.Value = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.udSlaveAddr.Visible = ((bool)(resources.GetObject("udSlaveAddr.Visible")));
			// 
			// lblwaring
			// 
			this.lblwaring.AccessibleDescription = resources.GetString("lblwaring.AccessibleDescription");
			this.lblwaring.AccessibleName = resources.GetString("lblwaring.AccessibleName");
			this.lblwaring.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblwaring.Anchor")));
			this.lblwaring.AutoSize = ((bool)(resources.GetObject("lblwaring.AutoSize")));
			this.lblwaring.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblwaring.Dock")));
			this.lblwaring.Enabled = ((bool)(resources.GetObject("lblwaring.Enabled")));
			this.lblwaring.Font = ((System.Drawing.Font)(resources.GetObject("lblwaring.Font")));
			this.lblwaring.Image = ((System.Drawing.Image)(resources.GetObject("lblwaring.Image")));
			this.lblwaring.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblwaring.ImageAlign")));
			this.lblwaring.ImageIndex = ((int)(resources.GetObject("lblwaring.ImageIndex")));
			this.lblwaring.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblwaring.ImeMode")));
			this.lblwaring.Location = ((System.Drawing.Point)(resources.GetObject("lblwaring.Location")));
			this.lblwaring.Name = "lblwaring";
			this.lblwaring.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblwaring.RightToLeft")));
			this.lblwaring.Size = ((System.Drawing.Size)(resources.GetObject("lblwaring.Size")));
			this.lblwaring.TabIndex = ((int)(resources.GetObject("lblwaring.TabIndex")));
			this.lblwaring.Text = resources.GetString("lblwaring.Text");
			this.lblwaring.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblwaring.TextAlign")));
			this.lblwaring.Visible = ((bool)(resources.GetObject("lblwaring.Visible")));
			// 
			// MachineSIOControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.lblwaring);
			this.Controls.Add(this.udSlaveAddr);
			this.Controls.Add(this.cbSeries);
			this.Controls.Add(this.lbInvertorModel);
			this.Controls.Add(this.bnDefault);
			this.Controls.Add(this.lbSlaveAddress);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "MachineSIOControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			((System.ComponentModel.ISupportInitialize)(this.udSlaveAddr)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public override uint DoDataExchange(bool bSave)
		{
			// A combo item's position maps to the string at the same index, so the third item is
			// stored as "2". This list must keep nine entries to match the items added in
			// InitializeComponent.
			DDX_Combo(bSave, cbSeries, String.Format("[node],{0}","model")
					,new string[] {
									  "0",
									  "1",
									  "2",
									  "3",
									  "4",
									  "5",
									  "6",
									  "7",
									  "8"} );
            DDX_Text(bSave, udSlaveAddr, string.Format("[node],{0}", DefSlaveAddress));
			return 0;
		}

		private void bnDefault_Click(object sender, System.EventArgs e)
		{
			SetDefaultValue(true);
		}
	}
}
