/*
 * A modal dialog for adding or editing one controller tag: its name, data type, up to three array
 * dimensions and scope. The add constructor starts from a blank TagEntry, and the edit constructor
 * loads an existing entry and its index from DriverStorage by name, optionally locking every
 * input. Both constructors run InitializeComponent and then InitializeEx, and the Load handler
 * then copies the entry into the controls. btOK_Click validates the input and writes it back into
 * the entry, sets Changed to renamed or changed, and closes with DialogResult.OK; callers then
 * read TagEntry and Changed.
 */
namespace BradeVel.Drivers.ROC_ETIP
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;


	public class TagEdit : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox tbTagName;
		private System.Windows.Forms.Label lbTagName;
		private System.Windows.Forms.Label lbDataType;
		private System.Windows.Forms.ComboBox cbDataType;
		private System.Windows.Forms.GroupBox gbArray;
		private BradeVel.Drivers.ROC_ETIP.MyNumUpDown udDim0;
		private System.Windows.Forms.NumericUpDown udDim1;
		private System.Windows.Forms.NumericUpDown udDim2;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Label lblScope;
		private System.Windows.Forms.ComboBox cmbScope;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// resource manager
		/// </summary>
		private System.Resources.ResourceManager m_RM;

		/// <summary>
		/// maximum tag leaf count, read from the xml file
		/// </summary>
		private UInt32 m_MaxTagCount; 

		/// <summary>
		/// current edit tag info
		/// </summary>
		private TagEntry m_TagEntry = null;

		/// <summary>
		/// tag index to be edited, if add, m_TagIndex = -1
		/// </summary>
		private int m_TagIndex = -1;

		/// <summary>
		/// driver storage
		/// </summary>
		private DriverStorage m_DriverStorage = null;

		/// <summary>
		/// is this view only;
		/// </summary>
		private bool m_bViewOnly = false;

		/// <summary>
		/// scope index
		/// </summary>
		private UInt16 m_ScopeIndex;

		/// <summary>
		/// if tag changed (same tag name, different data type
		/// </summary>
		private IOI_CHANGED_VALUE m_Changed;

		/// <summary>
		/// query only
		/// </summary>
		public TagEntry TagEntry { get { return m_TagEntry; } }
		/// <summary>
		/// Writes straight into the current entry, so it only works after a constructor has set
		/// m_TagEntry.
		/// </summary>
		public UInt16 DataType { set { m_TagEntry.DataType = value; } }
		public IOI_CHANGED_VALUE Changed { get { return m_Changed; } }

		/// <summary>
		/// Reads m_DriverStorage and m_ScopeIndex, so both constructors assign them before calling
		/// this.
		/// </summary>
		private void InitializeEx()
		{
			// init dim0 factory
			udDim0.SetDTCombo(cbDataType);

			// The string table is looked up as "<namespace>.String" in this assembly, and messages
			// in btOK_Click come from it.
			string strResource = string.Format("{0}.String",this.GetType().Namespace);
			m_RM = new System.Resources.ResourceManager(strResource,System.Reflection.Assembly.GetExecutingAssembly());
			
			XMLFile xmlFile = new XMLFile();
			// The limit is kept for the leaf-count check in btOK_Click.
			m_MaxTagCount = xmlFile.MaxTagCount;

			ArrayList list;
			m_DriverStorage.GetScopeNameList(out list);
			cmbScope.DataSource = list;
			// ComboBox throws ArgumentOutOfRangeException if the scope index is not below the
			// number of scope names in the list.
			cmbScope.SelectedIndex = m_ScopeIndex;

			// automatically resize Combo width to fit all data
			DriverStorage.AdjustComboBoxWidth(cmbScope);
		}

		/// <summary>
		/// add tag constructor
		/// </summary>
		public TagEdit(DriverStorage driverStorage)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// init ui
			m_DriverStorage = driverStorage;
			// m_TagIndex stays -1 here, which btOK_Click treats as adding a new tag.
			m_TagEntry = new TagEntry();
			m_ScopeIndex = 0;
			m_Changed = IOI_CHANGED_VALUE.NO_CHANGE;
			
			// init ex
			InitializeEx();
		}

		/// <summary>
		/// edit tag constructor
		/// </summary>
		public TagEdit(DriverStorage driverStorage, string tagName, UInt16 scopeIndex, bool bEnableEdit,
			IOI_CHANGED_VALUE Changed)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// init ui
			m_bViewOnly = !bEnableEdit;
			// btOK stays enabled in view-only mode, but btOK_Click then only closes with Cancel.
			if(m_bViewOnly)
			{
				tbTagName.Enabled = false;
				cbDataType.Enabled = false;
				udDim0.Enabled = false;
				udDim1.Enabled = false;
				udDim2.Enabled = false;
				cmbScope.Enabled = false;
			}

			m_DriverStorage = driverStorage;
			m_TagEntry = m_DriverStorage.GetTag(tagName);
			// A value other than -1 marks edit mode, and the duplicate check uses it so the tag
			// does not clash with itself.
			m_TagIndex = m_DriverStorage.GetTagIndex(tagName);
			m_ScopeIndex = scopeIndex;
			m_Changed = Changed;

			// init ex
			InitializeEx();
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
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BradeVel.Drivers.ROC_ETIP.TagEdit));
			this.tbTagName = new System.Windows.Forms.TextBox();
			this.lbTagName = new System.Windows.Forms.Label();
			this.lbDataType = new System.Windows.Forms.Label();
			this.cbDataType = new System.Windows.Forms.ComboBox();
			this.gbArray = new System.Windows.Forms.GroupBox();
			this.udDim2 = new System.Windows.Forms.NumericUpDown();
			this.udDim1 = new System.Windows.Forms.NumericUpDown();
			this.udDim0 = new BradeVel.Drivers.ROC_ETIP.MyNumUpDown();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.lblScope = new System.Windows.Forms.Label();
			this.cmbScope = new System.Windows.Forms.ComboBox();
			this.gbArray.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udDim2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udDim1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udDim0)).BeginInit();
			this.SuspendLayout();
			// 
			// tbTagName
			// 
			this.tbTagName.AccessibleDescription = resources.GetString("tbTagName.AccessibleDescription");
			this.tbTagName.AccessibleName = resources.GetString("tbTagName.AccessibleName");
			this.tbTagName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbTagName.Anchor")));
			this.tbTagName.AutoSize = ((bool)(resources.GetObject("tbTagName.AutoSize")));
			this.tbTagName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbTagName.BackgroundImage")));
			this.tbTagName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbTagName.Dock")));
			this.tbTagName.Enabled = ((bool)(resources.GetObject("tbTagName.Enabled")));
			this.tbTagName.Font = ((System.Drawing.Font)(resources.GetObject("tbTagName.Font")));
			this.tbTagName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbTagName.ImeMode")));
			this.tbTagName.Location = ((System.Drawing.Point)(resources.GetObject("tbTagName.Location")));
			this.tbTagName.MaxLength = ((int)(resources.GetObject("tbTagName.MaxLength")));
			this.tbTagName.Multiline = ((bool)(resources.GetObject("tbTagName.Multiline")));
			this.tbTagName.Name = "tbTagName";
			this.tbTagName.PasswordChar = ((char)(resources.GetObject("tbTagName.PasswordChar")));
			this.tbTagName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbTagName.RightToLeft")));
			this.tbTagName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbTagName.ScrollBars")));
			this.tbTagName.Size = ((System.Drawing.Size)(resources.GetObject("tbTagName.Size")));
			this.tbTagName.TabIndex = ((int)(resources.GetObject("tbTagName.TabIndex")));
			this.tbTagName.Text = resources.GetString("tbTagName.Text");
			this.tbTagName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbTagName.TextAlign")));
			this.tbTagName.Visible = ((bool)(resources.GetObject("tbTagName.Visible")));
			this.tbTagName.WordWrap = ((bool)(resources.GetObject("tbTagName.WordWrap")));
			this.tbTagName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbTagName_KeyPress);
			// 
			// lbTagName
			// 
			this.lbTagName.AccessibleDescription = resources.GetString("lbTagName.AccessibleDescription");
			this.lbTagName.AccessibleName = resources.GetString("lbTagName.AccessibleName");
			this.lbTagName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbTagName.Anchor")));
			this.lbTagName.AutoSize = ((bool)(resources.GetObject("lbTagName.AutoSize")));
			this.lbTagName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbTagName.Dock")));
			this.lbTagName.Enabled = ((bool)(resources.GetObject("lbTagName.Enabled")));
			this.lbTagName.Font = ((System.Drawing.Font)(resources.GetObject("lbTagName.Font")));
			this.lbTagName.Image = ((System.Drawing.Image)(resources.GetObject("lbTagName.Image")));
			this.lbTagName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTagName.ImageAlign")));
			this.lbTagName.ImageIndex = ((int)(resources.GetObject("lbTagName.ImageIndex")));
			this.lbTagName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbTagName.ImeMode")));
			this.lbTagName.Location = ((System.Drawing.Point)(resources.GetObject("lbTagName.Location")));
			this.lbTagName.Name = "lbTagName";
			this.lbTagName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbTagName.RightToLeft")));
			this.lbTagName.Size = ((System.Drawing.Size)(resources.GetObject("lbTagName.Size")));
			this.lbTagName.TabIndex = ((int)(resources.GetObject("lbTagName.TabIndex")));
			this.lbTagName.Text = resources.GetString("lbTagName.Text");
			this.lbTagName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTagName.TextAlign")));
			this.lbTagName.Visible = ((bool)(resources.GetObject("lbTagName.Visible")));
			// 
			// lbDataType
			// 
			this.lbDataType.AccessibleDescription = resources.GetString("lbDataType.AccessibleDescription");
			this.lbDataType.AccessibleName = resources.GetString("lbDataType.AccessibleName");
			this.lbDataType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbDataType.Anchor")));
			this.lbDataType.AutoSize = ((bool)(resources.GetObject("lbDataType.AutoSize")));
			this.lbDataType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbDataType.Dock")));
			this.lbDataType.Enabled = ((bool)(resources.GetObject("lbDataType.Enabled")));
			this.lbDataType.Font = ((System.Drawing.Font)(resources.GetObject("lbDataType.Font")));
			this.lbDataType.Image = ((System.Drawing.Image)(resources.GetObject("lbDataType.Image")));
			this.lbDataType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbDataType.ImageAlign")));
			this.lbDataType.ImageIndex = ((int)(resources.GetObject("lbDataType.ImageIndex")));
			this.lbDataType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbDataType.ImeMode")));
			this.lbDataType.Location = ((System.Drawing.Point)(resources.GetObject("lbDataType.Location")));
			this.lbDataType.Name = "lbDataType";
			this.lbDataType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbDataType.RightToLeft")));
			this.lbDataType.Size = ((System.Drawing.Size)(resources.GetObject("lbDataType.Size")));
			this.lbDataType.TabIndex = ((int)(resources.GetObject("lbDataType.TabIndex")));
			this.lbDataType.Text = resources.GetString("lbDataType.Text");
			this.lbDataType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbDataType.TextAlign")));
			this.lbDataType.Visible = ((bool)(resources.GetObject("lbDataType.Visible")));
			// 
			// cbDataType
			// 
			this.cbDataType.AccessibleDescription = resources.GetString("cbDataType.AccessibleDescription");
			this.cbDataType.AccessibleName = resources.GetString("cbDataType.AccessibleName");
			this.cbDataType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbDataType.Anchor")));
			this.cbDataType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbDataType.BackgroundImage")));
			this.cbDataType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbDataType.Dock")));
			this.cbDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDataType.Enabled = ((bool)(resources.GetObject("cbDataType.Enabled")));
			this.cbDataType.Font = ((System.Drawing.Font)(resources.GetObject("cbDataType.Font")));
			this.cbDataType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbDataType.ImeMode")));
			this.cbDataType.IntegralHeight = ((bool)(resources.GetObject("cbDataType.IntegralHeight")));
			this.cbDataType.ItemHeight = ((int)(resources.GetObject("cbDataType.ItemHeight")));
			this.cbDataType.Location = ((System.Drawing.Point)(resources.GetObject("cbDataType.Location")));
			this.cbDataType.MaxDropDownItems = ((int)(resources.GetObject("cbDataType.MaxDropDownItems")));
			this.cbDataType.MaxLength = ((int)(resources.GetObject("cbDataType.MaxLength")));
			this.cbDataType.Name = "cbDataType";
			this.cbDataType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbDataType.RightToLeft")));
			this.cbDataType.Size = ((System.Drawing.Size)(resources.GetObject("cbDataType.Size")));
			this.cbDataType.TabIndex = ((int)(resources.GetObject("cbDataType.TabIndex")));
			this.cbDataType.Text = resources.GetString("cbDataType.Text");
			this.cbDataType.Visible = ((bool)(resources.GetObject("cbDataType.Visible")));
			this.cbDataType.SelectedIndexChanged += new System.EventHandler(this.cbDataType_SelectedIndexChanged);
			// 
			// gbArray
			// 
			this.gbArray.AccessibleDescription = resources.GetString("gbArray.AccessibleDescription");
			this.gbArray.AccessibleName = resources.GetString("gbArray.AccessibleName");
			this.gbArray.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbArray.Anchor")));
			this.gbArray.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbArray.BackgroundImage")));
			this.gbArray.Controls.Add(this.udDim2);
			this.gbArray.Controls.Add(this.udDim1);
			this.gbArray.Controls.Add(this.udDim0);
			this.gbArray.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbArray.Dock")));
			this.gbArray.Enabled = ((bool)(resources.GetObject("gbArray.Enabled")));
			this.gbArray.Font = ((System.Drawing.Font)(resources.GetObject("gbArray.Font")));
			this.gbArray.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbArray.ImeMode")));
			this.gbArray.Location = ((System.Drawing.Point)(resources.GetObject("gbArray.Location")));
			this.gbArray.Name = "gbArray";
			this.gbArray.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbArray.RightToLeft")));
			this.gbArray.Size = ((System.Drawing.Size)(resources.GetObject("gbArray.Size")));
			this.gbArray.TabIndex = ((int)(resources.GetObject("gbArray.TabIndex")));
			this.gbArray.TabStop = false;
			this.gbArray.Text = resources.GetString("gbArray.Text");
			this.gbArray.Visible = ((bool)(resources.GetObject("gbArray.Visible")));
			// 
			// udDim2
			// 
			this.udDim2.AccessibleDescription = resources.GetString("udDim2.AccessibleDescription");
			this.udDim2.AccessibleName = resources.GetString("udDim2.AccessibleName");
			this.udDim2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("udDim2.Anchor")));
			this.udDim2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("udDim2.Dock")));
			this.udDim2.Enabled = ((bool)(resources.GetObject("udDim2.Enabled")));
			this.udDim2.Font = ((System.Drawing.Font)(resources.GetObject("udDim2.Font")));
			this.udDim2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("udDim2.ImeMode")));
			this.udDim2.Location = ((System.Drawing.Point)(resources.GetObject("udDim2.Location")));
			this.udDim2.Maximum = new decimal(new int[] {
															2147483647,
															0,
															0,
															0});
			this.udDim2.Name = "udDim2";
			this.udDim2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("udDim2.RightToLeft")));
			this.udDim2.Size = ((System.Drawing.Size)(resources.GetObject("udDim2.Size")));
			this.udDim2.TabIndex = ((int)(resources.GetObject("udDim2.TabIndex")));
			this.udDim2.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("udDim2.TextAlign")));
			this.udDim2.ThousandsSeparator = ((bool)(resources.GetObject("udDim2.ThousandsSeparator")));
			this.udDim2.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("udDim2.UpDownAlign")));
			this.udDim2.Visible = ((bool)(resources.GetObject("udDim2.Visible")));
			// 
			// udDim1
			// 
			this.udDim1.AccessibleDescription = resources.GetString("udDim1.AccessibleDescription");
			this.udDim1.AccessibleName = resources.GetString("udDim1.AccessibleName");
			this.udDim1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("udDim1.Anchor")));
			this.udDim1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("udDim1.Dock")));
			this.udDim1.Enabled = ((bool)(resources.GetObject("udDim1.Enabled")));
			this.udDim1.Font = ((System.Drawing.Font)(resources.GetObject("udDim1.Font")));
			this.udDim1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("udDim1.ImeMode")));
			this.udDim1.Location = ((System.Drawing.Point)(resources.GetObject("udDim1.Location")));
			this.udDim1.Maximum = new decimal(new int[] {
															2147483647,
															0,
															0,
															0});
			this.udDim1.Name = "udDim1";
			this.udDim1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("udDim1.RightToLeft")));
			this.udDim1.Size = ((System.Drawing.Size)(resources.GetObject("udDim1.Size")));
			this.udDim1.TabIndex = ((int)(resources.GetObject("udDim1.TabIndex")));
			this.udDim1.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("udDim1.TextAlign")));
			this.udDim1.ThousandsSeparator = ((bool)(resources.GetObject("udDim1.ThousandsSeparator")));
			this.udDim1.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("udDim1.UpDownAlign")));
			this.udDim1.Visible = ((bool)(resources.GetObject("udDim1.Visible")));
			this.udDim1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.udDim1_KeyUp);
			this.udDim1.ValueChanged += new System.EventHandler(this.udDim1_ValueChanged);
			this.udDim1.Leave += new System.EventHandler(this.udDim1_Leave);
			// 
			// udDim0
			// 
			this.udDim0.AccessibleDescription = resources.GetString("udDim0.AccessibleDescription");
			this.udDim0.AccessibleName = resources.GetString("udDim0.AccessibleName");
			this.udDim0.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("udDim0.Anchor")));
			this.udDim0.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("udDim0.Dock")));
			this.udDim0.Enabled = ((bool)(resources.GetObject("udDim0.Enabled")));
			this.udDim0.Font = ((System.Drawing.Font)(resources.GetObject("udDim0.Font")));
			this.udDim0.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("udDim0.ImeMode")));
			this.udDim0.Location = ((System.Drawing.Point)(resources.GetObject("udDim0.Location")));
			this.udDim0.Maximum = new decimal(new int[] {
															2147483647,
															0,
															0,
															0});
			this.udDim0.Name = "udDim0";
			this.udDim0.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("udDim0.RightToLeft")));
			this.udDim0.Size = ((System.Drawing.Size)(resources.GetObject("udDim0.Size")));
			this.udDim0.TabIndex = ((int)(resources.GetObject("udDim0.TabIndex")));
			this.udDim0.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("udDim0.TextAlign")));
			this.udDim0.ThousandsSeparator = ((bool)(resources.GetObject("udDim0.ThousandsSeparator")));
			this.udDim0.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("udDim0.UpDownAlign")));
			this.udDim0.Visible = ((bool)(resources.GetObject("udDim0.Visible")));
			this.udDim0.KeyUp += new System.Windows.Forms.KeyEventHandler(this.udDim0_KeyUp);
			this.udDim0.Leave += new System.EventHandler(this.udDim0_Leave);
			this.udDim0.ValueChanged += new System.EventHandler(this.udDim0_ValueChanged);
			// 
			// btOK
			// 
			this.btOK.AccessibleDescription = resources.GetString("btOK.AccessibleDescription");
			this.btOK.AccessibleName = resources.GetString("btOK.AccessibleName");
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btOK.Anchor")));
			this.btOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btOK.BackgroundImage")));
			this.btOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btOK.Dock")));
			this.btOK.Enabled = ((bool)(resources.GetObject("btOK.Enabled")));
			this.btOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btOK.FlatStyle")));
			this.btOK.Font = ((System.Drawing.Font)(resources.GetObject("btOK.Font")));
			this.btOK.Image = ((System.Drawing.Image)(resources.GetObject("btOK.Image")));
			this.btOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btOK.ImageAlign")));
			this.btOK.ImageIndex = ((int)(resources.GetObject("btOK.ImageIndex")));
			this.btOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btOK.ImeMode")));
			this.btOK.Location = ((System.Drawing.Point)(resources.GetObject("btOK.Location")));
			this.btOK.Name = "btOK";
			this.btOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btOK.RightToLeft")));
			this.btOK.Size = ((System.Drawing.Size)(resources.GetObject("btOK.Size")));
			this.btOK.TabIndex = ((int)(resources.GetObject("btOK.TabIndex")));
			this.btOK.Text = resources.GetString("btOK.Text");
			this.btOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btOK.TextAlign")));
			this.btOK.Visible = ((bool)(resources.GetObject("btOK.Visible")));
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.AccessibleDescription = resources.GetString("btCancel.AccessibleDescription");
			this.btCancel.AccessibleName = resources.GetString("btCancel.AccessibleName");
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btCancel.Anchor")));
			this.btCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btCancel.BackgroundImage")));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btCancel.Dock")));
			this.btCancel.Enabled = ((bool)(resources.GetObject("btCancel.Enabled")));
			this.btCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btCancel.FlatStyle")));
			this.btCancel.Font = ((System.Drawing.Font)(resources.GetObject("btCancel.Font")));
			this.btCancel.Image = ((System.Drawing.Image)(resources.GetObject("btCancel.Image")));
			this.btCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancel.ImageAlign")));
			this.btCancel.ImageIndex = ((int)(resources.GetObject("btCancel.ImageIndex")));
			this.btCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btCancel.ImeMode")));
			this.btCancel.Location = ((System.Drawing.Point)(resources.GetObject("btCancel.Location")));
			this.btCancel.Name = "btCancel";
			this.btCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btCancel.RightToLeft")));
			this.btCancel.Size = ((System.Drawing.Size)(resources.GetObject("btCancel.Size")));
			this.btCancel.TabIndex = ((int)(resources.GetObject("btCancel.TabIndex")));
			this.btCancel.Text = resources.GetString("btCancel.Text");
			this.btCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancel.TextAlign")));
			this.btCancel.Visible = ((bool)(resources.GetObject("btCancel.Visible")));
			// 
			// lblScope
			// 
			this.lblScope.AccessibleDescription = resources.GetString("lblScope.AccessibleDescription");
			this.lblScope.AccessibleName = resources.GetString("lblScope.AccessibleName");
			this.lblScope.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblScope.Anchor")));
			this.lblScope.AutoSize = ((bool)(resources.GetObject("lblScope.AutoSize")));
			this.lblScope.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblScope.Dock")));
			this.lblScope.Enabled = ((bool)(resources.GetObject("lblScope.Enabled")));
			this.lblScope.Font = ((System.Drawing.Font)(resources.GetObject("lblScope.Font")));
			this.lblScope.Image = ((System.Drawing.Image)(resources.GetObject("lblScope.Image")));
			this.lblScope.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblScope.ImageAlign")));
			this.lblScope.ImageIndex = ((int)(resources.GetObject("lblScope.ImageIndex")));
			this.lblScope.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblScope.ImeMode")));
			this.lblScope.Location = ((System.Drawing.Point)(resources.GetObject("lblScope.Location")));
			this.lblScope.Name = "lblScope";
			this.lblScope.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblScope.RightToLeft")));
			this.lblScope.Size = ((System.Drawing.Size)(resources.GetObject("lblScope.Size")));
			this.lblScope.TabIndex = ((int)(resources.GetObject("lblScope.TabIndex")));
			this.lblScope.Text = resources.GetString("lblScope.Text");
			this.lblScope.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblScope.TextAlign")));
			this.lblScope.Visible = ((bool)(resources.GetObject("lblScope.Visible")));
			// 
			// cmbScope
			// 
			this.cmbScope.AccessibleDescription = resources.GetString("cmbScope.AccessibleDescription");
			this.cmbScope.AccessibleName = resources.GetString("cmbScope.AccessibleName");
			this.cmbScope.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmbScope.Anchor")));
			this.cmbScope.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmbScope.BackgroundImage")));
			this.cmbScope.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmbScope.Dock")));
			this.cmbScope.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbScope.Enabled = ((bool)(resources.GetObject("cmbScope.Enabled")));
			this.cmbScope.Font = ((System.Drawing.Font)(resources.GetObject("cmbScope.Font")));
			this.cmbScope.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmbScope.ImeMode")));
			this.cmbScope.IntegralHeight = ((bool)(resources.GetObject("cmbScope.IntegralHeight")));
			this.cmbScope.ItemHeight = ((int)(resources.GetObject("cmbScope.ItemHeight")));
			this.cmbScope.Location = ((System.Drawing.Point)(resources.GetObject("cmbScope.Location")));
			this.cmbScope.MaxDropDownItems = ((int)(resources.GetObject("cmbScope.MaxDropDownItems")));
			this.cmbScope.MaxLength = ((int)(resources.GetObject("cmbScope.MaxLength")));
			this.cmbScope.Name = "cmbScope";
			this.cmbScope.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmbScope.RightToLeft")));
			this.cmbScope.Size = ((System.Drawing.Size)(resources.GetObject("cmbScope.Size")));
			this.cmbScope.TabIndex = ((int)(resources.GetObject("cmbScope.TabIndex")));
			this.cmbScope.Text = resources.GetString("cmbScope.Text");
			this.cmbScope.Visible = ((bool)(resources.GetObject("cmbScope.Visible")));
			// 
			// TagEdit
			// 
			this.AcceptButton = this.btOK;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.btCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this.cmbScope);
			this.Controls.Add(this.lblScope);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.gbArray);
			this.Controls.Add(this.cbDataType);
			this.Controls.Add(this.lbDataType);
			this.Controls.Add(this.lbTagName);
			this.Controls.Add(this.tbTagName);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "TagEdit";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.TagEdit_Load);
			this.gbArray.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udDim2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udDim1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udDim0)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The data type is selected last, so its SelectedIndexChanged handler can override the
		/// enabled state and values of the dimension boxes that are set just before.
		/// </summary>
		private void TagEdit_Load(object sender, System.EventArgs e)
		{
			// populate the data type combo box
			cbDataType.Items.Clear();
			m_DriverStorage.PopulateControlWithDataTypes(cbDataType.Items, null);

			// init UI
			tbTagName.Text = m_TagEntry.Name;
			
			udDim0.Value = m_TagEntry.ArrayData.Dim0;
			if(udDim0.Value == 0)
			{
				udDim1.Enabled = false;
				udDim2.Enabled = false;
			}

			udDim1.Value = m_TagEntry.ArrayData.Dim1;
			if(udDim1.Value == 0)
			{
				udDim2.Enabled = false;
			}
			
			udDim2.Value = m_TagEntry.ArrayData.Dim2;
			// Selecting BOOL here zeros and disables dims 1 and 2 and sets the dim 0 step to 32.
			IOIEntryList.SelectDataTypeInCombo(m_TagEntry.DataType, cbDataType);

			// automatically resize Combo width to fit all data
			DriverStorage.AdjustComboBoxWidth(cbDataType);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// In view-only mode OK acts exactly like Cancel and nothing is checked or saved.
			if(m_bViewOnly)
			{
				DialogResult = DialogResult.Cancel;
				this.Close();
				return;
			}
			
			// check tag name
			if(tbTagName.Text.Length == 0)
			{
				MessageBox.Show(m_RM.GetString("CONTROLLER_TAG_NAME_LENGTH"), 
					m_RM.GetString("CONTROLLER_TAG_ERROR_TITLE"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				tbTagName.Text = m_TagEntry.Name;
				tbTagName.Focus();
				return;
			}
			else
			{
				// The prefix check ignores case, so "prg:X" and "Program:X" are both rejected.
				if(tbTagName.Text.ToUpper().IndexOf("PRG:") == 0 ||
					tbTagName.Text.ToUpper().IndexOf("PROGRAM:")== 0) 
				{
					MessageBox.Show(m_RM.GetString("IOI_MSG_NO_PROG_TAG_NAME"), 
						m_RM.GetString("CONTROLLER_TAG_ERROR_TITLE"),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					tbTagName.Focus();
					return;
				}

				// only allow letters, digits, '_' and ':', first letter must not be a digit or ':', end not with '_'
				bool bInvalidChar = false;
				// asciiChars[0] is safe because an empty name returned above. Examples: "A_B:C"
				// passes, while "1A", ":A", "AB_", "A__B", "A::B" and any name over 40 characters
				// fail.
				char[] asciiChars = tbTagName.Text.ToCharArray();
				foreach(char c in asciiChars)
				{
					if(!IsAsciiLetter(c) && !IsAsciiDigit(c) && c != '_' && c != ':')
					{
						bInvalidChar = true;
					}
				}
				if(bInvalidChar || char.IsNumber(asciiChars[0]) || asciiChars[0] == ':' ||
					asciiChars[asciiChars.Length - 1] == '_' ||
					asciiChars.Length > 40 || 
					tbTagName.Text.IndexOf("__") != -1 || tbTagName.Text.IndexOf("::") != -1)
				{
					MessageBox.Show(m_RM.GetString("CONTROLLER_TAG_NAME_FORMAT"), 
						m_RM.GetString("CONTROLLER_TAG_ERROR_TITLE"),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					tbTagName.Focus();
					return;
				}

				// check duplicate tag name
				string strTemp = cmbScope.SelectedIndex.ToString("X4") + "!" + tbTagName.Text.ToUpper();
				// The key is the scope index as four hex digits, '!', then the upper-cased name,
				// so scope 2 and "Motor1" give "0002!MOTOR1".
				int index = m_DriverStorage.GetTagIndex(strTemp);
				// cannot have duplicate tag name besides the tag name we just modified
				if(index != -1 && index != m_TagIndex)
				{
					MessageBox.Show(m_RM.GetString("CONTROLLER_TAG_NAME_DUPLICATE"), 
						m_RM.GetString("CONTROLLER_TAG_ERROR_TITLE"),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					tbTagName.Text = m_TagEntry.Name;
					tbTagName.Focus();
					return;
				}
			}

			// check tag array
			if(udDim0.Value < 2)
			{
				// Any dimension below 2 is cleared along with every dimension after it, so (1,5,3)
				// becomes (0,0,0) and (4,1,7) becomes (4,0,0).
				udDim0.Value = 0;
				udDim1.Value = 0;
				udDim2.Value = 0;
			}
			if(udDim1.Value < 2)
			{
				udDim1.Value = 0;
				udDim2.Value = 0;
			}
			if(udDim2.Value < 2)
			{
				udDim2.Value = 0;
			}
			// A nonzero result from IsValidArray means the dimensions are rejected.
			if(m_TagEntry.ArrayData.IsValidArray((uint)udDim0.Value,
				(uint)udDim1.Value, (uint)udDim2.Value) != 0)
			{
				MessageBox.Show(m_RM.GetString("IOI_MSG_STRUCTURE_DIMENSION"), 
					m_RM.GetString("CONTROLLER_TAG_ERROR_TITLE"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				udDim0.Focus();
				return;
			}

			// check if bool type, the dimension must multiple of 32
			if(cbDataType.Text == "BOOL")
			{
				// A BOOL tag may only use dim 0, and that value must be a multiple of 32. 0 passes
				// because 0 % 32 is 0.
				if(udDim1.Value != 0 ||	udDim2.Value != 0 ||
					(udDim0.Value % 32) != 0)
				{
					MessageBox.Show(m_RM.GetString("BOOL_TAG_DIMENSION"), 
						m_RM.GetString("CONTROLLER_TAG_ERROR_TITLE"),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					udDim0.Focus();
					return;
				}
			}

			// save in rollback
			string strName = m_TagEntry.Name;
			// These saved values let the entry be restored if the leaf-count check below fails
			// after the entry has been changed.
			uint nDim0 = m_TagEntry.ArrayData.Dim0;
			uint nDim1 = m_TagEntry.ArrayData.Dim1;
			uint nDim2 = m_TagEntry.ArrayData.Dim2;
			uint nScopeIndex = m_TagEntry.ScopeIndex;
			UInt16 nDataType = m_TagEntry.DataType;
			IOI_CHANGED_VALUE nChanged = m_Changed;

			// assign
			ListBoxItem selItem = (ListBoxItem)cbDataType.SelectedItem;

			// if edit old tag
			if(m_TagIndex != -1)
			{
				// no change
				if(strName == tbTagName.Text &&
					nScopeIndex == cmbScope.SelectedIndex &&
					nDim0 == udDim0.Value &&
					nDim1 == udDim1.Value &&
					nDim2 == udDim2.Value &&
					nDataType == selItem.Index)
				{
					// Editing with nothing changed closes as Cancel, so the caller does not see a
					// modification.
					DialogResult = DialogResult.Cancel;
					this.Close();
					return;
				}
				else
				{
					// only the tag name changed, mark the tag as renamed
					if(nDim0 == udDim0.Value &&
						nScopeIndex == cmbScope.SelectedIndex &&
						nDim1 == udDim1.Value &&
						nDim2 == udDim2.Value &&
						nDataType == selItem.Index &&
						m_Changed != IOI_CHANGED_VALUE.CHANGED)
					{
						// A tag already marked CHANGED stays CHANGED and is not turned into a
						// plain rename.
						m_Changed = IOI_CHANGED_VALUE.RENAMED;
					}
					else
					{					
						// else delete old tag and add new tag
						if(MessageBox.Show(m_RM.GetString("IOI_MSG_WARN_PLC_TAG") + 
							m_RM.GetString("IOI_MSG_EDIT_TAG") + tbTagName.Text,
							m_RM.GetString("IOI_TITLE_DELETE_TAG"), 
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						{
							// Declining returns before the entry is touched, leaving the dialog
							// open.
							return;
						}

						m_Changed = IOI_CHANGED_VALUE.CHANGED;
					}
				}	// else no change
			}	// if edit old tag

			// update
			m_TagEntry.ArrayData.AssignDimensions((uint)udDim0.Value,
				(uint)udDim1.Value, (uint)udDim2.Value);

			// The Index of the selected ListBoxItem is what gets stored as the data type code.
			m_TagEntry.DataType = (UInt16)selItem.Index;
			m_TagEntry.Name = tbTagName.Text;

			// check tag size overflow
			UInt32 nTotalLeaf = 0;
			// Sums leaves over all stored tags, and adds the new entry's leaves only in add mode.
			// With a limit of 1000, stored tags totalling 990 and a new tag of 20, the total is
			// 1010 and the message reports 1000 and an excess of 10.
			for(int i = 0; i < m_DriverStorage.TagCount; ++i)
				nTotalLeaf += m_DriverStorage.GetTagLeafCount(i);
			// if this is an add of a new tag, need to add this new tag leaf count
			if(m_TagIndex == -1)
				nTotalLeaf += m_DriverStorage.GetTagLeafCount(m_TagEntry);
			// check leaf count overflow
			if(nTotalLeaf > this.m_MaxTagCount)
			{
				MessageBox.Show(string.Format(m_RM.GetString("TAG_SIZE_OVERFLOW"), 
					m_MaxTagCount, nTotalLeaf - m_MaxTagCount), 
					m_RM.GetString("CONTROLLER_TAG_ERROR_TITLE"),
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				
				// restore in rollback, in case of abort
				m_TagEntry.ArrayData.AssignDimensions(nDim0, nDim1, nDim2);
				// ScopeIndex is assigned only after this check, so it needs no restoring.
				m_TagEntry.DataType = nDataType;
				m_TagEntry.Name = strName;
				m_Changed = nChanged;

				return;
			}

			// tag scope
			m_TagEntry.ScopeIndex = (ushort)cmbScope.SelectedIndex;

			// Reached only after every check passes, with the entry and m_Changed already updated.
			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void tbTagName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Control keys such as Backspace still pass. Pasted text does not raise KeyPress, so
			// btOK_Click checks every character again.
			if(!char.IsControl(e.KeyChar) && !IsAsciiLetter(e.KeyChar) 
				&& !IsAsciiDigit(e.KeyChar) && e.KeyChar != '_' && e.KeyChar != ':')
			{
				e.Handled = true;
			}
		}

		private void cbDataType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// BOOL arrays are one-dimensional and step by 32 to match the rule enforced in
			// btOK_Click.
			if(cbDataType.Text == "BOOL")
			{
				udDim0.Increment = 32;
				udDim1.Value = 0;
				udDim1.Enabled = false;
				udDim2.Value = 0;
				udDim2.Enabled = false;
			}
			else
			{
				udDim0.Increment = 1;
				// Dim 1 is only editable when dim 0 is nonzero, and dim 2 only when dim 1 is
				// editable and positive.
				udDim1.Enabled = ((udDim0.Value != 0) && !m_bViewOnly);
				udDim2.Enabled = ((udDim1.Enabled) && (udDim1.Value > 0));
			}
		}

		/// <summary>
		/// Accepts only A-Z and a-z, unlike char.IsLetter, which also accepts letters from other
		/// alphabets.
		/// </summary>
		private bool IsAsciiLetter(char c)
		{
			return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
		}

		/// <summary>
		/// Accepts only '0' to '9', unlike char.IsDigit, which also accepts digits from other
		/// scripts.
		/// </summary>
		private bool IsAsciiDigit(char c)
		{
			return c >= '0' && c <= '9';
		}

		private void udDim1_ValueChanged(object sender, System.EventArgs e)
		{
			if(udDim1.Value == 0)
			{
				// Text is reset as well as Value so the box does not keep showing text typed
				// earlier.
				udDim2.Text = "0";
				udDim2.Value = 0;
				udDim2.Enabled = false;
			}
			else
			{
				udDim2.Enabled = !m_bViewOnly;
			}
		}

		private void udDim1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Runs the same rule as udDim1_ValueChanged while the user types, and skips the check
			// while the box is empty.
			if(udDim1.Text == "") return;

			if(udDim1.Value == 0)
			{
				udDim2.Text = "0";
				udDim2.Value = 0;
				udDim2.Enabled = false;
			}
			else
			{
				udDim2.Enabled = !m_bViewOnly;
			}
		}

		private void udDim0_ValueChanged(object sender, System.EventArgs e)
		{
			// For BOOL, dims 1 and 2 are already zeroed and disabled by
			// cbDataType_SelectedIndexChanged.
			if(cbDataType.Text != "BOOL")
			{
				if(udDim0.Value == 0)
				{
					udDim1.Text = "0";
					udDim1.Value = 0;
					udDim2.Text = "0";
					udDim2.Value = 0;
					udDim1.Enabled = false;
					udDim2.Enabled = false;
				}
				else
				{
					udDim1.Enabled = !m_bViewOnly;
					udDim2.Enabled = (udDim1.Value != 0) && !m_bViewOnly;
				}
			}
		}

		private void udDim0_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// An empty box is left alone while typing, and udDim0_Leave later turns it into 0.
			if(udDim0.Text == "") return;

			if(cbDataType.Text != "BOOL")
			{
				if(udDim0.Value == 0)
				{
					udDim1.Text = "0";
					udDim1.Value = 0;
					udDim1.Enabled = false;
					udDim2.Text = "0";
					udDim2.Value = 0;
					udDim2.Enabled = false;
				}
				else
				{
					udDim1.Enabled = !m_bViewOnly;
					udDim2.Enabled = (udDim1.Value != 0) && !m_bViewOnly;
				}
			}
		}

		private void udDim0_Leave(object sender, System.EventArgs e)
		{
			// Leaving a cleared box sets it back to 0 so Text and Value agree before btOK_Click
			// reads Value.
			if(udDim0.Text == "")
			{
				udDim0.Text = "0";
				udDim0.Value = 0;
			}
		}

		private void udDim1_Leave(object sender, System.EventArgs e)
		{
			// Same reset as udDim0_Leave, applied to dim 1.
			if(udDim1.Text == "")
			{
				udDim1.Text = "0";
				udDim1.Value = 0;
			}
		}
	}
}
