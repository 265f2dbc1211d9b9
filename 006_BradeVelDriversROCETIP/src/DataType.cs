/*
 * A Windows Forms dialog for creating, editing or viewing a structured data type, whose members
 * each have a name, a data type and an array dimension. Initialize must be called with a
 * DriverStorage before the form is shown. It fills the name combo with predefined names and builds
 * the member-type list, then creates the grid's DataTable and loads the named type's members.
 * Leaving or picking a name either loads a predefined layout read-only or unlocks editing. On OK
 * the dialog validates the name and flattens the grid into a list for DriverStorage.AddDataType.
 * Paste refills the grid from tab-separated clipboard text.
 */
using System;   
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace BradeVel.Drivers.ROC_ETIP
{
	public class DataType : System.Windows.Forms.Form
	{
		#region Private variables

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lbDataTypeName;
		private System.Windows.Forms.Label lbMembersList;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btPasteMembers;
		private System.Windows.Forms.DataGrid dgStructMembers;
		private System.Windows.Forms.ComboBox comboName;

		/// <summary>
		/// Holds the message box texts, window titles and grid headers, loaded from the
		/// "&lt;namespace&gt;.String" resources.
		/// </summary>
		private ResourceManager m_RM;
		private DriverStorage m_DriverStorage;
		private System.Data.DataTable m_DataTable;
		private System.Collections.ArrayList m_ComboDataList;

		/// <summary>
		/// Changed only through SetReadOnly, which returns early when the value is unchanged, so a
		/// first SetReadOnly(false) leaves the designer title and settings as they are.
		/// </summary>
		private bool m_bReadOnly = false;
		private bool m_bPredefined = false;
		/// <summary>
		/// Fixed in Initialize; while true, SetReadOnly forces read-only, so a later
		/// comboName_Leave cannot unlock a dialog opened for viewing.
		/// </summary>
		private bool m_bViewMode = false;
		/// <summary>
		/// One flag per comboName item, indexed the same way as comboName.Items. A false item is
		/// drawn gray and cannot be chosen or used as a name.
		/// </summary>
		private bool[] m_PreDTEnabled = null;
		private string m_DataTypeName = "";
		private string m_OrgDataTypeName = "";
		/// <summary>
		/// Text seen at the last Leave, used to restore the combo after a refused pick and to
		/// detect a real change.
		/// </summary>
		private string m_ComboEditStr = "";
		/// <summary>
		/// Guards against re-entry, since setting SelectedIndex or Text inside the handler can
		/// raise SelectedValueChanged again.
		/// </summary>
		private bool bCmbNameChanging = false;
		/// <summary>
		/// -1 until the first MeasureItem call; after that every item gets this cached height.
		/// </summary>
		private int m_CBItemHeight = -1;
		#endregion

		#region Constructor, Dispose

		public DataType()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The base name is derived from the namespace, so BradeVel.Drivers.ROC_ETIP gives
			// "BradeVel.Drivers.ROC_ETIP.String".
			string resName = String.Format("{0}.String", GetType().Namespace);
			m_RM = new ResourceManager(resName, System.Reflection.Assembly.GetExecutingAssembly());
		}
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#endregion
        
		#region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			ResourceManager resources = new ResourceManager(typeof(DataType));
			this.lbDataTypeName = new System.Windows.Forms.Label();
			this.dgStructMembers = new System.Windows.Forms.DataGrid();
			this.lbMembersList = new System.Windows.Forms.Label();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btPasteMembers = new System.Windows.Forms.Button();
			this.comboName = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.dgStructMembers)).BeginInit();
			this.SuspendLayout();
			// 
			// lbDataTypeName
			// 
			this.lbDataTypeName.AccessibleDescription = resources.GetString("lbDataTypeName.AccessibleDescription");
			this.lbDataTypeName.AccessibleName = resources.GetString("lbDataTypeName.AccessibleName");
			this.lbDataTypeName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbDataTypeName.Anchor")));
			this.lbDataTypeName.AutoSize = ((bool)(resources.GetObject("lbDataTypeName.AutoSize")));
			this.lbDataTypeName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbDataTypeName.Dock")));
			this.lbDataTypeName.Enabled = ((bool)(resources.GetObject("lbDataTypeName.Enabled")));
			this.lbDataTypeName.Font = ((System.Drawing.Font)(resources.GetObject("lbDataTypeName.Font")));
			this.lbDataTypeName.Image = ((System.Drawing.Image)(resources.GetObject("lbDataTypeName.Image")));
			this.lbDataTypeName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbDataTypeName.ImageAlign")));
			this.lbDataTypeName.ImageIndex = ((int)(resources.GetObject("lbDataTypeName.ImageIndex")));
			this.lbDataTypeName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbDataTypeName.ImeMode")));
			this.lbDataTypeName.Location = ((System.Drawing.Point)(resources.GetObject("lbDataTypeName.Location")));
			this.lbDataTypeName.Name = "lbDataTypeName";
			this.lbDataTypeName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbDataTypeName.RightToLeft")));
			this.lbDataTypeName.Size = ((System.Drawing.Size)(resources.GetObject("lbDataTypeName.Size")));
			this.lbDataTypeName.TabIndex = ((int)(resources.GetObject("lbDataTypeName.TabIndex")));
			this.lbDataTypeName.Text = resources.GetString("lbDataTypeName.Text");
			this.lbDataTypeName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbDataTypeName.TextAlign")));
			this.lbDataTypeName.Visible = ((bool)(resources.GetObject("lbDataTypeName.Visible")));
			// 
			// dgStructMembers
			// 
			this.dgStructMembers.AccessibleDescription = resources.GetString("dgStructMembers.AccessibleDescription");
			this.dgStructMembers.AccessibleName = resources.GetString("dgStructMembers.AccessibleName");
			this.dgStructMembers.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dgStructMembers.Anchor")));
			this.dgStructMembers.BackgroundColor = System.Drawing.SystemColors.ControlLight;
			this.dgStructMembers.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dgStructMembers.BackgroundImage")));
			this.dgStructMembers.CaptionFont = ((System.Drawing.Font)(resources.GetObject("dgStructMembers.CaptionFont")));
			this.dgStructMembers.CaptionText = resources.GetString("dgStructMembers.CaptionText");
			this.dgStructMembers.CaptionVisible = false;
			this.dgStructMembers.DataMember = "";
			this.dgStructMembers.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dgStructMembers.Dock")));
			this.dgStructMembers.Enabled = ((bool)(resources.GetObject("dgStructMembers.Enabled")));
			this.dgStructMembers.Font = ((System.Drawing.Font)(resources.GetObject("dgStructMembers.Font")));
			this.dgStructMembers.GridLineColor = System.Drawing.SystemColors.ControlDark;
			this.dgStructMembers.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgStructMembers.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dgStructMembers.ImeMode")));
			this.dgStructMembers.Location = ((System.Drawing.Point)(resources.GetObject("dgStructMembers.Location")));
			this.dgStructMembers.Name = "dgStructMembers";
			this.dgStructMembers.PreferredColumnWidth = 87;
			this.dgStructMembers.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dgStructMembers.RightToLeft")));
			this.dgStructMembers.Size = ((System.Drawing.Size)(resources.GetObject("dgStructMembers.Size")));
			this.dgStructMembers.TabIndex = ((int)(resources.GetObject("dgStructMembers.TabIndex")));
			this.dgStructMembers.Visible = ((bool)(resources.GetObject("dgStructMembers.Visible")));
			// 
			// lbMembersList
			// 
			this.lbMembersList.AccessibleDescription = resources.GetString("lbMembersList.AccessibleDescription");
			this.lbMembersList.AccessibleName = resources.GetString("lbMembersList.AccessibleName");
			this.lbMembersList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbMembersList.Anchor")));
			this.lbMembersList.AutoSize = ((bool)(resources.GetObject("lbMembersList.AutoSize")));
			this.lbMembersList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbMembersList.Dock")));
			this.lbMembersList.Enabled = ((bool)(resources.GetObject("lbMembersList.Enabled")));
			this.lbMembersList.Font = ((System.Drawing.Font)(resources.GetObject("lbMembersList.Font")));
			this.lbMembersList.Image = ((System.Drawing.Image)(resources.GetObject("lbMembersList.Image")));
			this.lbMembersList.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbMembersList.ImageAlign")));
			this.lbMembersList.ImageIndex = ((int)(resources.GetObject("lbMembersList.ImageIndex")));
			this.lbMembersList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbMembersList.ImeMode")));
			this.lbMembersList.Location = ((System.Drawing.Point)(resources.GetObject("lbMembersList.Location")));
			this.lbMembersList.Name = "lbMembersList";
			this.lbMembersList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbMembersList.RightToLeft")));
			this.lbMembersList.Size = ((System.Drawing.Size)(resources.GetObject("lbMembersList.Size")));
			this.lbMembersList.TabIndex = ((int)(resources.GetObject("lbMembersList.TabIndex")));
			this.lbMembersList.Text = resources.GetString("lbMembersList.Text");
			this.lbMembersList.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbMembersList.TextAlign")));
			this.lbMembersList.Visible = ((bool)(resources.GetObject("lbMembersList.Visible")));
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
			// btPasteMembers
			// 
			this.btPasteMembers.AccessibleDescription = resources.GetString("btPasteMembers.AccessibleDescription");
			this.btPasteMembers.AccessibleName = resources.GetString("btPasteMembers.AccessibleName");
			this.btPasteMembers.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btPasteMembers.Anchor")));
			this.btPasteMembers.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btPasteMembers.BackgroundImage")));
			this.btPasteMembers.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btPasteMembers.Dock")));
			this.btPasteMembers.Enabled = ((bool)(resources.GetObject("btPasteMembers.Enabled")));
			this.btPasteMembers.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btPasteMembers.FlatStyle")));
			this.btPasteMembers.Font = ((System.Drawing.Font)(resources.GetObject("btPasteMembers.Font")));
			this.btPasteMembers.Image = ((System.Drawing.Image)(resources.GetObject("btPasteMembers.Image")));
			this.btPasteMembers.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btPasteMembers.ImageAlign")));
			this.btPasteMembers.ImageIndex = ((int)(resources.GetObject("btPasteMembers.ImageIndex")));
			this.btPasteMembers.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btPasteMembers.ImeMode")));
			this.btPasteMembers.Location = ((System.Drawing.Point)(resources.GetObject("btPasteMembers.Location")));
			this.btPasteMembers.Name = "btPasteMembers";
			this.btPasteMembers.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btPasteMembers.RightToLeft")));
			this.btPasteMembers.Size = ((System.Drawing.Size)(resources.GetObject("btPasteMembers.Size")));
			this.btPasteMembers.TabIndex = ((int)(resources.GetObject("btPasteMembers.TabIndex")));
			this.btPasteMembers.Text = resources.GetString("btPasteMembers.Text");
			this.btPasteMembers.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btPasteMembers.TextAlign")));
			this.btPasteMembers.Visible = ((bool)(resources.GetObject("btPasteMembers.Visible")));
			this.btPasteMembers.Click += new System.EventHandler(this.btPasteMembers_Click);
			// 
			// comboName
			// 
			this.comboName.AccessibleDescription = resources.GetString("comboName.AccessibleDescription");
			this.comboName.AccessibleName = resources.GetString("comboName.AccessibleName");
			this.comboName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboName.Anchor")));
			this.comboName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboName.BackgroundImage")));
			this.comboName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboName.Dock")));
			this.comboName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.comboName.Enabled = ((bool)(resources.GetObject("comboName.Enabled")));
			this.comboName.Font = ((System.Drawing.Font)(resources.GetObject("comboName.Font")));
			this.comboName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboName.ImeMode")));
			this.comboName.IntegralHeight = ((bool)(resources.GetObject("comboName.IntegralHeight")));
			this.comboName.ItemHeight = ((int)(resources.GetObject("comboName.ItemHeight")));
			this.comboName.Location = ((System.Drawing.Point)(resources.GetObject("comboName.Location")));
			this.comboName.MaxDropDownItems = ((int)(resources.GetObject("comboName.MaxDropDownItems")));
			this.comboName.MaxLength = ((int)(resources.GetObject("comboName.MaxLength")));
			this.comboName.Name = "comboName";
			this.comboName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboName.RightToLeft")));
			this.comboName.Size = ((System.Drawing.Size)(resources.GetObject("comboName.Size")));
			this.comboName.TabIndex = ((int)(resources.GetObject("comboName.TabIndex")));
			this.comboName.Text = resources.GetString("comboName.Text");
			this.comboName.Visible = ((bool)(resources.GetObject("comboName.Visible")));
			this.comboName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboName_KeyPress);
			this.comboName.SelectedValueChanged += new System.EventHandler(this.comboName_SelectedValueChanged);
			this.comboName.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.comboName_MeasureItem);
			this.comboName.Leave += new System.EventHandler(this.comboName_Leave);
			this.comboName.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboName_DrawItem);
			// 
			// DataType
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this.comboName);
			this.Controls.Add(this.btPasteMembers);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.lbMembersList);
			this.Controls.Add(this.dgStructMembers);
			this.Controls.Add(this.lbDataTypeName);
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
			this.Name = "DataType";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			((System.ComponentModel.ISupportInitialize)(this.dgStructMembers)).EndInit();
			this.ResumeLayout(false);
		}
	
		#endregion


		#region Public functions

		public void Initialize(DriverStorage driverStorage)
		{
			Initialize(driverStorage, "", false);
		}

		/// <summary>
		/// The order matters: InitGrid binds m_ComboDataList, so the list is filled first.
		/// EditStruct writes into the table InitGrid creates. SetReadOnly reads TableStyles[0] and
		/// the grid's DataSource, so it runs last.
		/// </summary>
		public void Initialize(DriverStorage driverStorage, string dataTypeName, bool bReadOnly)
		{
			m_DriverStorage = driverStorage;

			// Fills comboName.Items with the predefined names and m_PreDTEnabled with one
			// availability flag per item.
			m_DriverStorage.PopulateControlWithPredefines(comboName.Items, ref m_PreDTEnabled);

			// Init Combo Box 
			bool bSkipLastBuiltin = true;
			uint uBaseCounts = m_DriverStorage.BaseTypeCount; 
			if (bSkipLastBuiltin)
				uBaseCounts--;
			uint uDataTypeCounts = m_DriverStorage.DataTypeCount;
			if (bSkipLastBuiltin)
				uDataTypeCounts--;

			ArrayList dataArrayLst = new ArrayList((int) uBaseCounts);
			// With bSkipLastBuiltin set, both counts were lowered by one, so built-in names come from
			// indexes 0..BaseTypeCount-2 and self-defined names are read at i+1, skipping the
			// entry at index BaseTypeCount-1. Example: BaseTypeCount 10, DataTypeCount 15 gives
			// built-ins 0..8 and self-defined names from indexes 10..14.
			int i;

			// Built-in DataTypes
			for (i = 0; i < uBaseCounts; i++)
			{
				dataArrayLst.Add(new ComboData(m_DriverStorage.DataTypeName(i)));
			}
			// Only the built-in names are sorted; self-defined names are appended after them in
			// storage order.
			dataArrayLst.Sort(new CompareClass());
			m_ComboDataList = new ArrayList();
			m_ComboDataList.AddRange(dataArrayLst);
			dataArrayLst.Clear();

			// Self Defined DataTypes
			if (bSkipLastBuiltin)
			{
				for (i = (int) uBaseCounts; i < uDataTypeCounts; i++)
				{
					// Avoid add self name 
					if (m_DriverStorage.DataTypeName(i+1) == dataTypeName)
						continue;
					dataArrayLst.Add(new ComboData(m_DriverStorage.DataTypeName(i+1)));
				}
			}
			else
			{
				for (i = (int) uBaseCounts; i < uDataTypeCounts; i++)
				{
					// Avoid add self name 
					if (m_DriverStorage.DataTypeName(i) == dataTypeName)
						continue;
					dataArrayLst.Add(new ComboData(m_DriverStorage.DataTypeName(i)));
				}
			}
			m_ComboDataList.AddRange(dataArrayLst);

			InitGrid();

			m_DataTypeName = dataTypeName;
			// comboName_Leave moves m_DataTypeName along with the typed name; the edited type's
			// own name is kept apart for the rename test on OK.
			m_OrgDataTypeName = dataTypeName;
			comboName.Text = m_DataTypeName;
			// An empty name means a new type, so the grid starts empty.
			if (m_DataTypeName.Length > 0)
				EditStruct();

			// Predefined, so always read only
			if (m_bPredefined)
				bReadOnly = true;
			m_bViewMode = bReadOnly;
			if (m_bViewMode)
				comboName.Enabled = false;
			SetReadOnly(bReadOnly);
		}

		#endregion
		#region Private functions

		/// <summary>
		/// Builds the three-column table behind the grid. The column styles are keyed by
		/// MappingName, and SetReadOnly later finds them by those names.
		/// </summary>
		private void InitGrid()
		{
			// set up our table structure
			m_DataTable = new System.Data.DataTable("StructureTable");

			System.Data.DataColumn column = null; 

			// Create DateType Name column
			column = m_DataTable.Columns.Add();
			column.ColumnName = "DataType";
			// A new row starts as DINT with dimension 0, which means a scalar member.
			column.DefaultValue = "DINT";
			column.DataType = System.Type.GetType("System.String");

			// Create SubItem Name Column 
			column = m_DataTable.Columns.Add();
			column.ColumnName = "Name";
			column.MaxLength = 40;
			column.DefaultValue = "";
			column.DataType = System.Type.GetType("System.String");

			// Create Array Dime column
			column = m_DataTable.Columns.Add();
			column.ColumnName = "Array";
			column.DefaultValue = 0;
			column.DataType = System.Type.GetType("System.UInt16");

			DataGridTableStyle  myGridTableStyle = new DataGridTableStyle();
			myGridTableStyle.RowHeadersVisible = true;
			myGridTableStyle.RowHeaderWidth = 20;

			DataGridTextBoxColumn textCol = new DataGridTextBoxColumn();
			textCol.MappingName = "Name";
			textCol.HeaderText = m_RM.GetString("GRID_COLUMN_NAME");
			textCol.Width = 110;
			textCol.TextBox.BackColor = System.Drawing.Color.White;
			textCol.TextBox.Enabled = !m_bReadOnly;
			myGridTableStyle.GridColumnStyles.Add( textCol );

			DataGridComboBoxColumn comboCol = new DataGridComboBoxColumn();
			// The combo column's list is the shared type list, and each ComboData's DataType
			// member is used for both the display text and the stored value.
			comboCol.comboBox.Parent = this;
			comboCol.comboBox.DataSource = m_ComboDataList;
			comboCol.comboBox.DisplayMember = "DataType";
			comboCol.comboBox.ValueMember = "DataType";
			comboCol.comboBox.Enabled = !m_bReadOnly;
			comboCol.MappingName = "DataType";
			comboCol.HeaderText = m_RM.GetString("GRID_COLUMN_DATATYPE");
			comboCol.Width = 110;
			myGridTableStyle.GridColumnStyles.Add(comboCol );

			textCol = new DataGridTextBoxColumn();
			textCol.MappingName = "Array";
			textCol.HeaderText = m_RM.GetString("GRID_COLUMN_ARRAY");
			textCol.Width = 65;
			textCol.TextBox.BackColor = System.Drawing.Color.White;
			textCol.TextBox.Enabled = !m_bReadOnly;
			myGridTableStyle.GridColumnStyles.Add(textCol );
			// Add the table style

			dgStructMembers.TableStyles.Clear();
			dgStructMembers.TableStyles.Add( myGridTableStyle );

			// set our grid's datasource
			dgStructMembers.DataSource = m_DataTable;
			// The style applies only because this mapping name matches the table name
			// "StructureTable".
			myGridTableStyle.MappingName = "StructureTable";
		}
		
		/// <summary>
		/// Applies read-only state to the title, the view's new, edit and delete permissions, the
		/// column editors and the paste button. View mode overrides the argument.
		/// </summary>
		private void SetReadOnly( bool bReadOnly)
		{
			if (m_bViewMode)
				bReadOnly = true;

			if (m_bReadOnly == bReadOnly)
				return;

			m_bReadOnly = bReadOnly;

			if (m_bReadOnly)
				Text = m_RM.GetString("STRUCTURE_VIEW_TITLE");
			else
				Text = m_RM.GetString("STRUCTURE_EDIT_TITLE");

			DataGridTableStyle gridTableStyle = dgStructMembers.TableStyles[0];
			
			(dgStructMembers.DataSource as System.Data.DataTable).DefaultView.AllowNew  = !m_bReadOnly;
			(dgStructMembers.DataSource as System.Data.DataTable).DefaultView.AllowEdit = !m_bReadOnly;
			(dgStructMembers.DataSource as System.Data.DataTable).DefaultView.AllowDelete = !m_bReadOnly;
								
			gridTableStyle.ReadOnly = m_bReadOnly;
			((DataGridTextBoxColumn)gridTableStyle.GridColumnStyles["Name"]).TextBox.Enabled = !m_bReadOnly;
			((DataGridTextBoxColumn)gridTableStyle.GridColumnStyles["Array"]).TextBox.Enabled = !m_bReadOnly;
			((DataGridComboBoxColumn)gridTableStyle.GridColumnStyles["DataType"]).comboBox.Enabled = !m_bReadOnly;
			btPasteMembers.Enabled = !m_bReadOnly;
		}

	
		private void EditStruct()
		{
			// Loads the type named in the combo and replaces all rows with its sub-items. Each
			// member's type is resolved through GetDataType to its name.
			DataTypeEntry dataRow = m_DriverStorage.GetDataType(comboName.Text);
			m_DataTable.Rows.Clear();

			System.Data.DataRow tblRow;
			foreach (SubEntry subRow in dataRow.SubItems)
			{
				tblRow = m_DataTable.NewRow();
				tblRow["Name"] = subRow.Name;
 				tblRow["DataType"] = m_DriverStorage.GetDataType(subRow.DataType).Name;
				tblRow["Array"] = subRow.ArrayDim.ToString();
				m_DataTable.Rows.Add(tblRow);
			}
			dgStructMembers.TabIndex = 0;
		}

		#endregion

		#region Event handler procedures
		/// <summary>
		/// Only letters, digits, '_', ':' and control keys such as Backspace get through; every
		/// other typed key is swallowed.
		/// </summary>
		private void comboName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Only accept characters used for Tag Name creation
			if (!Char.IsControl(e.KeyChar) && !Char.IsLetterOrDigit(e.KeyChar) &&
				e.KeyChar != '_' && e.KeyChar != ':')
			{
				e.Handled= true;
			}
		}

		/// <summary>
		/// The checks run in this order: name validity, the predefined add path, the read-only
		/// close, predefined name clashes, member count, built-in and in-use clashes, and finally
		/// the save. The dialog closes only when AddDataType succeeds; otherwise it stays open.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
			uint		uTypeIndex = 0;
			// Name validation checking
			if (comboName.Text.Length == 0 || !m_DriverStorage.IsValidDataTypeName(comboName.Text))
			{
				MessageBox.Show(m_RM.GetString("STRUCTURE_NAME_LENGTH"), m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				comboName.Focus();
				return  ;
			}

			// Adding Predefined DataType
			if (m_bPredefined)
			{
				// A predefined type is added by name alone; its members came from the predefined
				// definition, so they are not checked.
				m_DriverStorage.AddPredefined(comboName.Text);
				DialogResult = DialogResult.OK;
				Close();
				return ;
			}

			// Viewing ReadOnly DataType, just Cancel
			if (m_bReadOnly)
			{
				DialogResult = DialogResult.Cancel;
				Close();
				return  ;
			}
			
			// Predefined Name validation
			for (int i = 0; i < comboName.Items.Count; i++)
			{
				// Compares without regard to case against every predefined name marked
				// unavailable.
				if (!m_PreDTEnabled[i])
				{
					string strPre = comboName.Items[i] as string;
					if (strPre.ToUpper() == comboName.Text.ToUpper())
					{
						MessageBox.Show(m_RM.GetString("NAME_USED_BY_PREDEFINES"), m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"),
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						comboName.Focus();
						return  ;
					}
				}
			}

			// DataType item count checking
			int count = m_DataTable.Rows.Count;
			if (count < 1)
			{
				MessageBox.Show(m_RM.GetString("DATATYPE_HAS_NO_MEMBER"), m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return  ;
			}

			// Create DataTypeRow
			ArrayList rowArray = new ArrayList(1 + count * 2);
			rowArray.Add(comboName.Text);
			for (int i = 0; i < count; i++)
			{
				rowArray.Add(m_DataTable.Rows[i]["Name"].ToString());
				// Array is a UInt16 column, so the parsed value is never negative; 0 means a
				// scalar member, as does a cleared (null) cell.
				int dim = m_DataTable.Rows[i]["Array"] == DBNull.Value ? 0 : Int32.Parse(m_DataTable.Rows[i]["Array"].ToString());
				if (dim > 0)
					rowArray.Add(m_DataTable.Rows[i]["DataType"].ToString() + "[" + dim.ToString() + "]");
				else
					rowArray.Add(m_DataTable.Rows[i]["DataType"].ToString());
			}

			// Builtin Type check, current defined check
			bool dupExisting = false;
			// Matches without regard to case against every stored type, built-ins included. On a
			// match the stored spelling replaces the typed one, and the index is kept for the next
			// two checks.
			for (uint i = 0; i < m_DriverStorage.DataTypeCount; i++)
			{
				if (rowArray[0].ToString().ToUpper() == m_DriverStorage.DataTypeName((int) i).ToUpper())
				{
					rowArray[0] = m_DriverStorage.DataTypeName((int) i);
					comboName.Text = rowArray[0].ToString();
					dupExisting = true;
					uTypeIndex = i;
					break;
				}
			}
			// Indexes below BaseTypeCount are built-in types.
			if (dupExisting && uTypeIndex < m_DriverStorage.BaseTypeCount)
			{
				MessageBox.Show(m_RM.GetString("BUILTIN_TYPE_NOT_CHANGABLE"), m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				comboName.Focus();
				return;
			}
			if (dupExisting && m_DriverStorage.IsDataTypeInUse((ushort) uTypeIndex))
			{
				MessageBox.Show(m_RM.GetString("IOI_MSG_STRUCTURE_USED"), m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				comboName.SelectAll();
				comboName.Focus();
				return;
			}

			// Update m_DriverStorage with current definition
			bool bNew;

			// Cases: editing "A" and renaming it to "B" gives new. Editing "A" and keeping the
			// name in any case gives an update. A new dialog whose name matches an existing type
			// gives an update. A new dialog with an unused name gives new.
			if (comboName.Text.ToUpper() != m_OrgDataTypeName.ToUpper() && m_OrgDataTypeName != "")
				bNew = true;
			else if (dupExisting || m_OrgDataTypeName != "")
				bNew = false;
			else
				bNew = true;

			if (m_DriverStorage.AddDataType(rowArray, bNew, out uTypeIndex))
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void btPasteMembers_Click(object sender, System.EventArgs e)
		{
			string strData;

			// If the clipboard holds no text, the grid is left unchanged.
			IDataObject iClipboard = Clipboard.GetDataObject();
			if(iClipboard.GetDataPresent(DataFormats.Text))
			{
				strData = (string)iClipboard.GetData(DataFormats.Text);
				string[] strRows, strOneRow;
				strRows = strData.Split(new Char[] {'\n'});
				int rowCount = strRows.Length;
				int i;
				// Existing rows are cleared first, so a paste without usable lines leaves the grid
				// empty.
				m_DataTable.Clear();
				
				for (i = 0; i < rowCount; i++)
				{
					strOneRow = strRows[i].Split(new Char[] {'\t'});
					// A line needs at least a name and a type field; a trailing empty line or a
					// one-field line is skipped, and fields after the second are ignored.
					if (strOneRow.Length > 1)
					{
						System.Data.DataRow tblRow = m_DataTable.NewRow();
						tblRow["Name"] = strOneRow[0].Trim();

						string type = strOneRow[1].TrimEnd(new Char[] { '\n', '\r', '\t' });
						int nStart, nEnd;
						nStart = type.IndexOf('[');
						if (nStart == -1)
						{							
							tblRow["DataType"] = type;
							tblRow["Array"] = "0";
						}
						else
						{
							nEnd = type.IndexOf(']');
							// A line with '[' but no ']' after it, or with a dimension that is no
							// number of 0-65535, is dropped rather than added without a dimension.
							if (nEnd == -1 || nEnd < nStart)
								continue;
							string str = type.Substring(nStart + 1, nEnd - nStart - 1);
							UInt16 usDim;
							if (!UInt16.TryParse(str, out usDim))
								continue;
							tblRow["Array"] = usDim;
							// "BOOL[8]" gives type "BOOL" and dimension 8; any text after ']' is
							// dropped.
							type = type.Substring(0, nStart);
							tblRow["DataType"] = type;
						}
						m_DataTable.Rows.Add(tblRow);
					}
				}
			}
		}

		private void comboName_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if (bCmbNameChanging)
				return;

			bCmbNameChanging = true;
			// Picking an unavailable predefined shows a warning, clears the selection and restores
			// the last accepted text.
			if (comboName.SelectedIndex != -1 && m_PreDTEnabled != null &&
				!m_PreDTEnabled[comboName.SelectedIndex])
			{
				// If user want to create a new datatype the same as a used Predefined,
				//  post a warning
				MessageBox.Show(m_RM.GetString("PREDEFINE_NOT_AVAILABLE"), m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"), 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				comboName.SelectedIndex = -1;
				comboName.Text = m_ComboEditStr;
			}
			// Runs the Leave logic only when the text really changed, so the rows for the new name
			// are loaded.
			if (m_ComboEditStr != comboName.Text)
				comboName_Leave(sender, e);
			bCmbNameChanging = false;
		}

		private void comboName_Leave(object sender, System.EventArgs e)
		{
			m_ComboEditStr = comboName.Text;
			// An unchanged name keeps the current rows and mode.
			if (m_ComboEditStr == m_DataTypeName)
				return;

			m_DataTypeName = m_ComboEditStr;

			string strDataType = comboName.Text.ToUpper();

			ArrayList arrSub;
			// Predefined names are looked up in upper case. A name that is not predefined unlocks
			// editing and keeps the rows already present.
			if (!m_DriverStorage.GetPredefined(strDataType, out arrSub))
			{
				// This is not a Predefined
				SetReadOnly(false);
				m_bPredefined = false;
			}
			else
			{
				// Verify case
				if (comboName.Text.ToUpper() != strDataType)
				{
					m_DataTypeName = strDataType;
					comboName.Text = strDataType;
					return;
				}
				comboName.Text = strDataType;

				// This is a predefined case
				m_bPredefined = true;
				m_DataTable.Rows.Clear();
				SubEntry subRow = new SubEntry();
				string strTmp = null;
				try
				{
					// Each pair of entries gives one member name and its type text, which
					// SubEntry.ParseDataTypeArray splits into a base type and ArrayDim.
					for (int i = 0; i < arrSub.Count; i += 2)
					{
						System.Data.DataRow tblRow = m_DataTable.NewRow();
						tblRow["Name"] = arrSub[i].ToString();
						strTmp = arrSub[i+1].ToString();
						subRow.ParseDataTypeArray(strTmp, out strTmp);
						tblRow["DataType"] = strTmp;
						tblRow["Array"] = subRow.ArrayDim.ToString();
						m_DataTable.Rows.Add(tblRow);
					}
				}
				catch
				{}
				// Rows added before any exception are kept, and the grid is then locked.
				SetReadOnly(true);
			}
			dgStructMembers.TabIndex = 0;
		}

		private void comboName_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Index -1 is drawn for the edit portion with no selection, so nothing is painted for
			// it.
			if (e.Index == -1 || e.Index >= comboName.Items.Count)
				return;

			e.DrawBackground();
			if ((e.State & DrawItemState.Focus) != 0)
				e.DrawFocusRectangle();
			Brush myBrush = null;
			try
			{
				// Unavailable predefined names are drawn in GrayText; the brush is disposed in
				// finally even if drawing throws.
				if (m_PreDTEnabled == null || m_PreDTEnabled[e.Index])
					myBrush = new SolidBrush(e.ForeColor);
				else
					myBrush = new SolidBrush(SystemColors.GrayText);
				e.Graphics.DrawString(comboName.Items[e.Index].ToString(),
					e.Font, myBrush, e.Bounds);
			}
			finally
			{
				if (myBrush != null)
					myBrush.Dispose();
				myBrush = null;
			}
		}

		private void comboName_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= comboName.Items.Count)
				return;

			// The height is measured once, from the first measured item's text in bold, rounded
			// up, and applied to the combo and every item.
			if (m_CBItemHeight == -1)
			{
				Font itemFont = new Font(comboName.Font, FontStyle.Bold);
				SizeF strSize = e.Graphics.MeasureString(comboName.Items[e.Index].ToString(), itemFont);
				itemFont.Dispose();
				m_CBItemHeight = (int) Math.Ceiling(strSize.Height);
				comboName.ItemHeight = m_CBItemHeight;
			}
			e.ItemHeight = m_CBItemHeight;
		}
		#endregion

		#region Public members

		public bool ReadOnly
		{
			get
			{
				return m_bReadOnly;
			}
		}

		/// <summary>
		/// Starts as the name passed to Initialize and then follows the combo text as handled by
		/// comboName_Leave. It is not updated when OK adjusts the combo text.
		/// </summary>
		public string DataTypeName
		{
			get
			{
				return m_DataTypeName;
			}
		}

		#endregion
	}
}
