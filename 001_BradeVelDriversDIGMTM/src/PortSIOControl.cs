/*
 * Builds the serial-port settings panel for this driver on top of a base SIO control, reusing the
 * base layout: it hides the base timeout, retry and station fields, moves its own protocol,
 * transmit-timeout and extension-mode groups into their slots, and shrinks the panel to fit. Every
 * setting is addressed by a "[sio],name" key that ties together the title and footer tables,
 * DoDataExchange and AddSummary. The load event, the mode radios and the communication-type combo
 * all end in ControlWithCommunicationType, which enables or disables the terminator panel and the
 * base XON/XOFF flow radio.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BradeVel.BaseClasses;

namespace BradeVel.Drivers.DIG_MTM
{
	/// <summary>
	/// Summary description for PortSIOControl.
	/// </summary>
	public class PortSIOControl : BradeVel.BaseClasses.EditDriver.PortSIOControl
	{
		//--- DIG_MTMで追加・変更された項目 ---
		private const string DIG_MTM_SIO_MODE = "mode";
		private const string DIG_MTM_SIO_MACHINE_NO = "machineno";
		private const string DIG_MTM_SIO_COMMU_TYPE = "communicationtype";
		private const string DIG_MTM_SIO_TARMINATOR = "terminator";
		private const string DIG_MTM_SIO_CHECKSUM = "checksum";
		private const string DIG_MTM_SIO_ACK = "ack";
		private const string DIG_MTM_SIO_NAK = "nak";
		private const string DIG_MTM_SIO_TXTIMEOUT = "txtimeout";

		private System.Windows.Forms.Label lbProtocol;
		private System.Windows.Forms.Panel pnProtocol;
		private System.Windows.Forms.RadioButton rdCompatibility;
		private System.Windows.Forms.RadioButton rdExtension;
		private System.Windows.Forms.GroupBox gpExtentionMode;
		public System.Windows.Forms.NumericUpDown udStationSub;
		public System.Windows.Forms.Label lbStationSub;
		private System.Windows.Forms.Label lbCommunication;
		private System.Windows.Forms.ComboBox cbCommunication;
		private System.Windows.Forms.Panel pnTerminator;
		private System.Windows.Forms.RadioButton rdCR;
		private System.Windows.Forms.Label lbTerminator;
		private System.Windows.Forms.RadioButton rdCRLF;
		private System.Windows.Forms.CheckBox ckExt;
		private System.Windows.Forms.CheckBox ckACK;
		private System.Windows.Forms.CheckBox ckNAK;
		private System.Windows.Forms.NumericUpDown udTxTimeout;
		private System.Windows.Forms.Label lbTxTimeout2;
		private System.Windows.Forms.Label lbTxTimeout;
		private System.Windows.Forms.Panel pnTxTimeout;

		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// ControlShow and ControlGet find base controls by name; each cast assumes a control of
		/// that name and type exists in the base panel.
		/// </summary>
		public PortSIOControl()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

			//WatchDog時間、リトライ回数、タイムアウト(中間)、局番の項目を非表示にする
			ControlShow("lbTimeout",false);
			ControlShow("udTimeout",false);
			ControlShow("lbTimeout1",false);
			ControlShow("lbRetry",false);
			ControlShow("udRetry",false);
			ControlShow("lbStation",false);
			ControlShow("udStation",false);

			//局番 サブアドレス用 NumericUpDown設定
			udStationSub.Minimum = 0;
			// The station sub-number is limited to 0 through 31 here rather than in the designer
			// resources.
			udStationSub.Maximum = 31;

			System.Windows.Forms.Label lb;

			//局番
			lb = (Label)ControlGet("lbStation");
			// The extension-mode group takes the row of the now hidden station label.
			gpExtentionMode.Location = new Point(gpExtentionMode.Location.X, lb.Location.Y);

			//T.O.Tx
			lb = (Label)ControlGet("lbTxWait");		//Label
			// The protocol panel takes the transmit-wait label's original spot, so this must run
			// before that label is moved further down.
			pnProtocol.Location = lb.Location;

			//リトライ
			lb = (Label)ControlGet("lbRetry");		//Label
			pnTxTimeout.Location = lb.Location;

			//WatchDog 時間
			NumericUpDown ctrlUd = (NumericUpDown)ControlGet("udTimeout");
			NumericUpDown ctrlUdTxWait = (NumericUpDown)ControlGet("udTxWait");

			//変更する値を求める
			int	iYoffset;

			Point ptSt = ctrlUd.Location;
			// The offset moves the transmit-wait row onto the hidden timeout row; with udTimeout
			// at Y=40 and udTxWait at Y=64 it is -24, shifting the spinner and both labels up 24
			// pixels.
			iYoffset = ptSt.Y - ctrlUdTxWait.Location.Y;

			ctrlUdTxWait.Location = new Point(ctrlUdTxWait.Location.X, ctrlUdTxWait.Location.Y + iYoffset);

			//送信待ち
			lb = (Label)ControlGet("lbTxWait");		//Label
			lb.Location = new Point(lb.Location.X, lb.Location.Y + iYoffset);

			//送信待ち　単位
			lb = (Label)ControlGet("lbTxWait1");	//Label
			lb.Location = new Point(lb.Location.X, lb.Location.Y + iYoffset);

			//クライアントサイズ
			Button btn = (Button)ControlGet("bnDefault");		//Button
			// The height ends at the bottom of the extension-mode group, so it relies on the group
			// having already been moved.
			Size = new System.Drawing.Size(Size.Width, gpExtentionMode.Location.Y + gpExtentionMode.Size.Height);

			//デフォルトボタン位置
			btn.Location = new Point(btn.Location.X, this.Size.Height - btn.Size.Height);

			//--- DIG_MTMで追加・変更された項目 ---
			m_TitleTbl[string.Format("[sio],{0}", DIG_MTM_SIO_TXTIMEOUT)] = lbTxTimeout.Text;
			// These keys match the ones used by DoDataExchange and AddSummary, so each saved value
			// is shown with its own label text.
			m_TitleTbl[string.Format("[sio],{0}", DIG_MTM_SIO_MODE)] = lbProtocol.Text;
			m_TitleTbl[string.Format("[sio],{0}", DIG_MTM_SIO_MACHINE_NO)] = lbStationSub.Text;
			m_TitleTbl[string.Format("[sio],{0}", DIG_MTM_SIO_COMMU_TYPE)] = lbCommunication.Text;
			m_TitleTbl[string.Format("[sio],{0}", DIG_MTM_SIO_TARMINATOR)] = lbTerminator.Text;

			m_FooterTbl[string.Format("[sio],{0}", DIG_MTM_SIO_TXTIMEOUT)] = lbTxTimeout2.Text;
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

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PortSIOControl));
			this.lbProtocol = new System.Windows.Forms.Label();
			this.pnProtocol = new System.Windows.Forms.Panel();
			this.rdExtension = new System.Windows.Forms.RadioButton();
			this.rdCompatibility = new System.Windows.Forms.RadioButton();
			this.gpExtentionMode = new System.Windows.Forms.GroupBox();
			this.ckNAK = new System.Windows.Forms.CheckBox();
			this.ckACK = new System.Windows.Forms.CheckBox();
			this.ckExt = new System.Windows.Forms.CheckBox();
			this.pnTerminator = new System.Windows.Forms.Panel();
			this.rdCR = new System.Windows.Forms.RadioButton();
			this.lbTerminator = new System.Windows.Forms.Label();
			this.rdCRLF = new System.Windows.Forms.RadioButton();
			this.cbCommunication = new System.Windows.Forms.ComboBox();
			this.lbCommunication = new System.Windows.Forms.Label();
			this.udStationSub = new System.Windows.Forms.NumericUpDown();
			this.lbStationSub = new System.Windows.Forms.Label();
			this.udTxTimeout = new System.Windows.Forms.NumericUpDown();
			this.lbTxTimeout2 = new System.Windows.Forms.Label();
			this.lbTxTimeout = new System.Windows.Forms.Label();
			this.pnTxTimeout = new System.Windows.Forms.Panel();
			this.pnProtocol.SuspendLayout();
			this.gpExtentionMode.SuspendLayout();
			this.pnTerminator.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udStationSub)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udTxTimeout)).BeginInit();
			this.pnTxTimeout.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbProtocol
			// 
			this.lbProtocol.AccessibleDescription = resources.GetString("lbProtocol.AccessibleDescription");
			this.lbProtocol.AccessibleName = resources.GetString("lbProtocol.AccessibleName");
			this.lbProtocol.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbProtocol.Anchor")));
			this.lbProtocol.AutoSize = ((bool)(resources.GetObject("lbProtocol.AutoSize")));
			this.lbProtocol.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbProtocol.Dock")));
			this.lbProtocol.Enabled = ((bool)(resources.GetObject("lbProtocol.Enabled")));
			this.lbProtocol.Font = ((System.Drawing.Font)(resources.GetObject("lbProtocol.Font")));
			this.lbProtocol.Image = ((System.Drawing.Image)(resources.GetObject("lbProtocol.Image")));
			this.lbProtocol.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbProtocol.ImageAlign")));
			this.lbProtocol.ImageIndex = ((int)(resources.GetObject("lbProtocol.ImageIndex")));
			this.lbProtocol.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbProtocol.ImeMode")));
			this.lbProtocol.Location = ((System.Drawing.Point)(resources.GetObject("lbProtocol.Location")));
			this.lbProtocol.Name = "lbProtocol";
			this.lbProtocol.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbProtocol.RightToLeft")));
			this.lbProtocol.Size = ((System.Drawing.Size)(resources.GetObject("lbProtocol.Size")));
			this.lbProtocol.TabIndex = ((int)(resources.GetObject("lbProtocol.TabIndex")));
			this.lbProtocol.Text = resources.GetString("lbProtocol.Text");
			this.lbProtocol.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbProtocol.TextAlign")));
			this.lbProtocol.Visible = ((bool)(resources.GetObject("lbProtocol.Visible")));
			// 
			// pnProtocol
			// 
			this.pnProtocol.AccessibleDescription = resources.GetString("pnProtocol.AccessibleDescription");
			this.pnProtocol.AccessibleName = resources.GetString("pnProtocol.AccessibleName");
			this.pnProtocol.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnProtocol.Anchor")));
			this.pnProtocol.AutoScroll = ((bool)(resources.GetObject("pnProtocol.AutoScroll")));
			this.pnProtocol.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnProtocol.AutoScrollMargin")));
			this.pnProtocol.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnProtocol.AutoScrollMinSize")));
			this.pnProtocol.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnProtocol.BackgroundImage")));
			this.pnProtocol.Controls.Add(this.rdExtension);
			this.pnProtocol.Controls.Add(this.lbProtocol);
			this.pnProtocol.Controls.Add(this.rdCompatibility);
			this.pnProtocol.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnProtocol.Dock")));
			this.pnProtocol.Enabled = ((bool)(resources.GetObject("pnProtocol.Enabled")));
			this.pnProtocol.Font = ((System.Drawing.Font)(resources.GetObject("pnProtocol.Font")));
			this.pnProtocol.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnProtocol.ImeMode")));
			this.pnProtocol.Location = ((System.Drawing.Point)(resources.GetObject("pnProtocol.Location")));
			this.pnProtocol.Name = "pnProtocol";
			this.pnProtocol.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnProtocol.RightToLeft")));
			this.pnProtocol.Size = ((System.Drawing.Size)(resources.GetObject("pnProtocol.Size")));
			this.pnProtocol.TabIndex = ((int)(resources.GetObject("pnProtocol.TabIndex")));
			this.pnProtocol.Text = resources.GetString("pnProtocol.Text");
			this.pnProtocol.Visible = ((bool)(resources.GetObject("pnProtocol.Visible")));
			// 
			// rdExtension
			// 
			this.rdExtension.AccessibleDescription = resources.GetString("rdExtension.AccessibleDescription");
			this.rdExtension.AccessibleName = resources.GetString("rdExtension.AccessibleName");
			this.rdExtension.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rdExtension.Anchor")));
			this.rdExtension.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rdExtension.Appearance")));
			this.rdExtension.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdExtension.BackgroundImage")));
			this.rdExtension.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdExtension.CheckAlign")));
			this.rdExtension.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rdExtension.Dock")));
			this.rdExtension.Enabled = ((bool)(resources.GetObject("rdExtension.Enabled")));
			this.rdExtension.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rdExtension.FlatStyle")));
			this.rdExtension.Font = ((System.Drawing.Font)(resources.GetObject("rdExtension.Font")));
			this.rdExtension.Image = ((System.Drawing.Image)(resources.GetObject("rdExtension.Image")));
			this.rdExtension.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdExtension.ImageAlign")));
			this.rdExtension.ImageIndex = ((int)(resources.GetObject("rdExtension.ImageIndex")));
			this.rdExtension.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rdExtension.ImeMode")));
			this.rdExtension.Location = ((System.Drawing.Point)(resources.GetObject("rdExtension.Location")));
			this.rdExtension.Name = "rdExtension";
			this.rdExtension.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rdExtension.RightToLeft")));
			this.rdExtension.Size = ((System.Drawing.Size)(resources.GetObject("rdExtension.Size")));
			this.rdExtension.TabIndex = ((int)(resources.GetObject("rdExtension.TabIndex")));
			this.rdExtension.Text = resources.GetString("rdExtension.Text");
			this.rdExtension.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdExtension.TextAlign")));
			this.rdExtension.Visible = ((bool)(resources.GetObject("rdExtension.Visible")));
			this.rdExtension.CheckedChanged += new System.EventHandler(this.rdExtension_CheckedChanged);
			// 
			// rdCompatibility
			// 
			this.rdCompatibility.AccessibleDescription = resources.GetString("rdCompatibility.AccessibleDescription");
			this.rdCompatibility.AccessibleName = resources.GetString("rdCompatibility.AccessibleName");
			this.rdCompatibility.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rdCompatibility.Anchor")));
			this.rdCompatibility.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rdCompatibility.Appearance")));
			this.rdCompatibility.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdCompatibility.BackgroundImage")));
			this.rdCompatibility.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdCompatibility.CheckAlign")));
			this.rdCompatibility.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rdCompatibility.Dock")));
			this.rdCompatibility.Enabled = ((bool)(resources.GetObject("rdCompatibility.Enabled")));
			this.rdCompatibility.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rdCompatibility.FlatStyle")));
			this.rdCompatibility.Font = ((System.Drawing.Font)(resources.GetObject("rdCompatibility.Font")));
			this.rdCompatibility.Image = ((System.Drawing.Image)(resources.GetObject("rdCompatibility.Image")));
			this.rdCompatibility.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdCompatibility.ImageAlign")));
			this.rdCompatibility.ImageIndex = ((int)(resources.GetObject("rdCompatibility.ImageIndex")));
			this.rdCompatibility.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rdCompatibility.ImeMode")));
			this.rdCompatibility.Location = ((System.Drawing.Point)(resources.GetObject("rdCompatibility.Location")));
			this.rdCompatibility.Name = "rdCompatibility";
			this.rdCompatibility.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rdCompatibility.RightToLeft")));
			this.rdCompatibility.Size = ((System.Drawing.Size)(resources.GetObject("rdCompatibility.Size")));
			this.rdCompatibility.TabIndex = ((int)(resources.GetObject("rdCompatibility.TabIndex")));
			this.rdCompatibility.Text = resources.GetString("rdCompatibility.Text");
			this.rdCompatibility.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdCompatibility.TextAlign")));
			this.rdCompatibility.Visible = ((bool)(resources.GetObject("rdCompatibility.Visible")));
			this.rdCompatibility.CheckedChanged += new System.EventHandler(this.rdCompatibility_CheckedChanged);
			// 
			// gpExtentionMode
			// 
			this.gpExtentionMode.AccessibleDescription = resources.GetString("gpExtentionMode.AccessibleDescription");
			this.gpExtentionMode.AccessibleName = resources.GetString("gpExtentionMode.AccessibleName");
			this.gpExtentionMode.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gpExtentionMode.Anchor")));
			this.gpExtentionMode.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gpExtentionMode.BackgroundImage")));
			this.gpExtentionMode.Controls.Add(this.ckNAK);
			this.gpExtentionMode.Controls.Add(this.ckACK);
			this.gpExtentionMode.Controls.Add(this.ckExt);
			this.gpExtentionMode.Controls.Add(this.pnTerminator);
			this.gpExtentionMode.Controls.Add(this.cbCommunication);
			this.gpExtentionMode.Controls.Add(this.lbCommunication);
			this.gpExtentionMode.Controls.Add(this.udStationSub);
			this.gpExtentionMode.Controls.Add(this.lbStationSub);
			this.gpExtentionMode.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gpExtentionMode.Dock")));
			this.gpExtentionMode.Enabled = ((bool)(resources.GetObject("gpExtentionMode.Enabled")));
			this.gpExtentionMode.Font = ((System.Drawing.Font)(resources.GetObject("gpExtentionMode.Font")));
			this.gpExtentionMode.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gpExtentionMode.ImeMode")));
			this.gpExtentionMode.Location = ((System.Drawing.Point)(resources.GetObject("gpExtentionMode.Location")));
			this.gpExtentionMode.Name = "gpExtentionMode";
			this.gpExtentionMode.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gpExtentionMode.RightToLeft")));
			this.gpExtentionMode.Size = ((System.Drawing.Size)(resources.GetObject("gpExtentionMode.Size")));
			this.gpExtentionMode.TabIndex = ((int)(resources.GetObject("gpExtentionMode.TabIndex")));
			this.gpExtentionMode.TabStop = false;
			this.gpExtentionMode.Text = resources.GetString("gpExtentionMode.Text");
			this.gpExtentionMode.Visible = ((bool)(resources.GetObject("gpExtentionMode.Visible")));
			// 
			// ckNAK
			// 
			this.ckNAK.AccessibleDescription = resources.GetString("ckNAK.AccessibleDescription");
			this.ckNAK.AccessibleName = resources.GetString("ckNAK.AccessibleName");
			this.ckNAK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ckNAK.Anchor")));
			this.ckNAK.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ckNAK.Appearance")));
			this.ckNAK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckNAK.BackgroundImage")));
			this.ckNAK.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckNAK.CheckAlign")));
			this.ckNAK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ckNAK.Dock")));
			this.ckNAK.Enabled = ((bool)(resources.GetObject("ckNAK.Enabled")));
			this.ckNAK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ckNAK.FlatStyle")));
			this.ckNAK.Font = ((System.Drawing.Font)(resources.GetObject("ckNAK.Font")));
			this.ckNAK.Image = ((System.Drawing.Image)(resources.GetObject("ckNAK.Image")));
			this.ckNAK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckNAK.ImageAlign")));
			this.ckNAK.ImageIndex = ((int)(resources.GetObject("ckNAK.ImageIndex")));
			this.ckNAK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ckNAK.ImeMode")));
			this.ckNAK.Location = ((System.Drawing.Point)(resources.GetObject("ckNAK.Location")));
			this.ckNAK.Name = "ckNAK";
			this.ckNAK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ckNAK.RightToLeft")));
			this.ckNAK.Size = ((System.Drawing.Size)(resources.GetObject("ckNAK.Size")));
			this.ckNAK.TabIndex = ((int)(resources.GetObject("ckNAK.TabIndex")));
			this.ckNAK.Text = resources.GetString("ckNAK.Text");
			this.ckNAK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckNAK.TextAlign")));
			this.ckNAK.Visible = ((bool)(resources.GetObject("ckNAK.Visible")));
			// 
			// ckACK
			// 
			this.ckACK.AccessibleDescription = resources.GetString("ckACK.AccessibleDescription");
			this.ckACK.AccessibleName = resources.GetString("ckACK.AccessibleName");
			this.ckACK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ckACK.Anchor")));
			this.ckACK.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ckACK.Appearance")));
			this.ckACK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckACK.BackgroundImage")));
			this.ckACK.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckACK.CheckAlign")));
			this.ckACK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ckACK.Dock")));
			this.ckACK.Enabled = ((bool)(resources.GetObject("ckACK.Enabled")));
			this.ckACK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ckACK.FlatStyle")));
			this.ckACK.Font = ((System.Drawing.Font)(resources.GetObject("ckACK.Font")));
			this.ckACK.Image = ((System.Drawing.Image)(resources.GetObject("ckACK.Image")));
			this.ckACK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckACK.ImageAlign")));
			this.ckACK.ImageIndex = ((int)(resources.GetObject("ckACK.ImageIndex")));
			this.ckACK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ckACK.ImeMode")));
			this.ckACK.Location = ((System.Drawing.Point)(resources.GetObject("ckACK.Location")));
			this.ckACK.Name = "ckACK";
			this.ckACK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ckACK.RightToLeft")));
			this.ckACK.Size = ((System.Drawing.Size)(resources.GetObject("ckACK.Size")));
			this.ckACK.TabIndex = ((int)(resources.GetObject("ckACK.TabIndex")));
			this.ckACK.Text = resources.GetString("ckACK.Text");
			this.ckACK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckACK.TextAlign")));
			this.ckACK.Visible = ((bool)(resources.GetObject("ckACK.Visible")));
			// 
			// ckExt
			// 
			this.ckExt.AccessibleDescription = resources.GetString("ckExt.AccessibleDescription");
			this.ckExt.AccessibleName = resources.GetString("ckExt.AccessibleName");
			this.ckExt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ckExt.Anchor")));
			this.ckExt.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ckExt.Appearance")));
			this.ckExt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckExt.BackgroundImage")));
			this.ckExt.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckExt.CheckAlign")));
			this.ckExt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ckExt.Dock")));
			this.ckExt.Enabled = ((bool)(resources.GetObject("ckExt.Enabled")));
			this.ckExt.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ckExt.FlatStyle")));
			this.ckExt.Font = ((System.Drawing.Font)(resources.GetObject("ckExt.Font")));
			this.ckExt.Image = ((System.Drawing.Image)(resources.GetObject("ckExt.Image")));
			this.ckExt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckExt.ImageAlign")));
			this.ckExt.ImageIndex = ((int)(resources.GetObject("ckExt.ImageIndex")));
			this.ckExt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ckExt.ImeMode")));
			this.ckExt.Location = ((System.Drawing.Point)(resources.GetObject("ckExt.Location")));
			this.ckExt.Name = "ckExt";
			this.ckExt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ckExt.RightToLeft")));
			this.ckExt.Size = ((System.Drawing.Size)(resources.GetObject("ckExt.Size")));
			this.ckExt.TabIndex = ((int)(resources.GetObject("ckExt.TabIndex")));
			this.ckExt.Text = resources.GetString("ckExt.Text");
			this.ckExt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckExt.TextAlign")));
			this.ckExt.Visible = ((bool)(resources.GetObject("ckExt.Visible")));
			// 
			// pnTerminator
			// 
			this.pnTerminator.AccessibleDescription = resources.GetString("pnTerminator.AccessibleDescription");
			this.pnTerminator.AccessibleName = resources.GetString("pnTerminator.AccessibleName");
			this.pnTerminator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnTerminator.Anchor")));
			this.pnTerminator.AutoScroll = ((bool)(resources.GetObject("pnTerminator.AutoScroll")));
			this.pnTerminator.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnTerminator.AutoScrollMargin")));
			this.pnTerminator.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnTerminator.AutoScrollMinSize")));
			this.pnTerminator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnTerminator.BackgroundImage")));
			this.pnTerminator.Controls.Add(this.rdCR);
			this.pnTerminator.Controls.Add(this.lbTerminator);
			this.pnTerminator.Controls.Add(this.rdCRLF);
			this.pnTerminator.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnTerminator.Dock")));
			this.pnTerminator.Enabled = ((bool)(resources.GetObject("pnTerminator.Enabled")));
			this.pnTerminator.Font = ((System.Drawing.Font)(resources.GetObject("pnTerminator.Font")));
			this.pnTerminator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnTerminator.ImeMode")));
			this.pnTerminator.Location = ((System.Drawing.Point)(resources.GetObject("pnTerminator.Location")));
			this.pnTerminator.Name = "pnTerminator";
			this.pnTerminator.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnTerminator.RightToLeft")));
			this.pnTerminator.Size = ((System.Drawing.Size)(resources.GetObject("pnTerminator.Size")));
			this.pnTerminator.TabIndex = ((int)(resources.GetObject("pnTerminator.TabIndex")));
			this.pnTerminator.Text = resources.GetString("pnTerminator.Text");
			this.pnTerminator.Visible = ((bool)(resources.GetObject("pnTerminator.Visible")));
			// 
			// rdCR
			// 
			this.rdCR.AccessibleDescription = resources.GetString("rdCR.AccessibleDescription");
			this.rdCR.AccessibleName = resources.GetString("rdCR.AccessibleName");
			this.rdCR.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rdCR.Anchor")));
			this.rdCR.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rdCR.Appearance")));
			this.rdCR.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdCR.BackgroundImage")));
			this.rdCR.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdCR.CheckAlign")));
			this.rdCR.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rdCR.Dock")));
			this.rdCR.Enabled = ((bool)(resources.GetObject("rdCR.Enabled")));
			this.rdCR.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rdCR.FlatStyle")));
			this.rdCR.Font = ((System.Drawing.Font)(resources.GetObject("rdCR.Font")));
			this.rdCR.Image = ((System.Drawing.Image)(resources.GetObject("rdCR.Image")));
			this.rdCR.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdCR.ImageAlign")));
			this.rdCR.ImageIndex = ((int)(resources.GetObject("rdCR.ImageIndex")));
			this.rdCR.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rdCR.ImeMode")));
			this.rdCR.Location = ((System.Drawing.Point)(resources.GetObject("rdCR.Location")));
			this.rdCR.Name = "rdCR";
			this.rdCR.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rdCR.RightToLeft")));
			this.rdCR.Size = ((System.Drawing.Size)(resources.GetObject("rdCR.Size")));
			this.rdCR.TabIndex = ((int)(resources.GetObject("rdCR.TabIndex")));
			this.rdCR.Text = resources.GetString("rdCR.Text");
			this.rdCR.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdCR.TextAlign")));
			this.rdCR.Visible = ((bool)(resources.GetObject("rdCR.Visible")));
			// 
			// lbTerminator
			// 
			this.lbTerminator.AccessibleDescription = resources.GetString("lbTerminator.AccessibleDescription");
			this.lbTerminator.AccessibleName = resources.GetString("lbTerminator.AccessibleName");
			this.lbTerminator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbTerminator.Anchor")));
			this.lbTerminator.AutoSize = ((bool)(resources.GetObject("lbTerminator.AutoSize")));
			this.lbTerminator.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbTerminator.Dock")));
			this.lbTerminator.Enabled = ((bool)(resources.GetObject("lbTerminator.Enabled")));
			this.lbTerminator.Font = ((System.Drawing.Font)(resources.GetObject("lbTerminator.Font")));
			this.lbTerminator.Image = ((System.Drawing.Image)(resources.GetObject("lbTerminator.Image")));
			this.lbTerminator.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTerminator.ImageAlign")));
			this.lbTerminator.ImageIndex = ((int)(resources.GetObject("lbTerminator.ImageIndex")));
			this.lbTerminator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbTerminator.ImeMode")));
			this.lbTerminator.Location = ((System.Drawing.Point)(resources.GetObject("lbTerminator.Location")));
			this.lbTerminator.Name = "lbTerminator";
			this.lbTerminator.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbTerminator.RightToLeft")));
			this.lbTerminator.Size = ((System.Drawing.Size)(resources.GetObject("lbTerminator.Size")));
			this.lbTerminator.TabIndex = ((int)(resources.GetObject("lbTerminator.TabIndex")));
			this.lbTerminator.Text = resources.GetString("lbTerminator.Text");
			this.lbTerminator.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTerminator.TextAlign")));
			this.lbTerminator.Visible = ((bool)(resources.GetObject("lbTerminator.Visible")));
			// 
			// rdCRLF
			// 
			this.rdCRLF.AccessibleDescription = resources.GetString("rdCRLF.AccessibleDescription");
			this.rdCRLF.AccessibleName = resources.GetString("rdCRLF.AccessibleName");
			this.rdCRLF.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rdCRLF.Anchor")));
			this.rdCRLF.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rdCRLF.Appearance")));
			this.rdCRLF.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rdCRLF.BackgroundImage")));
			this.rdCRLF.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdCRLF.CheckAlign")));
			this.rdCRLF.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rdCRLF.Dock")));
			this.rdCRLF.Enabled = ((bool)(resources.GetObject("rdCRLF.Enabled")));
			this.rdCRLF.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rdCRLF.FlatStyle")));
			this.rdCRLF.Font = ((System.Drawing.Font)(resources.GetObject("rdCRLF.Font")));
			this.rdCRLF.Image = ((System.Drawing.Image)(resources.GetObject("rdCRLF.Image")));
			this.rdCRLF.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdCRLF.ImageAlign")));
			this.rdCRLF.ImageIndex = ((int)(resources.GetObject("rdCRLF.ImageIndex")));
			this.rdCRLF.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rdCRLF.ImeMode")));
			this.rdCRLF.Location = ((System.Drawing.Point)(resources.GetObject("rdCRLF.Location")));
			this.rdCRLF.Name = "rdCRLF";
			this.rdCRLF.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rdCRLF.RightToLeft")));
			this.rdCRLF.Size = ((System.Drawing.Size)(resources.GetObject("rdCRLF.Size")));
			this.rdCRLF.TabIndex = ((int)(resources.GetObject("rdCRLF.TabIndex")));
			this.rdCRLF.Text = resources.GetString("rdCRLF.Text");
			this.rdCRLF.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rdCRLF.TextAlign")));
			this.rdCRLF.Visible = ((bool)(resources.GetObject("rdCRLF.Visible")));
			// 
			// cbCommunication
			// 
			this.cbCommunication.AccessibleDescription = resources.GetString("cbCommunication.AccessibleDescription");
			this.cbCommunication.AccessibleName = resources.GetString("cbCommunication.AccessibleName");
			this.cbCommunication.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbCommunication.Anchor")));
			this.cbCommunication.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbCommunication.BackgroundImage")));
			this.cbCommunication.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbCommunication.Dock")));
			this.cbCommunication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCommunication.Enabled = ((bool)(resources.GetObject("cbCommunication.Enabled")));
			this.cbCommunication.Font = ((System.Drawing.Font)(resources.GetObject("cbCommunication.Font")));
			this.cbCommunication.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbCommunication.ImeMode")));
			this.cbCommunication.IntegralHeight = ((bool)(resources.GetObject("cbCommunication.IntegralHeight")));
			this.cbCommunication.ItemHeight = ((int)(resources.GetObject("cbCommunication.ItemHeight")));
			this.cbCommunication.Items.AddRange(new object[] {
															 resources.GetString("cbCommunication.Items"),
															 resources.GetString("cbCommunication.Items1"),
															 resources.GetString("cbCommunication.Items2"),
															 resources.GetString("cbCommunication.Items3")});
			this.cbCommunication.Location = ((System.Drawing.Point)(resources.GetObject("cbCommunication.Location")));
			this.cbCommunication.MaxDropDownItems = ((int)(resources.GetObject("cbCommunication.MaxDropDownItems")));
			this.cbCommunication.MaxLength = ((int)(resources.GetObject("cbCommunication.MaxLength")));
			this.cbCommunication.Name = "cbCommunication";
			this.cbCommunication.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbCommunication.RightToLeft")));
			this.cbCommunication.Size = ((System.Drawing.Size)(resources.GetObject("cbCommunication.Size")));
			this.cbCommunication.TabIndex = ((int)(resources.GetObject("cbCommunication.TabIndex")));
			this.cbCommunication.Text = resources.GetString("cbCommunication.Text");
			this.cbCommunication.Visible = ((bool)(resources.GetObject("cbCommunication.Visible")));
			this.cbCommunication.SelectedIndexChanged += new System.EventHandler(this.cbCommunication_SelectedIndexChanged);
			// 
			// lbCommunication
			// 
			this.lbCommunication.AccessibleDescription = resources.GetString("lbCommunication.AccessibleDescription");
			this.lbCommunication.AccessibleName = resources.GetString("lbCommunication.AccessibleName");
			this.lbCommunication.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbCommunication.Anchor")));
			this.lbCommunication.AutoSize = ((bool)(resources.GetObject("lbCommunication.AutoSize")));
			this.lbCommunication.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbCommunication.Dock")));
			this.lbCommunication.Enabled = ((bool)(resources.GetObject("lbCommunication.Enabled")));
			this.lbCommunication.Font = ((System.Drawing.Font)(resources.GetObject("lbCommunication.Font")));
			this.lbCommunication.Image = ((System.Drawing.Image)(resources.GetObject("lbCommunication.Image")));
			this.lbCommunication.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbCommunication.ImageAlign")));
			this.lbCommunication.ImageIndex = ((int)(resources.GetObject("lbCommunication.ImageIndex")));
			this.lbCommunication.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbCommunication.ImeMode")));
			this.lbCommunication.Location = ((System.Drawing.Point)(resources.GetObject("lbCommunication.Location")));
			this.lbCommunication.Name = "lbCommunication";
			this.lbCommunication.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbCommunication.RightToLeft")));
			this.lbCommunication.Size = ((System.Drawing.Size)(resources.GetObject("lbCommunication.Size")));
			this.lbCommunication.TabIndex = ((int)(resources.GetObject("lbCommunication.TabIndex")));
			this.lbCommunication.Text = resources.GetString("lbCommunication.Text");
			this.lbCommunication.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbCommunication.TextAlign")));
			this.lbCommunication.Visible = ((bool)(resources.GetObject("lbCommunication.Visible")));
			// 
			// udStationSub
			// 
			this.udStationSub.AccessibleDescription = resources.GetString("udStationSub.AccessibleDescription");
			this.udStationSub.AccessibleName = resources.GetString("udStationSub.AccessibleName");
			this.udStationSub.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("udStationSub.Anchor")));
			this.udStationSub.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("udStationSub.Dock")));
			this.udStationSub.Enabled = ((bool)(resources.GetObject("udStationSub.Enabled")));
			this.udStationSub.Font = ((System.Drawing.Font)(resources.GetObject("udStationSub.Font")));
			this.udStationSub.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("udStationSub.ImeMode")));
			this.udStationSub.Location = ((System.Drawing.Point)(resources.GetObject("udStationSub.Location")));
			this.udStationSub.Name = "udStationSub";
			this.udStationSub.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("udStationSub.RightToLeft")));
			this.udStationSub.Size = ((System.Drawing.Size)(resources.GetObject("udStationSub.Size")));
			this.udStationSub.TabIndex = ((int)(resources.GetObject("udStationSub.TabIndex")));
			this.udStationSub.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("udStationSub.TextAlign")));
			this.udStationSub.ThousandsSeparator = ((bool)(resources.GetObject("udStationSub.ThousandsSeparator")));
			this.udStationSub.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("udStationSub.UpDownAlign")));
			this.udStationSub.Visible = ((bool)(resources.GetObject("udStationSub.Visible")));
			// 
			// lbStationSub
			// 
			this.lbStationSub.AccessibleDescription = resources.GetString("lbStationSub.AccessibleDescription");
			this.lbStationSub.AccessibleName = resources.GetString("lbStationSub.AccessibleName");
			this.lbStationSub.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbStationSub.Anchor")));
			this.lbStationSub.AutoSize = ((bool)(resources.GetObject("lbStationSub.AutoSize")));
			this.lbStationSub.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbStationSub.Dock")));
			this.lbStationSub.Enabled = ((bool)(resources.GetObject("lbStationSub.Enabled")));
			this.lbStationSub.Font = ((System.Drawing.Font)(resources.GetObject("lbStationSub.Font")));
			this.lbStationSub.Image = ((System.Drawing.Image)(resources.GetObject("lbStationSub.Image")));
			this.lbStationSub.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbStationSub.ImageAlign")));
			this.lbStationSub.ImageIndex = ((int)(resources.GetObject("lbStationSub.ImageIndex")));
			this.lbStationSub.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbStationSub.ImeMode")));
			this.lbStationSub.Location = ((System.Drawing.Point)(resources.GetObject("lbStationSub.Location")));
			this.lbStationSub.Name = "lbStationSub";
			this.lbStationSub.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbStationSub.RightToLeft")));
			this.lbStationSub.Size = ((System.Drawing.Size)(resources.GetObject("lbStationSub.Size")));
			this.lbStationSub.TabIndex = ((int)(resources.GetObject("lbStationSub.TabIndex")));
			this.lbStationSub.Text = resources.GetString("lbStationSub.Text");
			this.lbStationSub.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbStationSub.TextAlign")));
			this.lbStationSub.Visible = ((bool)(resources.GetObject("lbStationSub.Visible")));
			// 
			// udTxTimeout
			// 
			this.udTxTimeout.AccessibleDescription = resources.GetString("udTxTimeout.AccessibleDescription");
			this.udTxTimeout.AccessibleName = resources.GetString("udTxTimeout.AccessibleName");
			this.udTxTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("udTxTimeout.Anchor")));
			this.udTxTimeout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("udTxTimeout.Dock")));
			this.udTxTimeout.Enabled = ((bool)(resources.GetObject("udTxTimeout.Enabled")));
			this.udTxTimeout.Font = ((System.Drawing.Font)(resources.GetObject("udTxTimeout.Font")));
			this.udTxTimeout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("udTxTimeout.ImeMode")));
			this.udTxTimeout.Location = ((System.Drawing.Point)(resources.GetObject("udTxTimeout.Location")));
			this.udTxTimeout.Maximum = new System.Decimal(new int[] {
																		255,
																		0,
																		0,
																		0});
			this.udTxTimeout.Name = "udTxTimeout";
			this.udTxTimeout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("udTxTimeout.RightToLeft")));
			this.udTxTimeout.Size = ((System.Drawing.Size)(resources.GetObject("udTxTimeout.Size")));
			this.udTxTimeout.TabIndex = ((int)(resources.GetObject("udTxTimeout.TabIndex")));
			this.udTxTimeout.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("udTxTimeout.TextAlign")));
			this.udTxTimeout.ThousandsSeparator = ((bool)(resources.GetObject("udTxTimeout.ThousandsSeparator")));
			this.udTxTimeout.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("udTxTimeout.UpDownAlign")));
			this.udTxTimeout.Value = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.udTxTimeout.Visible = ((bool)(resources.GetObject("udTxTimeout.Visible")));
			// 
			// lbTxTimeout2
			// 
			this.lbTxTimeout2.AccessibleDescription = resources.GetString("lbTxTimeout2.AccessibleDescription");
			this.lbTxTimeout2.AccessibleName = resources.GetString("lbTxTimeout2.AccessibleName");
			this.lbTxTimeout2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbTxTimeout2.Anchor")));
			this.lbTxTimeout2.AutoSize = ((bool)(resources.GetObject("lbTxTimeout2.AutoSize")));
			this.lbTxTimeout2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbTxTimeout2.Dock")));
			this.lbTxTimeout2.Enabled = ((bool)(resources.GetObject("lbTxTimeout2.Enabled")));
			this.lbTxTimeout2.Font = ((System.Drawing.Font)(resources.GetObject("lbTxTimeout2.Font")));
			this.lbTxTimeout2.Image = ((System.Drawing.Image)(resources.GetObject("lbTxTimeout2.Image")));
			this.lbTxTimeout2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTxTimeout2.ImageAlign")));
			this.lbTxTimeout2.ImageIndex = ((int)(resources.GetObject("lbTxTimeout2.ImageIndex")));
			this.lbTxTimeout2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbTxTimeout2.ImeMode")));
			this.lbTxTimeout2.Location = ((System.Drawing.Point)(resources.GetObject("lbTxTimeout2.Location")));
			this.lbTxTimeout2.Name = "lbTxTimeout2";
			this.lbTxTimeout2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbTxTimeout2.RightToLeft")));
			this.lbTxTimeout2.Size = ((System.Drawing.Size)(resources.GetObject("lbTxTimeout2.Size")));
			this.lbTxTimeout2.TabIndex = ((int)(resources.GetObject("lbTxTimeout2.TabIndex")));
			this.lbTxTimeout2.Text = resources.GetString("lbTxTimeout2.Text");
			this.lbTxTimeout2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTxTimeout2.TextAlign")));
			this.lbTxTimeout2.Visible = ((bool)(resources.GetObject("lbTxTimeout2.Visible")));
			// 
			// lbTxTimeout
			// 
			this.lbTxTimeout.AccessibleDescription = resources.GetString("lbTxTimeout.AccessibleDescription");
			this.lbTxTimeout.AccessibleName = resources.GetString("lbTxTimeout.AccessibleName");
			this.lbTxTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbTxTimeout.Anchor")));
			this.lbTxTimeout.AutoSize = ((bool)(resources.GetObject("lbTxTimeout.AutoSize")));
			this.lbTxTimeout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbTxTimeout.Dock")));
			this.lbTxTimeout.Enabled = ((bool)(resources.GetObject("lbTxTimeout.Enabled")));
			this.lbTxTimeout.Font = ((System.Drawing.Font)(resources.GetObject("lbTxTimeout.Font")));
			this.lbTxTimeout.Image = ((System.Drawing.Image)(resources.GetObject("lbTxTimeout.Image")));
			this.lbTxTimeout.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTxTimeout.ImageAlign")));
			this.lbTxTimeout.ImageIndex = ((int)(resources.GetObject("lbTxTimeout.ImageIndex")));
			this.lbTxTimeout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbTxTimeout.ImeMode")));
			this.lbTxTimeout.Location = ((System.Drawing.Point)(resources.GetObject("lbTxTimeout.Location")));
			this.lbTxTimeout.Name = "lbTxTimeout";
			this.lbTxTimeout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbTxTimeout.RightToLeft")));
			this.lbTxTimeout.Size = ((System.Drawing.Size)(resources.GetObject("lbTxTimeout.Size")));
			this.lbTxTimeout.TabIndex = ((int)(resources.GetObject("lbTxTimeout.TabIndex")));
			this.lbTxTimeout.Text = resources.GetString("lbTxTimeout.Text");
			this.lbTxTimeout.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTxTimeout.TextAlign")));
			this.lbTxTimeout.Visible = ((bool)(resources.GetObject("lbTxTimeout.Visible")));
			// 
			// pnTxTimeout
			// 
			this.pnTxTimeout.AccessibleDescription = resources.GetString("pnTxTimeout.AccessibleDescription");
			this.pnTxTimeout.AccessibleName = resources.GetString("pnTxTimeout.AccessibleName");
			this.pnTxTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnTxTimeout.Anchor")));
			this.pnTxTimeout.AutoScroll = ((bool)(resources.GetObject("pnTxTimeout.AutoScroll")));
			this.pnTxTimeout.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnTxTimeout.AutoScrollMargin")));
			this.pnTxTimeout.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnTxTimeout.AutoScrollMinSize")));
			this.pnTxTimeout.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnTxTimeout.BackgroundImage")));
			this.pnTxTimeout.Controls.Add(this.udTxTimeout);
			this.pnTxTimeout.Controls.Add(this.lbTxTimeout2);
			this.pnTxTimeout.Controls.Add(this.lbTxTimeout);
			this.pnTxTimeout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnTxTimeout.Dock")));
			this.pnTxTimeout.Enabled = ((bool)(resources.GetObject("pnTxTimeout.Enabled")));
			this.pnTxTimeout.Font = ((System.Drawing.Font)(resources.GetObject("pnTxTimeout.Font")));
			this.pnTxTimeout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnTxTimeout.ImeMode")));
			this.pnTxTimeout.Location = ((System.Drawing.Point)(resources.GetObject("pnTxTimeout.Location")));
			this.pnTxTimeout.Name = "pnTxTimeout";
			this.pnTxTimeout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnTxTimeout.RightToLeft")));
			this.pnTxTimeout.Size = ((System.Drawing.Size)(resources.GetObject("pnTxTimeout.Size")));
			this.pnTxTimeout.TabIndex = ((int)(resources.GetObject("pnTxTimeout.TabIndex")));
			this.pnTxTimeout.Text = resources.GetString("pnTxTimeout.Text");
			this.pnTxTimeout.Visible = ((bool)(resources.GetObject("pnTxTimeout.Visible")));
			// 
			// PortSIOControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.pnTxTimeout);
			this.Controls.Add(this.gpExtentionMode);
			this.Controls.Add(this.pnProtocol);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PortSIOControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.PortSIOControl_Load);
			this.Controls.SetChildIndex(this.pnProtocol, 0);
			this.Controls.SetChildIndex(this.gpExtentionMode, 0);
			this.Controls.SetChildIndex(this.pnTxTimeout, 0);
			this.pnProtocol.ResumeLayout(false);
			this.gpExtentionMode.ResumeLayout(false);
			this.pnTerminator.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udStationSub)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udTxTimeout)).EndInit();
			this.pnTxTimeout.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		// データをテキスト ボックスと変数の間で交換するために呼び出されます
		// パラメータ:
		//      bSave:  変数からデータを取得する場合はtrue
		public override UInt32 DoDataExchange(bool bSave)
		{
			// スーパークラスのDoDataExchangeのコール
			base.DoDataExchange(bSave);

			//--- DIG_MTMで追加・変更された項目 ---
			//送信タイムアウト
			DDX_Text(bSave, udTxTimeout, string.Format("[sio],{0}", DIG_MTM_SIO_TXTIMEOUT));
		
			//通信モード
			DDX_Radio(bSave, rdCompatibility, string.Format("[sio],{0}", DIG_MTM_SIO_MODE), "0");
			// Both mode radios share one key: the compatibility radio stands for "0" and the
			// extension radio for "1".
			DDX_Radio(bSave, rdExtension, string.Format("[sio],{0}", DIG_MTM_SIO_MODE), "1");

			//本体局番
			DDX_Text(bSave, udStationSub, string.Format("[sio],{0}", DIG_MTM_SIO_MACHINE_NO));

			//通信方法
			DDX_Combo(bSave, cbCommunication, string.Format("[sio],{0}", DIG_MTM_SIO_COMMU_TYPE),
				new string[]{"0","1","2","3"});

			//終端子
			DDX_Radio(bSave, rdCRLF, string.Format("[sio],{0}", DIG_MTM_SIO_TARMINATOR), "0");
			// The terminator key stores "0" for CR+LF and "1" for CR.
			DDX_Radio(bSave, rdCR, string.Format("[sio],{0}", DIG_MTM_SIO_TARMINATOR), "1");

			//チェックサム・ACK/NAK
			DDX_Check(bSave, ckExt, string.Format("[sio],{0}", DIG_MTM_SIO_CHECKSUM));
			DDX_Check(bSave, ckACK, string.Format("[sio],{0}", DIG_MTM_SIO_ACK));
			DDX_Check(bSave, ckNAK, string.Format("[sio],{0}", DIG_MTM_SIO_NAK));

			// The result is always 0, whatever the base exchange or the individual bindings did.
			return 0;
		}

		//----------------------------------------------------------
		// サマリーに説明を追加
		//　継承：	EditDriver::ENFormBase
		//   対象：	サマリーシート
		//   引数：	strTitle		設定項目名
		//			strValue		設定値
		//   返値：	なし
		public override void AddSummary (string strTitle, string strValue)
		{
			// In compatibility mode the extension-only entries are left out of the summary; the
			// check-box entries are matched by their display text, not by a "[sio]" key.
			if (rdExtension.Checked == false)
			{
				if ((strTitle == string.Format("[sio],{0}", DIG_MTM_SIO_MACHINE_NO))
					|| (strTitle == string.Format("[sio],{0}", DIG_MTM_SIO_COMMU_TYPE))
					|| (strTitle == string.Format("[sio],{0}", DIG_MTM_SIO_TARMINATOR))
					|| (strTitle == ckExt.Text)
					|| (strTitle == ckACK.Text)
					|| (strTitle == ckNAK.Text))
				{
					return;
				}
			}
			else
			{
				//ターミネータが使用不可の時
				if (pnTerminator.Enabled == false)
				{
					// In extension mode the terminator is left out only while its panel is
					// disabled, which happens for the binary communication types.
					if (strTitle == string.Format("[sio],{0}", DIG_MTM_SIO_TARMINATOR))
						return;
				}
			}

			base.AddSummary(strTitle, strValue);
		}

		//通信種別
		private enum EN_COMMU_TYPE
		{
			/// <summary>
			/// These values are the combo item indices, so the switch below can cast SelectedIndex
			/// directly.
			/// </summary>
			EN_COMMU_TYPE_1_1_ASCII		= 0,
			EN_COMMU_TYPE_1_1_BIN		= 1,
			EN_COMMU_TYPE_1_N_ASCII		= 2,
			EN_COMMU_TYPE_1_N_BIN		= 3
		}

		/// <summary>
		/// Applies the current mode once at load, so the enabled states match the radio state
		/// before the user changes anything.
		/// </summary>
		private void PortSIOControl_Load(object sender, System.EventArgs e)
		{
			//通信モードの初期化
			ControlModeSetting(rdExtension.Checked);
		}
		//拡張モード
		private void rdExtension_CheckedChanged(object sender, System.EventArgs e)
		{
			//拡張モード
			ControlModeSetting(true);
		}
		//互換モード
		private void rdCompatibility_CheckedChanged(object sender, System.EventArgs e)
		{
			//互換モード
			ControlModeSetting(false);
		}

		//通信種別が変更された時
		private void cbCommunication_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//選択された値により、設定可/不可を設定する
			ControlWithCommunicationType();
		}

		//==========================================================
		// モードの切替え時の画面動作
		//　継承：	なし
		//   対象：	
		//   引数：	bExtention:	true = 拡張モード、false = 互換モード
		//   返値：	無し
		private void ControlModeSetting(bool bExtention)
		{
			//拡張モードと互換モードでコントロールの動作を変更する
			gpExtentionMode.Enabled = bExtention;

			//選択された値により、設定可/不可を設定する
			ControlWithCommunicationType();
		}

		//==========================================================
		// 通信種別の変更時の動作
		//　継承：	なし
		//   対象：	
		//   引数：	なし
		//   返値：	無し
		private void ControlWithCommunicationType()
		{
			//選択された値を取得する
			int nSel = cbCommunication.SelectedIndex;

			// The XON/XOFF radio belongs to the base control and is looked up by name each time.
			RadioButton rb = (RadioButton)ControlGet("rdFlowXONXOFF");		//RadioButton

			// With nothing selected SelectedIndex is -1, no case matches, and the enabled states
			// stay as they were.
			switch((EN_COMMU_TYPE)nSel)
			{
				case EN_COMMU_TYPE.EN_COMMU_TYPE_1_1_ASCII:
				case EN_COMMU_TYPE.EN_COMMU_TYPE_1_N_ASCII:
					//ターミネータ
					pnTerminator.Enabled = true;
					//XON/XOFF
					rb.Enabled = true;
					break;
				// For the binary types XON/XOFF stays usable only when the extension group is
				// disabled (compatibility mode); if it becomes disabled while selected, flow
				// control switches to the base "none" radio so no disabled option stays checked.
				case EN_COMMU_TYPE.EN_COMMU_TYPE_1_1_BIN:
				case EN_COMMU_TYPE.EN_COMMU_TYPE_1_N_BIN:
					//ターミネータ
					pnTerminator.Enabled = false;

					//XON/XOFF
					rb.Enabled = (!gpExtentionMode.Enabled);

					//使用不可になって、XON/XOFFが選択されている時
					if((rb.Enabled == false) && (rb.Checked == true))
					{
						((RadioButton)ControlGet("rdFlowNone")).Checked = true;
					}
					break;
			}
		}
	}
}
