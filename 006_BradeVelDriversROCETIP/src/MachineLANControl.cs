/*
 * Edits one node's connection settings: a controller series or IOI model, the IP address, and the
 * slot enable flag and slot number. DoDataExchange moves these values between the controls and
 * m_api keys of the form "[node],name", in both directions. The EXTFile holds the IOI models in
 * slots 4 to 35. m_CurModel tracks which model is selected, and ReleaseModel and AddRefModel are
 * called when that selection changes. The New, Import and Edit buttons open an IOIEntryList dialog
 * on a model, then reload the IOI list and select the model. Whether models may be edited is read
 * from the api by SetExtEdit.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;


namespace BradeVel.Drivers.ROC_ETIP
{
	/// <summary>
	/// Series indices 0 to 3 are stored directly as the model value, while an IOI selection stores
	/// the EXT slot index of the chosen model.
	/// </summary>
	public class MachineLANControl : BradeVel.BaseClasses.EditDriver.DriverControl
	{
		private BradeVel.BaseClasses.EditDriver.IPControl ipControl;
		private System.Windows.Forms.Label lbIPAddress;
		private System.Windows.Forms.NumericUpDown udSlotNumber;
		private System.Windows.Forms.Label lbSlotNumber;
		private System.Windows.Forms.Label lbChangeSeriesWarning;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ComboBox cbPlcSeries;
		private System.Windows.Forms.Label lbSeries;
		private System.Windows.Forms.CheckBox chEnableSlot;
		private System.Windows.Forms.Button btImport;
		private System.Windows.Forms.Button btNew;
		private System.Windows.Forms.Button btEdit;
		private System.Windows.Forms.ComboBox cbIOIFile;
        private System.Windows.Forms.Label lbIOIFile;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Stays true until SetExtEdit reads DriverProperty.IsEditableExtFile. When false it blocks
        /// Import and New and moving to an IOI series, and DoDataExchange then saves the model as a
        /// plain index.
        /// </summary>
        private bool m_bEnableEdit = true;

        /// <summary>
        /// Supplies message boxes and button texts from the resource set named in the constructor.
        /// </summary>
        private System.Resources.ResourceManager m_MyrmString;

        /// <summary>
        /// Index of the current selection: a cbPlcSeries index when below 4, otherwise an EXTFile
        /// model slot.
        /// </summary>
        private UInt16  m_CurModel;
        private EXTFile m_EXTFile;
        private XMLFile m_XMLSettings;

        /// <summary>
        /// Set on the first qualifying paint so that the read-only notice appears only once.
        /// </summary>
        private bool m_bShowedMessage;

        /// <summary>
        /// Snapshot of m_CurModel taken at load. Save and EditTagData compare against it to tell
        /// whether the loaded model is still the selected one.
        /// </summary>
        private UInt16 m_InitModel;
        /// <summary>
        /// Change kind reported by IOIEntryList edits. RENAMED, when the api supports renaming
        /// variables, makes save write model -2 instead of -1.
        /// </summary>
        private IOI_CHANGED_VALUE m_ChangedModel;

		public MachineLANControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			Group = "guimachinesio";

			// Each api key is mapped to the label text shown for it. EnableSlot and SlotNumber
			// share the slot label.
			m_TitleTbl[String.Format("{0},{1}", @"[node]", @"model")]			= lbSeries.Text;
            m_TitleTbl[String.Format("{0},{1}", @"[node]", @"IPAddress")]		= lbIPAddress.Text;
            m_TitleTbl[String.Format("{0},{1}", @"[node]", @"EnableSlot")]		= lbSlotNumber.Text;
            m_TitleTbl[String.Format("{0},{1}", @"[node]", @"SlotNumber")]		= lbSlotNumber.Text;
            m_TitleTbl[String.Format("{0},{1}", @"[node]", @"IOIFile")]			= lbIOIFile.Text;

            // The resource base name comes from the runtime namespace, for example
            // "BradeVel.Drivers.ROC_ETIP" gives "BradeVel.Drivers.ROC_ETIP.String".
            string resourceAddr = String.Format("{0}.String", this.GetType().Namespace);
            m_MyrmString = new System.Resources.ResourceManager(resourceAddr, Assembly.GetExecutingAssembly());

            m_XMLSettings = new XMLFile();

            m_EXTFile = new EXTFile();
            // The size limit is copied from the XML settings before any EXT file is loaded.
            m_EXTFile.m_ulMaxEXTFileSize = m_XMLSettings.MaxEXTFileSize;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			// The closed notification is raised after base disposal, whether or not disposing is
			// true.
			PerformClosed(this, new EventArgs());
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MachineLANControl));
			this.udSlotNumber = new System.Windows.Forms.NumericUpDown();
			this.lbSlotNumber = new System.Windows.Forms.Label();
			this.lbIPAddress = new System.Windows.Forms.Label();
			this.ipControl = new BradeVel.BaseClasses.EditDriver.IPControl();
			this.lbChangeSeriesWarning = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.cbPlcSeries = new System.Windows.Forms.ComboBox();
			this.lbSeries = new System.Windows.Forms.Label();
			this.chEnableSlot = new System.Windows.Forms.CheckBox();
			this.btNew = new System.Windows.Forms.Button();
			this.btEdit = new System.Windows.Forms.Button();
			this.cbIOIFile = new System.Windows.Forms.ComboBox();
			this.lbIOIFile = new System.Windows.Forms.Label();
			this.btImport = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.udSlotNumber)).BeginInit();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// udSlotNumber
			// 
			this.udSlotNumber.AccessibleDescription = ((string)(resources.GetObject("udSlotNumber.AccessibleDescription")));
			this.udSlotNumber.AccessibleName = ((string)(resources.GetObject("udSlotNumber.AccessibleName")));
			this.udSlotNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("udSlotNumber.Anchor")));
			this.udSlotNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("udSlotNumber.Dock")));
			this.udSlotNumber.Enabled = ((bool)(resources.GetObject("udSlotNumber.Enabled")));
			this.udSlotNumber.Font = ((System.Drawing.Font)(resources.GetObject("udSlotNumber.Font")));
			this.udSlotNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("udSlotNumber.ImeMode")));
			this.udSlotNumber.Location = ((System.Drawing.Point)(resources.GetObject("udSlotNumber.Location")));
			this.udSlotNumber.Maximum = new System.Decimal(new int[] {
																		 20,
																		 0,
																		 0,
																		 0});
			this.udSlotNumber.Name = "udSlotNumber";
			this.udSlotNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("udSlotNumber.RightToLeft")));
			this.udSlotNumber.Size = ((System.Drawing.Size)(resources.GetObject("udSlotNumber.Size")));
			this.udSlotNumber.TabIndex = ((int)(resources.GetObject("udSlotNumber.TabIndex")));
			this.udSlotNumber.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("udSlotNumber.TextAlign")));
			this.udSlotNumber.ThousandsSeparator = ((bool)(resources.GetObject("udSlotNumber.ThousandsSeparator")));
			this.udSlotNumber.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("udSlotNumber.UpDownAlign")));
			this.udSlotNumber.Visible = ((bool)(resources.GetObject("udSlotNumber.Visible")));
			// 
			// lbSlotNumber
			// 
			this.lbSlotNumber.AccessibleDescription = ((string)(resources.GetObject("lbSlotNumber.AccessibleDescription")));
			this.lbSlotNumber.AccessibleName = ((string)(resources.GetObject("lbSlotNumber.AccessibleName")));
			this.lbSlotNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbSlotNumber.Anchor")));
			this.lbSlotNumber.AutoSize = ((bool)(resources.GetObject("lbSlotNumber.AutoSize")));
			this.lbSlotNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbSlotNumber.Dock")));
			this.lbSlotNumber.Enabled = ((bool)(resources.GetObject("lbSlotNumber.Enabled")));
			this.lbSlotNumber.Font = ((System.Drawing.Font)(resources.GetObject("lbSlotNumber.Font")));
			this.lbSlotNumber.Image = ((System.Drawing.Image)(resources.GetObject("lbSlotNumber.Image")));
			this.lbSlotNumber.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbSlotNumber.ImageAlign")));
			this.lbSlotNumber.ImageIndex = ((int)(resources.GetObject("lbSlotNumber.ImageIndex")));
			this.lbSlotNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbSlotNumber.ImeMode")));
			this.lbSlotNumber.Location = ((System.Drawing.Point)(resources.GetObject("lbSlotNumber.Location")));
			this.lbSlotNumber.Name = "lbSlotNumber";
			this.lbSlotNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbSlotNumber.RightToLeft")));
			this.lbSlotNumber.Size = ((System.Drawing.Size)(resources.GetObject("lbSlotNumber.Size")));
			this.lbSlotNumber.TabIndex = ((int)(resources.GetObject("lbSlotNumber.TabIndex")));
			this.lbSlotNumber.Text = resources.GetString("lbSlotNumber.Text");
			this.lbSlotNumber.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbSlotNumber.TextAlign")));
			this.lbSlotNumber.Visible = ((bool)(resources.GetObject("lbSlotNumber.Visible")));
			// 
			// lbIPAddress
			// 
			this.lbIPAddress.AccessibleDescription = ((string)(resources.GetObject("lbIPAddress.AccessibleDescription")));
			this.lbIPAddress.AccessibleName = ((string)(resources.GetObject("lbIPAddress.AccessibleName")));
			this.lbIPAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbIPAddress.Anchor")));
			this.lbIPAddress.AutoSize = ((bool)(resources.GetObject("lbIPAddress.AutoSize")));
			this.lbIPAddress.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbIPAddress.Dock")));
			this.lbIPAddress.Enabled = ((bool)(resources.GetObject("lbIPAddress.Enabled")));
			this.lbIPAddress.Font = ((System.Drawing.Font)(resources.GetObject("lbIPAddress.Font")));
			this.lbIPAddress.Image = ((System.Drawing.Image)(resources.GetObject("lbIPAddress.Image")));
			this.lbIPAddress.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbIPAddress.ImageAlign")));
			this.lbIPAddress.ImageIndex = ((int)(resources.GetObject("lbIPAddress.ImageIndex")));
			this.lbIPAddress.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbIPAddress.ImeMode")));
			this.lbIPAddress.Location = ((System.Drawing.Point)(resources.GetObject("lbIPAddress.Location")));
			this.lbIPAddress.Name = "lbIPAddress";
			this.lbIPAddress.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbIPAddress.RightToLeft")));
			this.lbIPAddress.Size = ((System.Drawing.Size)(resources.GetObject("lbIPAddress.Size")));
			this.lbIPAddress.TabIndex = ((int)(resources.GetObject("lbIPAddress.TabIndex")));
			this.lbIPAddress.Text = resources.GetString("lbIPAddress.Text");
			this.lbIPAddress.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbIPAddress.TextAlign")));
			this.lbIPAddress.Visible = ((bool)(resources.GetObject("lbIPAddress.Visible")));
			// 
			// ipControl
			// 
			this.ipControl.AccessibleDescription = ((string)(resources.GetObject("ipControl.AccessibleDescription")));
			this.ipControl.AccessibleName = ((string)(resources.GetObject("ipControl.AccessibleName")));
			this.ipControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ipControl.Anchor")));
			this.ipControl.AutoScroll = ((bool)(resources.GetObject("ipControl.AutoScroll")));
			this.ipControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("ipControl.AutoScrollMargin")));
			this.ipControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("ipControl.AutoScrollMinSize")));
			this.ipControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ipControl.BackgroundImage")));
			this.ipControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ipControl.Dock")));
			this.ipControl.Enabled = ((bool)(resources.GetObject("ipControl.Enabled")));
			this.ipControl.Font = ((System.Drawing.Font)(resources.GetObject("ipControl.Font")));
			this.ipControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ipControl.ImeMode")));
			this.ipControl.Location = ((System.Drawing.Point)(resources.GetObject("ipControl.Location")));
			this.ipControl.Name = "ipControl";
			this.ipControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ipControl.RightToLeft")));
			this.ipControl.Size = ((System.Drawing.Size)(resources.GetObject("ipControl.Size")));
			this.ipControl.TabIndex = ((int)(resources.GetObject("ipControl.TabIndex")));
			this.ipControl.Visible = ((bool)(resources.GetObject("ipControl.Visible")));
			// 
			// lbChangeSeriesWarning
			// 
			this.lbChangeSeriesWarning.AccessibleDescription = ((string)(resources.GetObject("lbChangeSeriesWarning.AccessibleDescription")));
			this.lbChangeSeriesWarning.AccessibleName = ((string)(resources.GetObject("lbChangeSeriesWarning.AccessibleName")));
			this.lbChangeSeriesWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbChangeSeriesWarning.Anchor")));
			this.lbChangeSeriesWarning.AutoSize = ((bool)(resources.GetObject("lbChangeSeriesWarning.AutoSize")));
			this.lbChangeSeriesWarning.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbChangeSeriesWarning.Dock")));
			this.lbChangeSeriesWarning.Enabled = ((bool)(resources.GetObject("lbChangeSeriesWarning.Enabled")));
			this.lbChangeSeriesWarning.Font = ((System.Drawing.Font)(resources.GetObject("lbChangeSeriesWarning.Font")));
			this.lbChangeSeriesWarning.Image = ((System.Drawing.Image)(resources.GetObject("lbChangeSeriesWarning.Image")));
			this.lbChangeSeriesWarning.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbChangeSeriesWarning.ImageAlign")));
			this.lbChangeSeriesWarning.ImageIndex = ((int)(resources.GetObject("lbChangeSeriesWarning.ImageIndex")));
			this.lbChangeSeriesWarning.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbChangeSeriesWarning.ImeMode")));
			this.lbChangeSeriesWarning.Location = ((System.Drawing.Point)(resources.GetObject("lbChangeSeriesWarning.Location")));
			this.lbChangeSeriesWarning.Name = "lbChangeSeriesWarning";
			this.lbChangeSeriesWarning.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbChangeSeriesWarning.RightToLeft")));
			this.lbChangeSeriesWarning.Size = ((System.Drawing.Size)(resources.GetObject("lbChangeSeriesWarning.Size")));
			this.lbChangeSeriesWarning.TabIndex = ((int)(resources.GetObject("lbChangeSeriesWarning.TabIndex")));
			this.lbChangeSeriesWarning.Text = resources.GetString("lbChangeSeriesWarning.Text");
			this.lbChangeSeriesWarning.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbChangeSeriesWarning.TextAlign")));
			this.lbChangeSeriesWarning.Visible = ((bool)(resources.GetObject("lbChangeSeriesWarning.Visible")));
			// 
			// panel2
			// 
			this.panel2.AccessibleDescription = ((string)(resources.GetObject("panel2.AccessibleDescription")));
			this.panel2.AccessibleName = ((string)(resources.GetObject("panel2.AccessibleName")));
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel2.Anchor")));
			this.panel2.AutoScroll = ((bool)(resources.GetObject("panel2.AutoScroll")));
			this.panel2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel2.AutoScrollMargin")));
			this.panel2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel2.AutoScrollMinSize")));
			this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
			this.panel2.Controls.Add(this.cbPlcSeries);
			this.panel2.Controls.Add(this.lbSeries);
			this.panel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel2.Dock")));
			this.panel2.Enabled = ((bool)(resources.GetObject("panel2.Enabled")));
			this.panel2.Font = ((System.Drawing.Font)(resources.GetObject("panel2.Font")));
			this.panel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel2.ImeMode")));
			this.panel2.Location = ((System.Drawing.Point)(resources.GetObject("panel2.Location")));
			this.panel2.Name = "panel2";
			this.panel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel2.RightToLeft")));
			this.panel2.Size = ((System.Drawing.Size)(resources.GetObject("panel2.Size")));
			this.panel2.TabIndex = ((int)(resources.GetObject("panel2.TabIndex")));
			this.panel2.Text = resources.GetString("panel2.Text");
			this.panel2.Visible = ((bool)(resources.GetObject("panel2.Visible")));
			// 
			// cbPlcSeries
			// 
			this.cbPlcSeries.AccessibleDescription = ((string)(resources.GetObject("cbPlcSeries.AccessibleDescription")));
			this.cbPlcSeries.AccessibleName = ((string)(resources.GetObject("cbPlcSeries.AccessibleName")));
			this.cbPlcSeries.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbPlcSeries.Anchor")));
			this.cbPlcSeries.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbPlcSeries.BackgroundImage")));
			this.cbPlcSeries.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbPlcSeries.Dock")));
			this.cbPlcSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPlcSeries.Enabled = ((bool)(resources.GetObject("cbPlcSeries.Enabled")));
			this.cbPlcSeries.Font = ((System.Drawing.Font)(resources.GetObject("cbPlcSeries.Font")));
			this.cbPlcSeries.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbPlcSeries.ImeMode")));
			this.cbPlcSeries.IntegralHeight = ((bool)(resources.GetObject("cbPlcSeries.IntegralHeight")));
			this.cbPlcSeries.ItemHeight = ((int)(resources.GetObject("cbPlcSeries.ItemHeight")));
			this.cbPlcSeries.Items.AddRange(new object[] {
															 resources.GetString("cbPlcSeries.Items"),
															 resources.GetString("cbPlcSeries.Items1"),
															 resources.GetString("cbPlcSeries.Items2"),
															 resources.GetString("cbPlcSeries.Items3"),
															 resources.GetString("cbPlcSeries.Items4")});
			this.cbPlcSeries.Location = ((System.Drawing.Point)(resources.GetObject("cbPlcSeries.Location")));
			this.cbPlcSeries.MaxDropDownItems = ((int)(resources.GetObject("cbPlcSeries.MaxDropDownItems")));
			this.cbPlcSeries.MaxLength = ((int)(resources.GetObject("cbPlcSeries.MaxLength")));
			this.cbPlcSeries.Name = "cbPlcSeries";
			this.cbPlcSeries.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbPlcSeries.RightToLeft")));
			this.cbPlcSeries.Size = ((System.Drawing.Size)(resources.GetObject("cbPlcSeries.Size")));
			this.cbPlcSeries.TabIndex = ((int)(resources.GetObject("cbPlcSeries.TabIndex")));
			this.cbPlcSeries.Text = resources.GetString("cbPlcSeries.Text");
			this.cbPlcSeries.Visible = ((bool)(resources.GetObject("cbPlcSeries.Visible")));
			this.cbPlcSeries.SelectedIndexChanged += new System.EventHandler(this.cbPlcSeries_SelectedIndexChanged);
			// 
			// lbSeries
			// 
			this.lbSeries.AccessibleDescription = ((string)(resources.GetObject("lbSeries.AccessibleDescription")));
			this.lbSeries.AccessibleName = ((string)(resources.GetObject("lbSeries.AccessibleName")));
			this.lbSeries.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbSeries.Anchor")));
			this.lbSeries.AutoSize = ((bool)(resources.GetObject("lbSeries.AutoSize")));
			this.lbSeries.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbSeries.Dock")));
			this.lbSeries.Enabled = ((bool)(resources.GetObject("lbSeries.Enabled")));
			this.lbSeries.Font = ((System.Drawing.Font)(resources.GetObject("lbSeries.Font")));
			this.lbSeries.Image = ((System.Drawing.Image)(resources.GetObject("lbSeries.Image")));
			this.lbSeries.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbSeries.ImageAlign")));
			this.lbSeries.ImageIndex = ((int)(resources.GetObject("lbSeries.ImageIndex")));
			this.lbSeries.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbSeries.ImeMode")));
			this.lbSeries.Location = ((System.Drawing.Point)(resources.GetObject("lbSeries.Location")));
			this.lbSeries.Name = "lbSeries";
			this.lbSeries.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbSeries.RightToLeft")));
			this.lbSeries.Size = ((System.Drawing.Size)(resources.GetObject("lbSeries.Size")));
			this.lbSeries.TabIndex = ((int)(resources.GetObject("lbSeries.TabIndex")));
			this.lbSeries.Text = resources.GetString("lbSeries.Text");
			this.lbSeries.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbSeries.TextAlign")));
			this.lbSeries.Visible = ((bool)(resources.GetObject("lbSeries.Visible")));
			// 
			// chEnableSlot
			// 
			this.chEnableSlot.AccessibleDescription = ((string)(resources.GetObject("chEnableSlot.AccessibleDescription")));
			this.chEnableSlot.AccessibleName = ((string)(resources.GetObject("chEnableSlot.AccessibleName")));
			this.chEnableSlot.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chEnableSlot.Anchor")));
			this.chEnableSlot.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chEnableSlot.Appearance")));
			this.chEnableSlot.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chEnableSlot.BackgroundImage")));
			this.chEnableSlot.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chEnableSlot.CheckAlign")));
			this.chEnableSlot.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chEnableSlot.Dock")));
			this.chEnableSlot.Enabled = ((bool)(resources.GetObject("chEnableSlot.Enabled")));
			this.chEnableSlot.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chEnableSlot.FlatStyle")));
			this.chEnableSlot.Font = ((System.Drawing.Font)(resources.GetObject("chEnableSlot.Font")));
			this.chEnableSlot.Image = ((System.Drawing.Image)(resources.GetObject("chEnableSlot.Image")));
			this.chEnableSlot.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chEnableSlot.ImageAlign")));
			this.chEnableSlot.ImageIndex = ((int)(resources.GetObject("chEnableSlot.ImageIndex")));
			this.chEnableSlot.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chEnableSlot.ImeMode")));
			this.chEnableSlot.Location = ((System.Drawing.Point)(resources.GetObject("chEnableSlot.Location")));
			this.chEnableSlot.Name = "chEnableSlot";
			this.chEnableSlot.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chEnableSlot.RightToLeft")));
			this.chEnableSlot.Size = ((System.Drawing.Size)(resources.GetObject("chEnableSlot.Size")));
			this.chEnableSlot.TabIndex = ((int)(resources.GetObject("chEnableSlot.TabIndex")));
			this.chEnableSlot.Text = resources.GetString("chEnableSlot.Text");
			this.chEnableSlot.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chEnableSlot.TextAlign")));
			this.chEnableSlot.Visible = ((bool)(resources.GetObject("chEnableSlot.Visible")));
			this.chEnableSlot.CheckedChanged += new System.EventHandler(this.chEnableSlot_CheckedChanged);
			// 
			// btNew
			// 
			this.btNew.AccessibleDescription = ((string)(resources.GetObject("btNew.AccessibleDescription")));
			this.btNew.AccessibleName = ((string)(resources.GetObject("btNew.AccessibleName")));
			this.btNew.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btNew.Anchor")));
			this.btNew.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btNew.BackgroundImage")));
			this.btNew.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btNew.Dock")));
			this.btNew.Enabled = ((bool)(resources.GetObject("btNew.Enabled")));
			this.btNew.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btNew.FlatStyle")));
			this.btNew.Font = ((System.Drawing.Font)(resources.GetObject("btNew.Font")));
			this.btNew.Image = ((System.Drawing.Image)(resources.GetObject("btNew.Image")));
			this.btNew.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btNew.ImageAlign")));
			this.btNew.ImageIndex = ((int)(resources.GetObject("btNew.ImageIndex")));
			this.btNew.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btNew.ImeMode")));
			this.btNew.Location = ((System.Drawing.Point)(resources.GetObject("btNew.Location")));
			this.btNew.Name = "btNew";
			this.btNew.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btNew.RightToLeft")));
			this.btNew.Size = ((System.Drawing.Size)(resources.GetObject("btNew.Size")));
			this.btNew.TabIndex = ((int)(resources.GetObject("btNew.TabIndex")));
			this.btNew.Text = resources.GetString("btNew.Text");
			this.btNew.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btNew.TextAlign")));
			this.btNew.Visible = ((bool)(resources.GetObject("btNew.Visible")));
			this.btNew.Click += new System.EventHandler(this.btNew_Click);
			// 
			// btEdit
			// 
			this.btEdit.AccessibleDescription = ((string)(resources.GetObject("btEdit.AccessibleDescription")));
			this.btEdit.AccessibleName = ((string)(resources.GetObject("btEdit.AccessibleName")));
			this.btEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btEdit.Anchor")));
			this.btEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btEdit.BackgroundImage")));
			this.btEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btEdit.Dock")));
			this.btEdit.Enabled = ((bool)(resources.GetObject("btEdit.Enabled")));
			this.btEdit.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btEdit.FlatStyle")));
			this.btEdit.Font = ((System.Drawing.Font)(resources.GetObject("btEdit.Font")));
			this.btEdit.Image = ((System.Drawing.Image)(resources.GetObject("btEdit.Image")));
			this.btEdit.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btEdit.ImageAlign")));
			this.btEdit.ImageIndex = ((int)(resources.GetObject("btEdit.ImageIndex")));
			this.btEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btEdit.ImeMode")));
			this.btEdit.Location = ((System.Drawing.Point)(resources.GetObject("btEdit.Location")));
			this.btEdit.Name = "btEdit";
			this.btEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btEdit.RightToLeft")));
			this.btEdit.Size = ((System.Drawing.Size)(resources.GetObject("btEdit.Size")));
			this.btEdit.TabIndex = ((int)(resources.GetObject("btEdit.TabIndex")));
			this.btEdit.Text = resources.GetString("btEdit.Text");
			this.btEdit.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btEdit.TextAlign")));
			this.btEdit.Visible = ((bool)(resources.GetObject("btEdit.Visible")));
			this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
			// 
			// cbIOIFile
			// 
			this.cbIOIFile.AccessibleDescription = ((string)(resources.GetObject("cbIOIFile.AccessibleDescription")));
			this.cbIOIFile.AccessibleName = ((string)(resources.GetObject("cbIOIFile.AccessibleName")));
			this.cbIOIFile.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbIOIFile.Anchor")));
			this.cbIOIFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbIOIFile.BackgroundImage")));
			this.cbIOIFile.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbIOIFile.Dock")));
			this.cbIOIFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbIOIFile.Enabled = ((bool)(resources.GetObject("cbIOIFile.Enabled")));
			this.cbIOIFile.Font = ((System.Drawing.Font)(resources.GetObject("cbIOIFile.Font")));
			this.cbIOIFile.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbIOIFile.ImeMode")));
			this.cbIOIFile.IntegralHeight = ((bool)(resources.GetObject("cbIOIFile.IntegralHeight")));
			this.cbIOIFile.ItemHeight = ((int)(resources.GetObject("cbIOIFile.ItemHeight")));
			this.cbIOIFile.Location = ((System.Drawing.Point)(resources.GetObject("cbIOIFile.Location")));
			this.cbIOIFile.MaxDropDownItems = ((int)(resources.GetObject("cbIOIFile.MaxDropDownItems")));
			this.cbIOIFile.MaxLength = ((int)(resources.GetObject("cbIOIFile.MaxLength")));
			this.cbIOIFile.Name = "cbIOIFile";
			this.cbIOIFile.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbIOIFile.RightToLeft")));
			this.cbIOIFile.Size = ((System.Drawing.Size)(resources.GetObject("cbIOIFile.Size")));
			this.cbIOIFile.TabIndex = ((int)(resources.GetObject("cbIOIFile.TabIndex")));
			this.cbIOIFile.Text = resources.GetString("cbIOIFile.Text");
			this.cbIOIFile.Visible = ((bool)(resources.GetObject("cbIOIFile.Visible")));
			this.cbIOIFile.SelectedValueChanged += new System.EventHandler(this.cbIOIFile_SelectedValueChanged);
			// 
			// lbIOIFile
			// 
			this.lbIOIFile.AccessibleDescription = ((string)(resources.GetObject("lbIOIFile.AccessibleDescription")));
			this.lbIOIFile.AccessibleName = ((string)(resources.GetObject("lbIOIFile.AccessibleName")));
			this.lbIOIFile.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbIOIFile.Anchor")));
			this.lbIOIFile.AutoSize = ((bool)(resources.GetObject("lbIOIFile.AutoSize")));
			this.lbIOIFile.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbIOIFile.Dock")));
			this.lbIOIFile.Enabled = ((bool)(resources.GetObject("lbIOIFile.Enabled")));
			this.lbIOIFile.Font = ((System.Drawing.Font)(resources.GetObject("lbIOIFile.Font")));
			this.lbIOIFile.Image = ((System.Drawing.Image)(resources.GetObject("lbIOIFile.Image")));
			this.lbIOIFile.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbIOIFile.ImageAlign")));
			this.lbIOIFile.ImageIndex = ((int)(resources.GetObject("lbIOIFile.ImageIndex")));
			this.lbIOIFile.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbIOIFile.ImeMode")));
			this.lbIOIFile.Location = ((System.Drawing.Point)(resources.GetObject("lbIOIFile.Location")));
			this.lbIOIFile.Name = "lbIOIFile";
			this.lbIOIFile.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbIOIFile.RightToLeft")));
			this.lbIOIFile.Size = ((System.Drawing.Size)(resources.GetObject("lbIOIFile.Size")));
			this.lbIOIFile.TabIndex = ((int)(resources.GetObject("lbIOIFile.TabIndex")));
			this.lbIOIFile.Text = resources.GetString("lbIOIFile.Text");
			this.lbIOIFile.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbIOIFile.TextAlign")));
			this.lbIOIFile.Visible = ((bool)(resources.GetObject("lbIOIFile.Visible")));
			// 
			// btImport
			// 
			this.btImport.AccessibleDescription = ((string)(resources.GetObject("btImport.AccessibleDescription")));
			this.btImport.AccessibleName = ((string)(resources.GetObject("btImport.AccessibleName")));
			this.btImport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btImport.Anchor")));
			this.btImport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btImport.BackgroundImage")));
			this.btImport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btImport.Dock")));
			this.btImport.Enabled = ((bool)(resources.GetObject("btImport.Enabled")));
			this.btImport.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btImport.FlatStyle")));
			this.btImport.Font = ((System.Drawing.Font)(resources.GetObject("btImport.Font")));
			this.btImport.Image = ((System.Drawing.Image)(resources.GetObject("btImport.Image")));
			this.btImport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btImport.ImageAlign")));
			this.btImport.ImageIndex = ((int)(resources.GetObject("btImport.ImageIndex")));
			this.btImport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btImport.ImeMode")));
			this.btImport.Location = ((System.Drawing.Point)(resources.GetObject("btImport.Location")));
			this.btImport.Name = "btImport";
			this.btImport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btImport.RightToLeft")));
			this.btImport.Size = ((System.Drawing.Size)(resources.GetObject("btImport.Size")));
			this.btImport.TabIndex = ((int)(resources.GetObject("btImport.TabIndex")));
			this.btImport.Text = resources.GetString("btImport.Text");
			this.btImport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btImport.TextAlign")));
			this.btImport.Visible = ((bool)(resources.GetObject("btImport.Visible")));
			this.btImport.Click += new System.EventHandler(this.btImport_Click);
			// 
			// MachineLANControl
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.btImport);
			this.Controls.Add(this.chEnableSlot);
			this.Controls.Add(this.lbChangeSeriesWarning);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.ipControl);
			this.Controls.Add(this.udSlotNumber);
			this.Controls.Add(this.lbSlotNumber);
			this.Controls.Add(this.lbIPAddress);
			this.Controls.Add(this.lbIOIFile);
			this.Controls.Add(this.cbIOIFile);
			this.Controls.Add(this.btEdit);
			this.Controls.Add(this.btNew);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "MachineLANControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MachineLANControl_Paint);
			((System.ComponentModel.ISupportInitialize)(this.udSlotNumber)).EndInit();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		// ******************************************************************************
		// * Group / target
		// ******************************************************************************
		public override string Group
		{
			get
			{
				return base.Group;
			}
			set
			{
				// List loading and the edit-permission check run only once m_api is available. A
				// set made earlier only stores the group name.
				if(m_api != null)
				{
					LoadIOIFileList();
					SetExtEdit();
				}
				base.Group = value;
			}
		}


		/// <summary>
		/// Exchange data from/to dialog control.
		/// </summary>
		/// <param name="bSave">Data is transfered from dialog to memory when true.</param>
		/// <returns>When no error occurs, driverControl returns 0.</returns>
		public override uint DoDataExchange(bool bSave)
		{
            // Save order: offer to delete unreferenced models, write the model and IOI file keys,
            // save the EXT file, then exchange the IP address and slot.
            if (bSave)
            {
                // remove unnecessary files
                string         strDeleteFiles = null;
                string         strModelName;
                int            iTempNumber;
                // A slot counts as unreferenced when it has a non-empty name and a count below 1.
                // For example, slot 7 named "A" with a count of 0 is added to the prompt text.
                for (UInt16 usLoop = 4; usLoop < 36; usLoop++)
                {
                    m_EXTFile.GetEXTModelInfo(usLoop, out strModelName, out iTempNumber);
                    if (strModelName != null && strModelName.Length > 0 && iTempNumber < 1)
                    {
                        if (strDeleteFiles == null)
                        {
                            strDeleteFiles = m_MyrmString.GetString("IOI_MSG_DELETE_FILE");
                        }
                        strDeleteFiles += "\r\n\t" + strModelName;
                    }
                }
                // The prompt appears only if at least one slot qualified. On Yes, each qualifying
                // slot is deleted and the list reloaded. Selection then goes back to the current
                // model's name, or to the deleted name when the deleted slot is the current one.
                if (strDeleteFiles != null && MessageBox.Show(strDeleteFiles, m_MyrmString.GetString("IOI_TITLE_DELETE_FILE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    for (UInt16 usLoop = 4; usLoop < 36; usLoop++)
                    {
                        m_EXTFile.GetEXTModelInfo(usLoop, out strModelName, out iTempNumber);
                        if (strModelName != null && strModelName.Length > 0 && iTempNumber < 1)
                        {
                            m_EXTFile.DeleteModel(usLoop);
                            LoadIOIFileList();
                            if (m_CurModel != usLoop)
                            {
                                strModelName = m_EXTFile.GetModelName(m_CurModel);
                            }
                            cbIOIFile.SelectedItem = strModelName;
                        }
                    }
                }

				// Built-in series map index to value "0" to "3", and the IOI file key is cleared.
				if(cbPlcSeries.SelectedIndex < 4)
				{
					string[]    strPlcSeries = { "0", "1", "2", "3" };
					DDX_Combo(bSave,    cbPlcSeries,            String.Format("{0},{1}", @"[node]", @"model"), strPlcSeries);
					m_api[String.Format("{0},{1}", @"[node]", @"IOIFile")]     = "";
				}
				else
				{
                    // A failed IOI check returns UInt32.MaxValue before SaveEXTFile or the IP and
                    // slot exchange run.
                    if (DDX_IOIFileList(bSave) != 0)
                        return UInt32.MaxValue;
                    if(m_bEnableEdit)
                    {
                        // While editable and still on the loaded model, the model key is
                        // overwritten with -2 or -1 in place of the slot index that
                        // DDX_IOIFileList wrote.
                        if (m_InitModel == m_CurModel)
                        {
                            bool	bSupportRenameVariable = DriverProperty.IsSupportRenameVariable(m_api);
                            if (bSupportRenameVariable && m_ChangedModel == IOI_CHANGED_VALUE.RENAMED)
                            {
                                m_api[String.Format("{0},{1}", @"[node]", @"model")]	= -2;
                            }
                            else
                            {
                                m_api[String.Format("{0},{1}", @"[node]", @"model")]	= -1;
                            }
                        }
                    }
                    else
                    {
                        // When read-only, the current slot index is stored as a string.
                        m_api[String.Format("{0},{1}", @"[node]", @"model")]	= m_CurModel.ToString();
                    }
                    DDX_Text(   bSave, cbIOIFile,   String.Format("{0},{1}", @"[node]", @"IOIFile"));
				}				
                m_EXTFile.SaveEXTFile();
			}
			else
			{
                // On load the EXT file is read first, so the model list exists before the combos
                // are filled. UInt16.Parse throws if the stored model is not a number.
                m_EXTFile.LoadEXTFile(m_api, 35);
                string  strTemp = (string)m_api[String.Format("{0},{1}", @"[node]", @"model")];
                m_CurModel = UInt16.Parse(strTemp);
                m_InitModel = m_CurModel;
				if(m_CurModel < 4)
				{
					string[]    strPlcSeries = { "0", "1", "2", "3" };
					DDX_Combo(bSave,    cbPlcSeries, String.Format("{0},{1}", @"[node]", @"model"), strPlcSeries);
				}
				else
				{
					DDX_IOIFileList(bSave);
				}
            }
            // IP Address
            DDX_Text(bSave,    ipControl,      String.Format("{0},{1}", @"[node]", @"IPAddress"));
            // Slot
            DDX_Check(bSave,   chEnableSlot,   String.Format("{0},{1}", @"[node]", @"EnableSlot"));
            // The slot value is saved only within 0 to 20, the Maximum set on udSlotNumber.
            // Loading always copies it.
            NumericUpDown   ud= (NumericUpDown)ControlGet("udSlotNumber");
            if (!bSave || (ud.Value >= 0 && ud.Value <= 20))
            {
                DDX_Text(bSave,    ud, String.Format("{0},{1}", @"[node]", @"SlotNumber"));
            }
			return 0;
		}

		/// <summary>
		/// Returns null without an api. Otherwise returns whatever GetDefaultProperty writes out
		/// for the name.
		/// </summary>
		private string GetDefaultPropertyLocal(string strPropertyName)
		{
			if (m_api == null) return null;

			string	strReturnValue;
			m_api.GetDefaultProperty(strPropertyName, out strReturnValue);

			return strReturnValue;
		}

		/// <summary>
		/// Lets digits, '.' and backspace through. Every other key is marked handled so that it is
		/// not entered.
		/// </summary>
		private void txDestIpAddress_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar < '0' || e.KeyChar > '9')
			{
				if(e.KeyChar != '.' && e.KeyChar != '\b')
				{
					e.Handled = true;
				}
			}
		}

        //------------------------------------------------------------------------

        private void cbPlcSeries_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Leaving an IOI model for a built-in series releases the model that was held.
            if ((cbPlcSeries.SelectedIndex < 4) && (m_CurModel >= 4))
            {
                m_EXTFile.ReleaseModel(m_CurModel);
            }
            // In read-only mode a move from a built-in series to an IOI series is refused.
            // Resetting SelectedIndex to m_CurModel raises this handler again for the old index.
            if (!m_bEnableEdit && (cbPlcSeries.SelectedIndex >= 4) && (m_CurModel < 4))
            {
                MessageBox.Show(String.Format(m_MyrmString.GetString("IOI_MSG_CANNOT_CREATE_IOI"), cbPlcSeries.SelectedItem.ToString()), m_MyrmString.GetString("Name") + " : " + ((string)m_api["@string@appname"]).ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cbPlcSeries.SelectedIndex = m_CurModel;
                return;
            }
            // Index 2 shows the slot controls and hides every IOI control. Checked is forced true,
            // so the slot number is always enabled here.
            if (cbPlcSeries.SelectedIndex == 2)
            {
                chEnableSlot.Visible = true;
                udSlotNumber.Visible = true;
                lbSlotNumber.Visible = true;
                chEnableSlot.Enabled = true;
                chEnableSlot.Checked = true;
                if (chEnableSlot.Checked)
                {
                    udSlotNumber.Enabled = true;
                }
                else
                {
                    udSlotNumber.Enabled = false;
                }
                lbIOIFile.Visible = false;
                cbIOIFile.Visible = false;
                cbIOIFile.Enabled = false;
                btNew.Visible = false;
                btNew.Enabled = false;
                btEdit.Visible = false;
                btEdit.Enabled = false;
                btImport.Visible = false;
                btImport.Enabled = false;
            }
            else if (cbPlcSeries.SelectedIndex >= 4 && cbPlcSeries.SelectedIndex < 36)
            {
                chEnableSlot.Visible = true;
                udSlotNumber.Visible = true;
                lbSlotNumber.Visible = true;
                chEnableSlot.Enabled = true;
                chEnableSlot.Checked = true;
                if (chEnableSlot.Checked)
                {
                    udSlotNumber.Enabled = true;
                }
                else
                {
                    udSlotNumber.Enabled = false;
                }
                cbPlcSeries.Enabled = m_bEnableEdit;
                lbIOIFile.Visible = true;
                cbIOIFile.Visible = true;
                btImport.Visible = m_bEnableEdit;
                btImport.Enabled = m_bEnableEdit;
                btNew.Visible = true;
                btNew.Enabled = m_bEnableEdit;
                btEdit.Visible = true;
                btEdit.Enabled = true;
                LoadIOIFileList();
                // With no IOI files, Edit is disabled and focus moves to Import. With files
                // present but a built-in model current, the selection is cleared so the user has
                // to pick one.
                if(cbIOIFile.Items.Count == 0)
                {
                    btEdit.Enabled = false;
                    btImport.Focus();
                }
                else
                {
                   if (m_CurModel < 4)
                   {
                       cbIOIFile.SelectedIndex = -1;
                       btImport.Focus();
                       btEdit.Enabled = false;
                   }
                }
            }
            else
            {
                // Indices 0, 1 and 3 uncheck the slot flag and hide both the slot controls and the
                // IOI controls.
                chEnableSlot.Checked  = false;
                chEnableSlot.Enabled  = false;
                udSlotNumber.Enabled  = false;
                chEnableSlot.Visible  = false;
                udSlotNumber.Visible  = false;
                lbSlotNumber.Visible  = false;
                lbIOIFile.Visible     = false;
                cbIOIFile.Visible     = false;
                btNew.Visible         = false;
                btEdit.Visible        = false;
                btImport.Visible      = false;
            }
        }

        /// <summary>
        /// Keeps the slot number editable only while the slot flag is checked.
        /// </summary>
        private void chEnableSlot_CheckedChanged(object sender, System.EventArgs e)
        {
            if(chEnableSlot.Checked)
            {
                udSlotNumber.Enabled = true;
            }
            else
            {
                udSlotNumber.Enabled = false;
            }
        }

        /// <summary>
        /// Forcing the series to index 4 first raises cbPlcSeries_SelectedIndexChanged, which lays
        /// out the IOI controls and reloads the list. When saving, an empty list or no selection
        /// shows a warning and returns UInt32.MaxValue.
        /// </summary>
        private UInt32 DDX_IOIFileList(bool bSave)
        {
            int     iSubListNo = 0;

            cbPlcSeries.SelectedIndex = 4;
            int     iListCount = cbIOIFile.Items.Count;
            if (bSave)
            {
                if (iListCount == 0 || cbIOIFile.SelectedIndex == -1)
                {
                    MessageBox.Show(m_MyrmString.GetString("NO_TAG_DATA_ERROR"), m_MyrmString.GetString("TAG_DATA_ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btImport.Focus();
                    return UInt32.MaxValue;
                }
            }

            // strCandidate maps each cbIOIFile position to a slot number as text. For example,
            // valid models in slots 5 and 9 give {"5","9"}, so choosing the second item saves "9".
            // This lines up only when the slots IsValidModel accepts match, in order, the named
            // slots LoadIOIFileList added.
            string[]    strCandidate = new string[iListCount];
            for (UInt16 iLoop = 4; iLoop < 36; iLoop++)
            {
                if(m_EXTFile.IsValidModel(iLoop))
                {
                    strCandidate[iSubListNo++] = iLoop.ToString();
                }
                if(iSubListNo == iListCount)
                    break;
            }
            // In summary mode the model key is set to "4" just long enough for DDX_Combo to show
            // series index 4, then restored. A summary line is added with the IOI label and the
            // file text.
            if (m_IsSummary)
            {
                string      strTemp = ((string)m_api[String.Format("{0},{1}", @"[node]", @"model")]).ToString();
                m_api[String.Format("{0},{1}", @"[node]", @"model")] = "4";
                string[]    strPlcSeries = { "0", "1", "2", "3", "4" };
                DDX_Combo(bSave,    cbPlcSeries,            String.Format("{0},{1}", @"[node]", @"model"), strPlcSeries);
                m_api[String.Format("{0},{1}", @"[node]", @"model")] = strTemp;
                AddSummary(lbIOIFile.Text, cbIOIFile.Text);
            }
            else
            {
                DDX_Combo(bSave,    cbIOIFile,  String.Format("{0},{1}", @"[node]", @"model"), strCandidate);
            }

            return 0;
        }

        /// <summary>
        /// Refills the combo with the non-empty model names from slots 4 to 35 in ascending slot
        /// order. The combo is enabled only when at least one name was found.
        /// </summary>
        void LoadIOIFileList()
        {
            cbIOIFile.Items.Clear();

            string  strFileName;
            for (int iLoop = 4; iLoop < 36; iLoop++)
            {
                strFileName = m_EXTFile.GetModelName(iLoop);
                if (strFileName != null && strFileName.Length > 0)
                {
                    cbIOIFile.Items.Add(strFileName);
                }
            }

            if (cbIOIFile.Items.Count > 0)
            {
                cbIOIFile.Enabled = true;
            }
            else
            {
                cbIOIFile.Enabled = false;
            }
        }

        private void btNew_Click(object sender, System.EventArgs e)
        {
            NewTagData(null, false);
        }

        /// <summary>
        /// A null file name creates new tag data using the default PLC version, and a file name
        /// imports from that file. If InitNew fails nothing happens.
        /// </summary>
        void NewTagData(string strFileName, bool bImportControllerOnly)
        {
            DriverStorage   driverStorage = new DriverStorage();
            if (strFileName == null)
            {
                driverStorage.PLCVersion = (UInt16)m_XMLSettings.DefaultPLCVersion;
            }
            if (!driverStorage.InitNew(m_EXTFile))
            {
                return;
            }
            IOIEntryList    ioiEntryList = new IOIEntryList();
            bool    bSupportRenameVariable = DriverProperty.IsSupportRenameVariable(m_api);
            INIT_RET_VALUE  ret = ioiEntryList.Initialize(m_EXTFile, m_XMLSettings, driverStorage.Model, driverStorage.Name, true, bSupportRenameVariable, true, strFileName, IMPORT_DATA_RANGE.ALL, bImportControllerOnly);
            // On success the new model's name is selected, and cbIOIFile_SelectedValueChanged
            // makes it the current model. On failure or cancel the model just created is deleted,
            // so no empty slot is left behind.
            if (ret != INIT_RET_VALUE.FAILED)
            {
                if (ret == INIT_RET_VALUE.VALID_NO_DLG || ioiEntryList.ShowDialog() == DialogResult.OK)
                {
                    LoadIOIFileList();
                    cbIOIFile.SelectedItem = m_EXTFile.GetModelName(driverStorage.Model);
                    return;
                }
            }
            m_EXTFile.DeleteModel(driverStorage.Model);
        }

        private void btImport_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog  ofd;
            OFDPanelEx      oFDPanelEx = new OFDPanelEx(false);
            ofd = new OpenFileDialog(this, "", "", m_MyrmString.GetString("ImportFileDialog.Filter"), m_MyrmString.GetString("ImportFileDialog.Title"), oFDPanelEx);
            // Show returns false when the dialog is dismissed, and then nothing is imported. The
            // panel's controller-only choice is passed on to NewTagData.
            if (!ofd.Show())
            {
                return;
            }
            NewTagData(ofd.SelectedPath, oFDPanelEx.ImportControllerOnly);
        }

        /// <summary>
        /// Opens the current model with the current edit permission and passes m_ChangedModel in.
        /// While the loaded model is still current, the dialog's result is copied back unless it is
        /// already CHANGED, so CHANGED is never replaced.
        /// </summary>
        void EditTagData(string strFileName, BradeVel.Drivers.ROC_ETIP.IMPORT_DATA_RANGE range)
        {
            IOIEntryList    ioiEntryList = new IOIEntryList();
            ioiEntryList.Changed = m_ChangedModel;
            bool    bSupportRenameVariable = DriverProperty.IsSupportRenameVariable(m_api);
            INIT_RET_VALUE  ret = ioiEntryList.Initialize(m_EXTFile, m_XMLSettings, m_CurModel, m_EXTFile.GetModelName(m_CurModel), m_bEnableEdit, bSupportRenameVariable, false, strFileName, range, false);
            if (ret != INIT_RET_VALUE.FAILED)
            {
                if (ret == INIT_RET_VALUE.VALID_NO_DLG || ioiEntryList.ShowDialog() == DialogResult.OK)
                {
                    LoadIOIFileList();
                    cbIOIFile.SelectedItem = m_EXTFile.GetModelName(m_CurModel);

                    if (m_InitModel == m_CurModel && m_ChangedModel != IOI_CHANGED_VALUE.CHANGED)
                    {
                        m_ChangedModel = ioiEntryList.Changed;
                    }
                }
            }
        }

        private void btEdit_Click(object sender, System.EventArgs e)
        {
            EditTagData(null, IMPORT_DATA_RANGE.ALL);
        }

        /// <summary>
        /// Finds the slot whose name equals the selected item, with usModel staying 0 if none
        /// matches. The current model switches only when ReleaseModel on the old slot returns true,
        /// and then AddRefModel is called on the new one.
        /// </summary>
        private void cbIOIFile_SelectedValueChanged(object sender, System.EventArgs e)
        {
            string  strFileName;
            int     iCommunicateCount;
            UInt16  usModel = 0;

            for (UInt16 iLoop = 4; iLoop < 36; iLoop++)
            {
                m_EXTFile.GetEXTModelInfo(iLoop, out strFileName, out iCommunicateCount);
                if (strFileName == (string)cbIOIFile.SelectedItem)
                {
                    usModel = iLoop;
                    break;
                }
            }
            if (m_CurModel != usModel)
            {
                if(m_EXTFile.ReleaseModel(m_CurModel))
                {
                    m_EXTFile.AddRefModel(usModel);
                    m_CurModel = usModel;
                }
            }

            // Edit is disabled whenever nothing is selected.
            if (cbIOIFile.SelectedIndex == -1)
            {
                btEdit.Enabled = false;
            }
            else
            {
                btEdit.Enabled = true;
            }
        }

        //------------------------------------------------------------------------
        void    SetExtEdit()
        {
            // In read-only mode Import is hidden, New is disabled, and the Edit button is
            // relabelled with the view text.
            m_bEnableEdit = DriverProperty.IsEditableExtFile(m_api);
            if (!m_bEnableEdit)
            {
                btImport.Visible = false;
                btNew.Enabled = false;
                btEdit.Text = m_MyrmString.GetString("IOI_EDIT_VIEW");
                cbIOIFile.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }

        private void MachineLANControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // On the first paint in read-only mode for a non-summary IOI series, the series, IOI,
            // Import and New controls are locked and a single notice naming the series and IOI
            // label is shown.
            if(!m_bShowedMessage && !m_bEnableEdit && !m_IsSummary && (cbPlcSeries.SelectedIndex >= 4 && cbPlcSeries.SelectedIndex < 36))
            {
                m_bShowedMessage = true;
                cbPlcSeries.Enabled = m_bEnableEdit;
                cbIOIFile.Enabled = m_bEnableEdit;
                btImport.Visible = m_bEnableEdit;
                btNew.Enabled = m_bEnableEdit;
                MessageBox.Show(String.Format(m_MyrmString.GetString("IOI_MSG_NATIVE_PS"), cbPlcSeries.SelectedItem.ToString(), lbIOIFile.Text), m_MyrmString.GetString("Name") + " : " + ((string)m_api["@string@appname"]).ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

	}
}
