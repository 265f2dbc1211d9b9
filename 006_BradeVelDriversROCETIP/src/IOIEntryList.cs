/*
 * Shows the tag or data type list kept in a DriverStorage and lets the user add, edit, view and
 * delete entries, change the PLC version, import L5K or CSV files and export two CSV layouts.
 * Initialize must run after the constructor: it loads the storage from the EXTFile, builds the
 * per-scope counts and filters, and can import a file and save at once. In tag mode, m_ListTag
 * holds one key per list box row, and m_ScopeExpandList and m_ScopeTagCountList are indexed by
 * scope number; most handlers branch on m_bDataTypeMode. An import runs ImportFile, then ImportL5K
 * or ImportCSV, which feed ImportDataType, ImportTag and ImportAliasList and end in
 * AnalyzeImportResult and an optional log from LogFailedData. OK writes the name and the storage
 * back through OnOK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.Odbc;
using System.Data;
using System.Resources;
using System.IO;
using Microsoft.Win32;

namespace BradeVel.Drivers.ROC_ETIP
{
	/// <summary>
	/// Modal form that edits one DriverStorage model; a caller builds it, calls Initialize, shows
	/// it if asked to, and then reads Changed.
	/// </summary>
	public class IOIEntryList : System.Windows.Forms.Form
	{
		#region Constant
		/// <summary>
		/// Index carried by the "All" item of the filter combo; -1 lies outside the ushort data
		/// type indexes that the other filter items carry, so comparing Index with it tells "no
		/// type filter" apart from a real type.
		/// </summary>
		private const int FILTER_ALL = -1;
		#endregion

		#region Member Definition
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btAddTag;
		private System.Windows.Forms.ToolTip ttTagInformation;
		private System.Windows.Forms.ListBox lbEntryList;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Button btEdit;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.ComboBox cboFilter;
		private System.Windows.Forms.Label lblTagDataName;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.Button btView;
		private System.Windows.Forms.Label lblMode;
		private System.Windows.Forms.RadioButton radioTag;
		private System.Windows.Forms.RadioButton radioDataType;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblStats;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lblScope;
		private System.Windows.Forms.ComboBox cmbScope;
		private System.Windows.Forms.Label lblVer;
		private System.Windows.Forms.ComboBox cmbVer;

		/// <summary>
		/// Holds the tags, data types and program scopes being edited; loaded in Initialize and
		/// written back by OnOK.
		/// </summary>
		private DriverStorage m_DriverStorage;
		/// <summary>
		/// Supplied by Initialize; OnOK and the import code use it for model names, name checks,
		/// saving and size checks, so it must be set before any of them runs.
		/// </summary>
		private EXTFile m_EXTFile;
		private XMLFile m_XMLSettings;
		/// <summary>
		/// Looks up messages from the resource set named after this namespace plus ".String".
		/// </summary>
		private ResourceManager m_RM;

		/// <summary>
		/// Set by a key press in the filter combo; while true, the combo text is a case-insensitive
		/// name prefix instead of a data type choice, and it is cleared again after one list
		/// rebuild.
		/// </summary>
		private bool m_bCustomFilter;
		/// <summary>
		/// True while the list shows data types instead of tags; add, delete, edit, view, drawing
		/// and double-click all branch on it.
		/// </summary>
		private bool m_bDataTypeMode;

		/// <summary>
		/// When false, deleting tags asks for an extra confirmation and marks the storage as
		/// CHANGED.
		/// </summary>
		private bool m_bNewEntry;

		/// <summary>
		/// When false, the form is view-only: buttons stay disabled, edit dialogs open read-only
		/// and OK closes as Cancel.
		/// </summary>
		private bool m_bEnableEdit = true;
		private bool m_bSupportRenameVariable = true;
		/// <summary>
		/// Reported through Changed; set by deletes on non-new entries, by imports, by tag edits
		/// that report their own change kind, and by Initialize when it imports and saves directly.
		/// </summary>
		private IOI_CHANGED_VALUE m_Changed = IOI_CHANGED_VALUE.NO_CHANGE;
		/// <summary>
		/// One key per list box row in tag mode, in row order; a tag row holds the scope index as
		/// four hex digits, "!" and the upper-case name, and a scope header holds the decimal scope
		/// index followed by "!!!". For example, tag "Motor1" in scope 10 gives "000A!MOTOR1" and
		/// its header gives "10!!!"; the "!!!" test is what tells header rows from tag rows.
		/// </summary>
		private ArrayList m_ListTag;
		/// <summary>
		/// One bool per scope index saying whether CreateTagNode lists that scope's tags;
		/// double-clicking a header flips it, and UpdateTagCount resets every entry to true.
		/// </summary>
		private ArrayList m_ScopeExpandList;
		private System.Windows.Forms.Button btImport;
		private System.Windows.Forms.Button btExport;
		/// <summary>
		/// Tag count per scope index, filled by UpdateTagCount; double-click uses it to refuse to
		/// toggle a scope with no tags.
		/// </summary>
		private ArrayList m_ScopeTagCountList;

		/// <summary>
		/// Last tooltip row and text, so MouseMove does not reassign the same non-empty tooltip on
		/// every mouse move.
		/// </summary>
		private int m_ToolTipIndex = -1;
		private string m_StrToolTip;
		/// <summary>
		/// Row height for the owner-drawn list, measured once on the first MeasureItem call and
		/// reused for every row.
		/// </summary>
		private int m_LBItemHeight = -1;

		private System.ComponentModel.IContainer components;
		#endregion

		#region Constructor
		/// <summary>
		/// Builds the controls first, then a fresh DriverStorage and the resource lookup; m_EXTFile
		/// stays null until Initialize supplies it.
		/// </summary>
		public IOIEntryList()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_EXTFile = null;
			m_XMLSettings = null;
			m_DriverStorage = new DriverStorage();
			// The base name becomes "BradeVel.Drivers.ROC_ETIP.String" and is loaded from this
			// assembly.
			m_RM = new ResourceManager(string.Format("{0}.String", this.GetType().Namespace), System.Reflection.Assembly.GetExecutingAssembly());
			m_ListTag = new ArrayList();
		}
		#endregion

		#region Properties
		public IOI_CHANGED_VALUE Changed
		{
			set
			{
				m_Changed = value;
			}
			get
			{
				return m_Changed;
			}
		}
		#endregion

		#region Utility functions
		/// <summary>
		/// Lays out every control from the form's resources and wires the event handlers. A few
		/// settings are fixed in code: the list is owner-drawn with variable height and extended
		/// multi-selection, the scope and version combos are drop-down lists, the version combo
		/// gets three items whose positions GetVersionValue maps to versions, and btCancel returns
		/// Cancel.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IOIEntryList));
            this.ttTagInformation = new System.Windows.Forms.ToolTip(this.components);
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btAddTag = new System.Windows.Forms.Button();
            this.lbEntryList = new System.Windows.Forms.ListBox();
            this.btEdit = new System.Windows.Forms.Button();
            this.btDelete = new System.Windows.Forms.Button();
            this.lblTagDataName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.cboFilter = new System.Windows.Forms.ComboBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btView = new System.Windows.Forms.Button();
            this.lblMode = new System.Windows.Forms.Label();
            this.radioTag = new System.Windows.Forms.RadioButton();
            this.radioDataType = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btExport = new System.Windows.Forms.Button();
            this.btImport = new System.Windows.Forms.Button();
            this.lblStats = new System.Windows.Forms.Label();
            this.cmbScope = new System.Windows.Forms.ComboBox();
            this.lblScope = new System.Windows.Forms.Label();
            this.lblVer = new System.Windows.Forms.Label();
            this.cmbVer = new System.Windows.Forms.ComboBox();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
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
            this.ttTagInformation.SetToolTip(this.btOK, resources.GetString("btOK.ToolTip"));
            this.btOK.Visible = ((bool)(resources.GetObject("btOK.Visible")));
            this.btOK.Click += new System.EventHandler(this.btOKClick);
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
            this.ttTagInformation.SetToolTip(this.btCancel, resources.GetString("btCancel.ToolTip"));
            this.btCancel.Visible = ((bool)(resources.GetObject("btCancel.Visible")));
            // 
            // btAddTag
            // 
            this.btAddTag.AccessibleDescription = resources.GetString("btAddTag.AccessibleDescription");
            this.btAddTag.AccessibleName = resources.GetString("btAddTag.AccessibleName");
            this.btAddTag.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btAddTag.Anchor")));
            this.btAddTag.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btAddTag.BackgroundImage")));
            this.btAddTag.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btAddTag.Dock")));
            this.btAddTag.Enabled = ((bool)(resources.GetObject("btAddTag.Enabled")));
            this.btAddTag.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btAddTag.FlatStyle")));
            this.btAddTag.Font = ((System.Drawing.Font)(resources.GetObject("btAddTag.Font")));
            this.btAddTag.Image = ((System.Drawing.Image)(resources.GetObject("btAddTag.Image")));
            this.btAddTag.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btAddTag.ImageAlign")));
            this.btAddTag.ImageIndex = ((int)(resources.GetObject("btAddTag.ImageIndex")));
            this.btAddTag.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btAddTag.ImeMode")));
            this.btAddTag.Location = ((System.Drawing.Point)(resources.GetObject("btAddTag.Location")));
            this.btAddTag.Name = "btAddTag";
            this.btAddTag.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btAddTag.RightToLeft")));
            this.btAddTag.Size = ((System.Drawing.Size)(resources.GetObject("btAddTag.Size")));
            this.btAddTag.TabIndex = ((int)(resources.GetObject("btAddTag.TabIndex")));
            this.btAddTag.Text = resources.GetString("btAddTag.Text");
            this.btAddTag.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btAddTag.TextAlign")));
            this.ttTagInformation.SetToolTip(this.btAddTag, resources.GetString("btAddTag.ToolTip"));
            this.btAddTag.Visible = ((bool)(resources.GetObject("btAddTag.Visible")));
            this.btAddTag.Click += new System.EventHandler(this.btAddClick);
            // 
            // btDelete
            // 
            this.btDelete.AccessibleDescription = resources.GetString("btDelete.AccessibleDescription");
            this.btDelete.AccessibleName = resources.GetString("btDelete.AccessibleName");
            this.btDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btDelete.Anchor")));
            this.btDelete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btDelete.BackgroundImage")));
            this.btDelete.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btDelete.Dock")));
            this.btDelete.Enabled = ((bool)(resources.GetObject("btDelete.Enabled")));
            this.btDelete.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btDelete.FlatStyle")));
            this.btDelete.Font = ((System.Drawing.Font)(resources.GetObject("btDelete.Font")));
            this.btDelete.Image = ((System.Drawing.Image)(resources.GetObject("btDelete.Image")));
            this.btDelete.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btDelete.ImageAlign")));
            this.btDelete.ImageIndex = ((int)(resources.GetObject("btDelete.ImageIndex")));
            this.btDelete.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btDelete.ImeMode")));
            this.btDelete.Location = ((System.Drawing.Point)(resources.GetObject("btDelete.Location")));
            this.btDelete.Name = "btDelete";
            this.btDelete.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btDelete.RightToLeft")));
            this.btDelete.Size = ((System.Drawing.Size)(resources.GetObject("btDelete.Size")));
            this.btDelete.TabIndex = ((int)(resources.GetObject("btDelete.TabIndex")));
            this.btDelete.Text = resources.GetString("btDelete.Text");
            this.btDelete.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btDelete.TextAlign")));
            this.ttTagInformation.SetToolTip(this.btDelete, resources.GetString("btDelete.ToolTip"));
            this.btDelete.Visible = ((bool)(resources.GetObject("btDelete.Visible")));
            this.btDelete.Click += new System.EventHandler(this.btDeleteClick);
            // 
            // btEdit
            // 
            this.btEdit.AccessibleDescription = resources.GetString("btEdit.AccessibleDescription");
            this.btEdit.AccessibleName = resources.GetString("btEdit.AccessibleName");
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
            this.ttTagInformation.SetToolTip(this.btEdit, resources.GetString("btEdit.ToolTip"));
            this.btEdit.Visible = ((bool)(resources.GetObject("btEdit.Visible")));
            this.btEdit.Click += new System.EventHandler(this.btEditClick);
            // 
            // lbEntryList
            // 
            this.lbEntryList.AccessibleDescription = resources.GetString("lbEntryList.AccessibleDescription");
            this.lbEntryList.AccessibleName = resources.GetString("lbEntryList.AccessibleName");
            this.lbEntryList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbEntryList.Anchor")));
            this.lbEntryList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbEntryList.BackgroundImage")));
            this.lbEntryList.ColumnWidth = ((int)(resources.GetObject("lbEntryList.ColumnWidth")));
            this.lbEntryList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbEntryList.Dock")));
            this.lbEntryList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lbEntryList.Enabled = ((bool)(resources.GetObject("lbEntryList.Enabled")));
            this.lbEntryList.Font = ((System.Drawing.Font)(resources.GetObject("lbEntryList.Font")));
            this.lbEntryList.HorizontalExtent = ((int)(resources.GetObject("lbEntryList.HorizontalExtent")));
            this.lbEntryList.HorizontalScrollbar = ((bool)(resources.GetObject("lbEntryList.HorizontalScrollbar")));
            this.lbEntryList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbEntryList.ImeMode")));
            this.lbEntryList.IntegralHeight = ((bool)(resources.GetObject("lbEntryList.IntegralHeight")));
            this.lbEntryList.ItemHeight = ((int)(resources.GetObject("lbEntryList.ItemHeight")));
            this.lbEntryList.Location = ((System.Drawing.Point)(resources.GetObject("lbEntryList.Location")));
            this.lbEntryList.Name = "lbEntryList";
            this.lbEntryList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbEntryList.RightToLeft")));
            this.lbEntryList.ScrollAlwaysVisible = ((bool)(resources.GetObject("lbEntryList.ScrollAlwaysVisible")));
            this.lbEntryList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbEntryList.Size = ((System.Drawing.Size)(resources.GetObject("lbEntryList.Size")));
            this.lbEntryList.TabIndex = ((int)(resources.GetObject("lbEntryList.TabIndex")));
            this.ttTagInformation.SetToolTip(this.lbEntryList, resources.GetString("lbEntryList.ToolTip"));
            this.lbEntryList.Visible = ((bool)(resources.GetObject("lbEntryList.Visible")));
            this.lbEntryList.DoubleClick += new System.EventHandler(this.lbEntryList_DoubleClick);
            this.lbEntryList.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbEntryList_MeasureItem);
            this.lbEntryList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbEntryList_MouseMove);
            this.lbEntryList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbEntryList_DrawItem);
            this.lbEntryList.SelectedIndexChanged += new System.EventHandler(this.lbEntryList_SelectedIndexChanged);
            // 
            // lblTagDataName
            // 
            this.lblTagDataName.AccessibleDescription = resources.GetString("lblTagDataName.AccessibleDescription");
            this.lblTagDataName.AccessibleName = resources.GetString("lblTagDataName.AccessibleName");
            this.lblTagDataName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTagDataName.Anchor")));
            this.lblTagDataName.AutoSize = ((bool)(resources.GetObject("lblTagDataName.AutoSize")));
            this.lblTagDataName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTagDataName.Dock")));
            this.lblTagDataName.Enabled = ((bool)(resources.GetObject("lblTagDataName.Enabled")));
            this.lblTagDataName.Font = ((System.Drawing.Font)(resources.GetObject("lblTagDataName.Font")));
            this.lblTagDataName.Image = ((System.Drawing.Image)(resources.GetObject("lblTagDataName.Image")));
            this.lblTagDataName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTagDataName.ImageAlign")));
            this.lblTagDataName.ImageIndex = ((int)(resources.GetObject("lblTagDataName.ImageIndex")));
            this.lblTagDataName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTagDataName.ImeMode")));
            this.lblTagDataName.Location = ((System.Drawing.Point)(resources.GetObject("lblTagDataName.Location")));
            this.lblTagDataName.Name = "lblTagDataName";
            this.lblTagDataName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTagDataName.RightToLeft")));
            this.lblTagDataName.Size = ((System.Drawing.Size)(resources.GetObject("lblTagDataName.Size")));
            this.lblTagDataName.TabIndex = ((int)(resources.GetObject("lblTagDataName.TabIndex")));
            this.lblTagDataName.Text = resources.GetString("lblTagDataName.Text");
            this.lblTagDataName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTagDataName.TextAlign")));
            this.ttTagInformation.SetToolTip(this.lblTagDataName, resources.GetString("lblTagDataName.ToolTip"));
            this.lblTagDataName.Visible = ((bool)(resources.GetObject("lblTagDataName.Visible")));
            // 
            // txtName
            // 
            this.txtName.AccessibleDescription = resources.GetString("txtName.AccessibleDescription");
            this.txtName.AccessibleName = resources.GetString("txtName.AccessibleName");
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtName.Anchor")));
            this.txtName.AutoSize = ((bool)(resources.GetObject("txtName.AutoSize")));
            this.txtName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtName.BackgroundImage")));
            this.txtName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtName.Dock")));
            this.txtName.Enabled = ((bool)(resources.GetObject("txtName.Enabled")));
            this.txtName.Font = ((System.Drawing.Font)(resources.GetObject("txtName.Font")));
            this.txtName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtName.ImeMode")));
            this.txtName.Location = ((System.Drawing.Point)(resources.GetObject("txtName.Location")));
            this.txtName.MaxLength = ((int)(resources.GetObject("txtName.MaxLength")));
            this.txtName.Multiline = ((bool)(resources.GetObject("txtName.Multiline")));
            this.txtName.Name = "txtName";
            this.txtName.PasswordChar = ((char)(resources.GetObject("txtName.PasswordChar")));
            this.txtName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtName.RightToLeft")));
            this.txtName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtName.ScrollBars")));
            this.txtName.Size = ((System.Drawing.Size)(resources.GetObject("txtName.Size")));
            this.txtName.TabIndex = ((int)(resources.GetObject("txtName.TabIndex")));
            this.txtName.Text = resources.GetString("txtName.Text");
            this.txtName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtName.TextAlign")));
            this.ttTagInformation.SetToolTip(this.txtName, resources.GetString("txtName.ToolTip"));
            this.txtName.Visible = ((bool)(resources.GetObject("txtName.Visible")));
            this.txtName.WordWrap = ((bool)(resources.GetObject("txtName.WordWrap")));
            // 
            // lblFilter
            // 
            this.lblFilter.AccessibleDescription = resources.GetString("lblFilter.AccessibleDescription");
            this.lblFilter.AccessibleName = resources.GetString("lblFilter.AccessibleName");
            this.lblFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblFilter.Anchor")));
            this.lblFilter.AutoSize = ((bool)(resources.GetObject("lblFilter.AutoSize")));
            this.lblFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblFilter.Dock")));
            this.lblFilter.Enabled = ((bool)(resources.GetObject("lblFilter.Enabled")));
            this.lblFilter.Font = ((System.Drawing.Font)(resources.GetObject("lblFilter.Font")));
            this.lblFilter.Image = ((System.Drawing.Image)(resources.GetObject("lblFilter.Image")));
            this.lblFilter.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFilter.ImageAlign")));
            this.lblFilter.ImageIndex = ((int)(resources.GetObject("lblFilter.ImageIndex")));
            this.lblFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblFilter.ImeMode")));
            this.lblFilter.Location = ((System.Drawing.Point)(resources.GetObject("lblFilter.Location")));
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblFilter.RightToLeft")));
            this.lblFilter.Size = ((System.Drawing.Size)(resources.GetObject("lblFilter.Size")));
            this.lblFilter.TabIndex = ((int)(resources.GetObject("lblFilter.TabIndex")));
            this.lblFilter.Text = resources.GetString("lblFilter.Text");
            this.lblFilter.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFilter.TextAlign")));
            this.ttTagInformation.SetToolTip(this.lblFilter, resources.GetString("lblFilter.ToolTip"));
            this.lblFilter.Visible = ((bool)(resources.GetObject("lblFilter.Visible")));
            // 
            // cboFilter
            // 
            this.cboFilter.AccessibleDescription = resources.GetString("cboFilter.AccessibleDescription");
            this.cboFilter.AccessibleName = resources.GetString("cboFilter.AccessibleName");
            this.cboFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboFilter.Anchor")));
            this.cboFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboFilter.BackgroundImage")));
            this.cboFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboFilter.Dock")));
            this.cboFilter.Enabled = ((bool)(resources.GetObject("cboFilter.Enabled")));
            this.cboFilter.Font = ((System.Drawing.Font)(resources.GetObject("cboFilter.Font")));
            this.cboFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboFilter.ImeMode")));
            this.cboFilter.IntegralHeight = ((bool)(resources.GetObject("cboFilter.IntegralHeight")));
            this.cboFilter.ItemHeight = ((int)(resources.GetObject("cboFilter.ItemHeight")));
            this.cboFilter.Location = ((System.Drawing.Point)(resources.GetObject("cboFilter.Location")));
            this.cboFilter.MaxDropDownItems = ((int)(resources.GetObject("cboFilter.MaxDropDownItems")));
            this.cboFilter.MaxLength = ((int)(resources.GetObject("cboFilter.MaxLength")));
            this.cboFilter.Name = "cboFilter";
            this.cboFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboFilter.RightToLeft")));
            this.cboFilter.Size = ((System.Drawing.Size)(resources.GetObject("cboFilter.Size")));
            this.cboFilter.TabIndex = ((int)(resources.GetObject("cboFilter.TabIndex")));
            this.cboFilter.Text = resources.GetString("cboFilter.Text");
            this.ttTagInformation.SetToolTip(this.cboFilter, resources.GetString("cboFilter.ToolTip"));
            this.cboFilter.Visible = ((bool)(resources.GetObject("cboFilter.Visible")));
            this.cboFilter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboFilter_KeyPress);
            this.cboFilter.TextChanged += new System.EventHandler(this.cboFilter_TextChanged);
            this.cboFilter.SelectedIndexChanged += new System.EventHandler(this.cboFilter_SelectedIndexChanged);
            // 
            // lblStatus
            // 
            this.lblStatus.AccessibleDescription = resources.GetString("lblStatus.AccessibleDescription");
            this.lblStatus.AccessibleName = resources.GetString("lblStatus.AccessibleName");
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStatus.Anchor")));
            this.lblStatus.AutoSize = ((bool)(resources.GetObject("lblStatus.AutoSize")));
            this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStatus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStatus.Dock")));
            this.lblStatus.Enabled = ((bool)(resources.GetObject("lblStatus.Enabled")));
            this.lblStatus.Font = ((System.Drawing.Font)(resources.GetObject("lblStatus.Font")));
            this.lblStatus.Image = ((System.Drawing.Image)(resources.GetObject("lblStatus.Image")));
            this.lblStatus.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStatus.ImageAlign")));
            this.lblStatus.ImageIndex = ((int)(resources.GetObject("lblStatus.ImageIndex")));
            this.lblStatus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStatus.ImeMode")));
            this.lblStatus.Location = ((System.Drawing.Point)(resources.GetObject("lblStatus.Location")));
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStatus.RightToLeft")));
            this.lblStatus.Size = ((System.Drawing.Size)(resources.GetObject("lblStatus.Size")));
            this.lblStatus.TabIndex = ((int)(resources.GetObject("lblStatus.TabIndex")));
            this.lblStatus.Text = resources.GetString("lblStatus.Text");
            this.lblStatus.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStatus.TextAlign")));
            this.ttTagInformation.SetToolTip(this.lblStatus, resources.GetString("lblStatus.ToolTip"));
            this.lblStatus.Visible = ((bool)(resources.GetObject("lblStatus.Visible")));
            // 
            // btView
            // 
            this.btView.AccessibleDescription = resources.GetString("btView.AccessibleDescription");
            this.btView.AccessibleName = resources.GetString("btView.AccessibleName");
            this.btView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btView.Anchor")));
            this.btView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btView.BackgroundImage")));
            this.btView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btView.Dock")));
            this.btView.Enabled = ((bool)(resources.GetObject("btView.Enabled")));
            this.btView.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btView.FlatStyle")));
            this.btView.Font = ((System.Drawing.Font)(resources.GetObject("btView.Font")));
            this.btView.Image = ((System.Drawing.Image)(resources.GetObject("btView.Image")));
            this.btView.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btView.ImageAlign")));
            this.btView.ImageIndex = ((int)(resources.GetObject("btView.ImageIndex")));
            this.btView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btView.ImeMode")));
            this.btView.Location = ((System.Drawing.Point)(resources.GetObject("btView.Location")));
            this.btView.Name = "btView";
            this.btView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btView.RightToLeft")));
            this.btView.Size = ((System.Drawing.Size)(resources.GetObject("btView.Size")));
            this.btView.TabIndex = ((int)(resources.GetObject("btView.TabIndex")));
            this.btView.Text = resources.GetString("btView.Text");
            this.btView.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btView.TextAlign")));
            this.ttTagInformation.SetToolTip(this.btView, resources.GetString("btView.ToolTip"));
            this.btView.Visible = ((bool)(resources.GetObject("btView.Visible")));
            this.btView.Click += new System.EventHandler(this.btViewClick);
            // 
            // lblMode
            // 
            this.lblMode.AccessibleDescription = resources.GetString("lblMode.AccessibleDescription");
            this.lblMode.AccessibleName = resources.GetString("lblMode.AccessibleName");
            this.lblMode.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblMode.Anchor")));
            this.lblMode.AutoSize = ((bool)(resources.GetObject("lblMode.AutoSize")));
            this.lblMode.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblMode.Dock")));
            this.lblMode.Enabled = ((bool)(resources.GetObject("lblMode.Enabled")));
            this.lblMode.Font = ((System.Drawing.Font)(resources.GetObject("lblMode.Font")));
            this.lblMode.Image = ((System.Drawing.Image)(resources.GetObject("lblMode.Image")));
            this.lblMode.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMode.ImageAlign")));
            this.lblMode.ImageIndex = ((int)(resources.GetObject("lblMode.ImageIndex")));
            this.lblMode.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblMode.ImeMode")));
            this.lblMode.Location = ((System.Drawing.Point)(resources.GetObject("lblMode.Location")));
            this.lblMode.Name = "lblMode";
            this.lblMode.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblMode.RightToLeft")));
            this.lblMode.Size = ((System.Drawing.Size)(resources.GetObject("lblMode.Size")));
            this.lblMode.TabIndex = ((int)(resources.GetObject("lblMode.TabIndex")));
            this.lblMode.Text = resources.GetString("lblMode.Text");
            this.lblMode.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMode.TextAlign")));
            this.ttTagInformation.SetToolTip(this.lblMode, resources.GetString("lblMode.ToolTip"));
            this.lblMode.Visible = ((bool)(resources.GetObject("lblMode.Visible")));
            // 
            // radioTag
            // 
            this.radioTag.AccessibleDescription = resources.GetString("radioTag.AccessibleDescription");
            this.radioTag.AccessibleName = resources.GetString("radioTag.AccessibleName");
            this.radioTag.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("radioTag.Anchor")));
            this.radioTag.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("radioTag.Appearance")));
            this.radioTag.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radioTag.BackgroundImage")));
            this.radioTag.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioTag.CheckAlign")));
            this.radioTag.Checked = true;
            this.radioTag.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("radioTag.Dock")));
            this.radioTag.Enabled = ((bool)(resources.GetObject("radioTag.Enabled")));
            this.radioTag.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("radioTag.FlatStyle")));
            this.radioTag.Font = ((System.Drawing.Font)(resources.GetObject("radioTag.Font")));
            this.radioTag.Image = ((System.Drawing.Image)(resources.GetObject("radioTag.Image")));
            this.radioTag.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioTag.ImageAlign")));
            this.radioTag.ImageIndex = ((int)(resources.GetObject("radioTag.ImageIndex")));
            this.radioTag.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("radioTag.ImeMode")));
            this.radioTag.Location = ((System.Drawing.Point)(resources.GetObject("radioTag.Location")));
            this.radioTag.Name = "radioTag";
            this.radioTag.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("radioTag.RightToLeft")));
            this.radioTag.Size = ((System.Drawing.Size)(resources.GetObject("radioTag.Size")));
            this.radioTag.TabIndex = ((int)(resources.GetObject("radioTag.TabIndex")));
            this.radioTag.TabStop = true;
            this.radioTag.Text = resources.GetString("radioTag.Text");
            this.radioTag.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioTag.TextAlign")));
            this.ttTagInformation.SetToolTip(this.radioTag, resources.GetString("radioTag.ToolTip"));
            this.radioTag.Visible = ((bool)(resources.GetObject("radioTag.Visible")));
            this.radioTag.Click += new System.EventHandler(this.radioTag_Click);
            // 
            // radioDataType
            // 
            this.radioDataType.AccessibleDescription = resources.GetString("radioDataType.AccessibleDescription");
            this.radioDataType.AccessibleName = resources.GetString("radioDataType.AccessibleName");
            this.radioDataType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("radioDataType.Anchor")));
            this.radioDataType.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("radioDataType.Appearance")));
            this.radioDataType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radioDataType.BackgroundImage")));
            this.radioDataType.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioDataType.CheckAlign")));
            this.radioDataType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("radioDataType.Dock")));
            this.radioDataType.Enabled = ((bool)(resources.GetObject("radioDataType.Enabled")));
            this.radioDataType.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("radioDataType.FlatStyle")));
            this.radioDataType.Font = ((System.Drawing.Font)(resources.GetObject("radioDataType.Font")));
            this.radioDataType.Image = ((System.Drawing.Image)(resources.GetObject("radioDataType.Image")));
            this.radioDataType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioDataType.ImageAlign")));
            this.radioDataType.ImageIndex = ((int)(resources.GetObject("radioDataType.ImageIndex")));
            this.radioDataType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("radioDataType.ImeMode")));
            this.radioDataType.Location = ((System.Drawing.Point)(resources.GetObject("radioDataType.Location")));
            this.radioDataType.Name = "radioDataType";
            this.radioDataType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("radioDataType.RightToLeft")));
            this.radioDataType.Size = ((System.Drawing.Size)(resources.GetObject("radioDataType.Size")));
            this.radioDataType.TabIndex = ((int)(resources.GetObject("radioDataType.TabIndex")));
            this.radioDataType.Text = resources.GetString("radioDataType.Text");
            this.radioDataType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioDataType.TextAlign")));
            this.ttTagInformation.SetToolTip(this.radioDataType, resources.GetString("radioDataType.ToolTip"));
            this.radioDataType.Visible = ((bool)(resources.GetObject("radioDataType.Visible")));
            this.radioDataType.Click += new System.EventHandler(this.radioDataType_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = resources.GetString("groupBox1.AccessibleDescription");
            this.groupBox1.AccessibleName = resources.GetString("groupBox1.AccessibleName");
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
            this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
            this.groupBox1.Controls.Add(this.btExport);
            this.groupBox1.Controls.Add(this.btImport);
            this.groupBox1.Controls.Add(this.lblStats);
            this.groupBox1.Controls.Add(this.cmbScope);
            this.groupBox1.Controls.Add(this.lblScope);
            this.groupBox1.Controls.Add(this.lblStatus);
            this.groupBox1.Controls.Add(this.lbEntryList);
            this.groupBox1.Controls.Add(this.btView);
            this.groupBox1.Controls.Add(this.btEdit);
            this.groupBox1.Controls.Add(this.btDelete);
            this.groupBox1.Controls.Add(this.btAddTag);
            this.groupBox1.Controls.Add(this.lblFilter);
            this.groupBox1.Controls.Add(this.cboFilter);
            this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox1.Dock")));
            this.groupBox1.Enabled = ((bool)(resources.GetObject("groupBox1.Enabled")));
            this.groupBox1.Font = ((System.Drawing.Font)(resources.GetObject("groupBox1.Font")));
            this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox1.ImeMode")));
            this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox1.RightToLeft")));
            this.groupBox1.Size = ((System.Drawing.Size)(resources.GetObject("groupBox1.Size")));
            this.groupBox1.TabIndex = ((int)(resources.GetObject("groupBox1.TabIndex")));
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = resources.GetString("groupBox1.Text");
            this.ttTagInformation.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            this.groupBox1.Visible = ((bool)(resources.GetObject("groupBox1.Visible")));
            // 
            // btExport
            // 
            this.btExport.AccessibleDescription = resources.GetString("btExport.AccessibleDescription");
            this.btExport.AccessibleName = resources.GetString("btExport.AccessibleName");
            this.btExport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btExport.Anchor")));
            this.btExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btExport.BackgroundImage")));
            this.btExport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btExport.Dock")));
            this.btExport.Enabled = ((bool)(resources.GetObject("btExport.Enabled")));
            this.btExport.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btExport.FlatStyle")));
            this.btExport.Font = ((System.Drawing.Font)(resources.GetObject("btExport.Font")));
            this.btExport.Image = ((System.Drawing.Image)(resources.GetObject("btExport.Image")));
            this.btExport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btExport.ImageAlign")));
            this.btExport.ImageIndex = ((int)(resources.GetObject("btExport.ImageIndex")));
            this.btExport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btExport.ImeMode")));
            this.btExport.Location = ((System.Drawing.Point)(resources.GetObject("btExport.Location")));
            this.btExport.Name = "btExport";
            this.btExport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btExport.RightToLeft")));
            this.btExport.Size = ((System.Drawing.Size)(resources.GetObject("btExport.Size")));
            this.btExport.TabIndex = ((int)(resources.GetObject("btExport.TabIndex")));
            this.btExport.Text = resources.GetString("btExport.Text");
            this.btExport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btExport.TextAlign")));
            this.ttTagInformation.SetToolTip(this.btExport, resources.GetString("btExport.ToolTip"));
            this.btExport.Visible = ((bool)(resources.GetObject("btExport.Visible")));
            this.btExport.Click += new System.EventHandler(this.btExport_Click);
            // 
            // btImport
            // 
            this.btImport.AccessibleDescription = resources.GetString("btImport.AccessibleDescription");
            this.btImport.AccessibleName = resources.GetString("btImport.AccessibleName");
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
            this.ttTagInformation.SetToolTip(this.btImport, resources.GetString("btImport.ToolTip"));
            this.btImport.Visible = ((bool)(resources.GetObject("btImport.Visible")));
            this.btImport.Click += new System.EventHandler(this.btImport_Click);
            // 
            // lblStats
            // 
            this.lblStats.AccessibleDescription = resources.GetString("lblStats.AccessibleDescription");
            this.lblStats.AccessibleName = resources.GetString("lblStats.AccessibleName");
            this.lblStats.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStats.Anchor")));
            this.lblStats.AutoSize = ((bool)(resources.GetObject("lblStats.AutoSize")));
            this.lblStats.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStats.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStats.Dock")));
            this.lblStats.Enabled = ((bool)(resources.GetObject("lblStats.Enabled")));
            this.lblStats.Font = ((System.Drawing.Font)(resources.GetObject("lblStats.Font")));
            this.lblStats.Image = ((System.Drawing.Image)(resources.GetObject("lblStats.Image")));
            this.lblStats.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStats.ImageAlign")));
            this.lblStats.ImageIndex = ((int)(resources.GetObject("lblStats.ImageIndex")));
            this.lblStats.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStats.ImeMode")));
            this.lblStats.Location = ((System.Drawing.Point)(resources.GetObject("lblStats.Location")));
            this.lblStats.Name = "lblStats";
            this.lblStats.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStats.RightToLeft")));
            this.lblStats.Size = ((System.Drawing.Size)(resources.GetObject("lblStats.Size")));
            this.lblStats.TabIndex = ((int)(resources.GetObject("lblStats.TabIndex")));
            this.lblStats.Text = resources.GetString("lblStats.Text");
            this.lblStats.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStats.TextAlign")));
            this.ttTagInformation.SetToolTip(this.lblStats, resources.GetString("lblStats.ToolTip"));
            this.lblStats.Visible = ((bool)(resources.GetObject("lblStats.Visible")));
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
            this.ttTagInformation.SetToolTip(this.cmbScope, resources.GetString("cmbScope.ToolTip"));
            this.cmbScope.Visible = ((bool)(resources.GetObject("cmbScope.Visible")));
            this.cmbScope.SelectedIndexChanged += new System.EventHandler(this.cmbScope_SelectedIndexChanged);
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
            this.ttTagInformation.SetToolTip(this.lblScope, resources.GetString("lblScope.ToolTip"));
            this.lblScope.Visible = ((bool)(resources.GetObject("lblScope.Visible")));
            // 
            // lblVer
            // 
            this.lblVer.AccessibleDescription = resources.GetString("lblVer.AccessibleDescription");
            this.lblVer.AccessibleName = resources.GetString("lblVer.AccessibleName");
            this.lblVer.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblVer.Anchor")));
            this.lblVer.AutoSize = ((bool)(resources.GetObject("lblVer.AutoSize")));
            this.lblVer.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblVer.Dock")));
            this.lblVer.Enabled = ((bool)(resources.GetObject("lblVer.Enabled")));
            this.lblVer.Font = ((System.Drawing.Font)(resources.GetObject("lblVer.Font")));
            this.lblVer.Image = ((System.Drawing.Image)(resources.GetObject("lblVer.Image")));
            this.lblVer.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblVer.ImageAlign")));
            this.lblVer.ImageIndex = ((int)(resources.GetObject("lblVer.ImageIndex")));
            this.lblVer.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblVer.ImeMode")));
            this.lblVer.Location = ((System.Drawing.Point)(resources.GetObject("lblVer.Location")));
            this.lblVer.Name = "lblVer";
            this.lblVer.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblVer.RightToLeft")));
            this.lblVer.Size = ((System.Drawing.Size)(resources.GetObject("lblVer.Size")));
            this.lblVer.TabIndex = ((int)(resources.GetObject("lblVer.TabIndex")));
            this.lblVer.Text = resources.GetString("lblVer.Text");
            this.lblVer.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblVer.TextAlign")));
            this.ttTagInformation.SetToolTip(this.lblVer, resources.GetString("lblVer.ToolTip"));
            this.lblVer.Visible = ((bool)(resources.GetObject("lblVer.Visible")));
            // 
            // cmbVer
            // 
            this.cmbVer.AccessibleDescription = resources.GetString("cmbVer.AccessibleDescription");
            this.cmbVer.AccessibleName = resources.GetString("cmbVer.AccessibleName");
            this.cmbVer.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmbVer.Anchor")));
            this.cmbVer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmbVer.BackgroundImage")));
            this.cmbVer.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmbVer.Dock")));
            this.cmbVer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVer.Enabled = ((bool)(resources.GetObject("cmbVer.Enabled")));
            this.cmbVer.Font = ((System.Drawing.Font)(resources.GetObject("cmbVer.Font")));
            this.cmbVer.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmbVer.ImeMode")));
            this.cmbVer.IntegralHeight = ((bool)(resources.GetObject("cmbVer.IntegralHeight")));
            this.cmbVer.ItemHeight = ((int)(resources.GetObject("cmbVer.ItemHeight")));
            this.cmbVer.Items.AddRange(new object[] {
            resources.GetString("cmbVer.Items"),
            resources.GetString("cmbVer.Items1"),
            resources.GetString("cmbVer.Items2")});
            this.cmbVer.Location = ((System.Drawing.Point)(resources.GetObject("cmbVer.Location")));
            this.cmbVer.MaxDropDownItems = ((int)(resources.GetObject("cmbVer.MaxDropDownItems")));
            this.cmbVer.MaxLength = ((int)(resources.GetObject("cmbVer.MaxLength")));
            this.cmbVer.Name = "cmbVer";
            this.cmbVer.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmbVer.RightToLeft")));
            this.cmbVer.Size = ((System.Drawing.Size)(resources.GetObject("cmbVer.Size")));
            this.cmbVer.TabIndex = ((int)(resources.GetObject("cmbVer.TabIndex")));
            this.cmbVer.Text = resources.GetString("cmbVer.Text");
            this.ttTagInformation.SetToolTip(this.cmbVer, resources.GetString("cmbVer.ToolTip"));
            this.cmbVer.Visible = ((bool)(resources.GetObject("cmbVer.Visible")));
            this.cmbVer.SelectedIndexChanged += new System.EventHandler(this.cmbVer_SelectedIndexChanged);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "log";
            this.saveFileDialog.FileName = "ImportError";
            this.saveFileDialog.Filter = resources.GetString("saveFileDialog.Filter");
            this.saveFileDialog.Title = resources.GetString("saveFileDialog.Title");
            // 
            // IOIEntryList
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
            this.CausesValidation = false;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.ControlBox = false;
            this.Controls.Add(this.cmbVer);
            this.Controls.Add(this.lblVer);
            this.Controls.Add(this.radioDataType);
            this.Controls.Add(this.radioTag);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblMode);
            this.Controls.Add(this.lblTagDataName);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.groupBox1);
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
            this.Name = "IOIEntryList";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.ttTagInformation.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Rebuilds the per-scope tables with one slot for the controller scope plus one for each
		/// program name in every scope. Example: one scope listing programs A and B gives 1 + 2 = 3
		/// slots, indexes 0, 1 and 2, each with its tag count from the storage.
		/// </summary>
		private void UpdateTagCount()
		{
			int nCount = 1;
			foreach (Scope scope in m_DriverStorage.ScopeList)
			{
				nCount += scope.Names.Count;
			}
			// Fresh lists on every call, so the slot count always follows the current scope names
			// and every scope starts expanded.
			m_ScopeExpandList = new ArrayList();
			m_ScopeTagCountList = new ArrayList();
			for (int i = 0; i < nCount; i++)
			{
				m_ScopeExpandList.Add(true);
				m_ScopeTagCountList.Add(m_DriverStorage.GetScopeTagCount((ushort)i));
			}
		}

		/// <summary>
		/// Refills the scope combo in a fixed order that UpdateList relies on: "All" at 0,
		/// "Controller" at 1, one "PRG:" item per program of the first scope, and "All Programs"
		/// last. With programs A and B the items are All(0), Controller(1), PRG:A(2), PRG:B(3), All
		/// Programs(4), so item k+1 selects scope index k.
		/// </summary>
		private void UpdateScope()
		{
			cmbScope.Items.Clear();
			cmbScope.Items.Add("All");
			cmbScope.Items.Add("Controller");
			// Without program scopes, only "All" and "Controller" are offered.
			if (m_DriverStorage.ScopeCount > 0)
			{
				Scope scope = m_DriverStorage.ScopeList[0] as Scope;
				foreach (string name in scope.Names)
				{
					cmbScope.Items.Add("PRG:" + name);
				}
				cmbScope.Items.Add("All Programs");
			}
			// Choosing index 0 after the clear changes the selection, and
			// cmbScope_SelectedIndexChanged then builds the list with every scope shown.
			cmbScope.SelectedIndex = 0;
			DriverStorage.AdjustComboBoxWidth(cmbScope);
		}

		/// <summary>
		/// Loads the storage for usModel and prepares the form; returns FAILED when the load or a
		/// direct import fails. When strFileName is given, the file is imported and OnOK(true)
		/// saves at once; on success, VALID_NO_DLG tells the caller that no dialog is needed. If
		/// that save fails, the code falls through to the normal setup and returns VALID so the
		/// user can correct things in the dialog. The edit flags are applied only after that point,
		/// so a direct import runs whatever bEnableEdit says.
		/// </summary>
		public INIT_RET_VALUE Initialize(EXTFile ExtFile, XMLFile XMLSettings, ushort usModel, string strName
							, bool bEnableEdit, bool bSupportRenameVariable
							, bool bNewEntry, string strFileName, IMPORT_DATA_RANGE importRange
							, bool bControllerScopeOnly)
		{
			m_EXTFile		= ExtFile;
			m_XMLSettings = XMLSettings;

			txtName.Text = strName;

			// A failed load returns before any list or filter is built, leaving the form unusable.
			if (!m_DriverStorage.Load(m_EXTFile, usModel))
			{
				return INIT_RET_VALUE.FAILED;
			}

			UpdateTagCount();

			UpdateFilters();
			// A null file name means an interactive session with no import.
			if (strFileName != null)
			{
				// Directly import the file specified
				if (!ImportFile(strFileName, importRange, bControllerScopeOnly))
				{
					return INIT_RET_VALUE.FAILED;
				}

				// bImport = true keeps OnOK from warning about an empty storage and lets it save
				// under the old name when the typed name is invalid.
				if (OnOK(true))
				{
					m_Changed = IOI_CHANGED_VALUE.CHANGED;
					return INIT_RET_VALUE.VALID_NO_DLG;
				}
			}
	
			// Only add, the name box, import and the version combo are switched here; edit, delete
			// and view follow the selection in AdjustAfterSelection.
			m_bEnableEdit	 = bEnableEdit;
			btAddTag.Enabled = m_bEnableEdit;
			txtName.Enabled	 = m_bEnableEdit;
			btImport.Enabled = m_bEnableEdit;
			cmbVer.Enabled   = m_bEnableEdit;

			m_bNewEntry			 = bNewEntry;
			m_bSupportRenameVariable = bSupportRenameVariable;
		      
			// If the stored version is not 13, 15 or 16, SetVersionCombo falls back to index 0
			// (version 13), which differs from the storage, so the version change handler and its
			// prompt run when the index changes.
			SetVersionCombo(m_DriverStorage.PLCVersion);
			// Runs last, because its scope selection is what builds the visible list.
			UpdateScope();
			return INIT_RET_VALUE.VALID;
		}
		#endregion

		#region Events
		private void btAddClick(object sender, System.EventArgs e)
		{
			if (m_bDataTypeMode)
			{
				AddStructure();
			}
			else
			{
				AddTag();
			}
		}

		/// <summary>
		/// Opens the structure dialog for a new data type. After OK, the filters are rebuilt and
		/// selection cleared, and the new type is selected by name.
		/// </summary>
		private void AddStructure()
		{
			DataType structDlg = new DataType();
			structDlg.Initialize(m_DriverStorage);

			if (structDlg.ShowDialog() == DialogResult.OK)
			{
				UpdateFilters();
				// FindString returns the first row that starts with the name, ignoring case.
				lbEntryList.SetSelected(lbEntryList.FindString(structDlg.DataTypeName),true);
			}
		}

		/// <summary>
		/// Adds one tag through TagEdit. When a data type filter is active, the dialog starts with
		/// that type. After OK the tag goes into the storage; if its type differs from the filter,
		/// the filter is reset to "All" so the new tag is visible, and otherwise the counts and
		/// list are rebuilt in place. Either way the new row is selected by its key.
		/// </summary>
		private void AddTag()
		{
			TagEdit tagDlg = new TagEdit(m_DriverStorage);

			// The filter item's Index is the data type index, or FILTER_ALL for "All".
			ListBoxItem dataFilter = (ListBoxItem)cboFilter.SelectedItem;
			if ((dataFilter != null) && (dataFilter.Index != FILTER_ALL))
			{
				tagDlg.DataType = (ushort)dataFilter.Index;
			}

			if (tagDlg.ShowDialog() == DialogResult.OK)
			{
				m_DriverStorage.AddTag(tagDlg.TagEntry);

				// Selecting "All" in the combo fires cboFilter_SelectedIndexChanged, which
				// rebuilds the list, so only the other branch needs its own UpdateList.
				if ((dataFilter != null) && (dataFilter.Index != FILTER_ALL) && (tagDlg.TagEntry.DataType != dataFilter.Index))
				{
					SelectDataTypeInCombo(FILTER_ALL, cboFilter);
				}
				else
				{
					m_ScopeExpandList[tagDlg.TagEntry.ScopeIndex] = true;
					// Recount so the scope of the new tag has a nonzero count and can be collapsed
					// by double-click.
					UpdateTagCount();
					UpdateList();
				}
				SelectTagItem(tagDlg.TagEntry);
			}
		}

		private void btDeleteClick(object sender, System.EventArgs e)
		{
			if (m_bDataTypeMode)
			{
				DeleteStructure();
			}
			else
			{
				DeleteTag();
			}
		}

		/// <summary>
		/// Deletes the selected data types. With one selected, the user confirms and DeleteDataType
		/// reports ERR_SUB_DT when another structure uses the type, VALID on success, or ERR_IN_USE
		/// when tags use it, in which case the user may jump to those tags. With several selected,
		/// DeleteDataTypes removes what it can and returns the names it could not delete, which are
		/// then reselected.
		/// </summary>
		private void DeleteStructure()
		{
			if (lbEntryList.SelectedItems.Count == 1)
			{
				// In data type mode each row is a ListBoxItem whose Index is the data type index.
				ushort	usDataTypeIndex = (ushort)((ListBoxItem)lbEntryList.Items[lbEntryList.SelectedIndex]).Index;
				string	strInvalidStructure;
				
				if (System.Windows.Forms.MessageBox.Show(this, m_RM.GetString("IOI_MSG_DELETE_STRUCTURE") + lbEntryList.SelectedItem.ToString() + ".", m_RM.GetString("IOI_TITLE_DELETE_STRUCTURE"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}
				
				// The final false is passed straight to the storage; its meaning lives in
				// DriverStorage.
				DATATYPE_ERR dtErrValue = m_DriverStorage.DeleteDataType(usDataTypeIndex, out strInvalidStructure, false);
				
				switch (dtErrValue)
				{
					case DATATYPE_ERR.ERR_SUB_DT:
					{
						string	strMessage = String.Format(m_RM.GetString("STRUCTURE_USED_STRUCTURE"), strInvalidStructure);
					
						System.Windows.Forms.MessageBox.Show(strMessage, m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"),
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
								
						return;
					}
					
					case DATATYPE_ERR.VALID:
					{
						UpdateFilters();
						SelectDataTypeInCombo(FILTER_ALL, cboFilter);
						return;
					}
					
					// Answering Yes shows the tags of this type instead of deleting it; the type
					// itself stays.
					case DATATYPE_ERR.ERR_IN_USE:
					{
						if (System.Windows.Forms.MessageBox.Show(m_RM.GetString("STRUCTURE_USED_TAG"), m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"),
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
						{
							return;
						}

						if (m_bDataTypeMode)
						{
							// Leaves data type mode and refills the filter combo with data types
							// so the type can then be chosen as a filter.
							m_bDataTypeMode = false;
							radioTag.Checked = true;
							radioDataType.Checked = false;

							UpdateFilters();
						}

						// Choosing the type in the filter combo fires
						// cboFilter_SelectedIndexChanged, which rebuilds the list in tag mode
						// showing only tags of that type.
						SelectDataTypeInCombo(usDataTypeIndex, cboFilter);
						return;
					}
				}

				UpdateList();
				AdjustAfterSelection();
			}
			else if (lbEntryList.SelectedItems.Count > 1)
			{
				if (System.Windows.Forms.MessageBox.Show(this, m_RM.GetString("DELETE_ALL_STRUCTURES"), m_RM.GetString("IOI_TITLE_DELETE_STRUCTURE"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				// Receives the names of types that could not be deleted; its count drives the
				// warning and the reselection below.
				ArrayList arStructs = new ArrayList();

				m_DriverStorage.DeleteDataTypes(lbEntryList.SelectedItems.GetEnumerator(), arStructs);
				if (arStructs.Count > 0)
				{
					string	strMessage = String.Format(m_RM.GetString("DELETE_ALL_STRUCTURES_ERROR"), arStructs.Count);
					
					System.Windows.Forms.MessageBox.Show(strMessage, m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				// When every selected type failed, nothing changed and the list and selection are
				// left as they were.
				if (arStructs.Count != lbEntryList.SelectedItems.Count)
				{
					UpdateList();
					// Restore the selection
					foreach (string name in arStructs)
					{
						lbEntryList.SetSelected(lbEntryList.FindString(name), true);
					}
					AdjustAfterSelection();
				}
			}
		}

		/// <summary>
		/// Deletes the selected tags, ignoring selected scope headers. The first loop counts real
		/// tag rows and remembers the last one. Example: selecting the "Controller" header and one
		/// tag gives 2 - 1 = 1, so the single-tag path runs with that tag's row. With none left it
		/// returns; with one it confirms by name; with several it deletes them all at once. After
		/// any delete the counts and list are rebuilt and the entry the storage returns, if any, is
		/// selected.
		/// </summary>
		private void DeleteTag()
		{
			int nCount = lbEntryList.SelectedItems.Count;
			int nIndex = 0;
			string key;

			// Header keys contain "!!!" and stand for scopes, not tags, so they are not counted.
			foreach (int index in lbEntryList.SelectedIndices)
			{
				key = m_ListTag[index] as string;
				if (key.IndexOf("!!!") != -1)
				{
					nCount--;
				}
				else
				{
					nIndex = index;
				}
			}
			if (nCount == 0)
			{
				return;
			}
			// nIndex holds the only tag row here, since headers were skipped.
			if (nCount == 1)
			{
				key = m_ListTag[nIndex] as string;
				TagEntry	tag = m_DriverStorage.GetTag(key);
				string	strMessageText;

				// A '[' in NameWithArray marks an array tag, and the message then uses Name
				// instead of NameWithArray.
				if (tag.NameWithArray.IndexOf('[') != -1)
				{
					strMessageText = m_RM.GetString("IOI_MSG_DELETE_ARRAY") + tag.Name + ".";
				}
				else
				{
					strMessageText = m_RM.GetString("IOI_MSG_DELETE_TAG") + tag.NameWithArray + ".";
				}

				if (!m_bNewEntry)
				{
					// If this is not a new entry, ask to make sure user really wants to delete
					if (System.Windows.Forms.MessageBox.Show(this, m_RM.GetString("IOI_MSG_WARN_PLC_TAG") + strMessageText,
						m_RM.GetString("IOI_TITLE_DELETE_TAG"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					{
						return;
					}
					m_Changed = IOI_CHANGED_VALUE.CHANGED;
				}
				
				// The storage returns a TagEntry to select after the rebuild, or null, in which
				// case nothing is selected.
				TagEntry selected = m_DriverStorage.DeleteTag(key);

				UpdateTagCount();
				UpdateList();

				if (selected != null)
				{
					SelectTagItem(selected);
				}

				AdjustAfterSelection();
			}
			else
			{
				if (!m_bNewEntry)
				{
					// If this is not a new entry, ask to make sure user really wants to delete
					if (System.Windows.Forms.MessageBox.Show(this, m_RM.GetString("IOI_MSG_WARN_PLC_TAG")
						+ m_RM.GetString("DELETE_ALL_TAGS"), m_RM.GetString("IOI_TITLE_DELETE_TAG"),
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						return;
					}
					m_Changed = IOI_CHANGED_VALUE.CHANGED;
				}

				// Keys are collected again from the selection, skipping header rows, so the list
				// matches the count above.
				ArrayList	keys = new ArrayList();
				string	strName;

				foreach (int index in lbEntryList.SelectedIndices)
				{
					strName = m_ListTag[index] as string;
					if (strName.IndexOf("!!!") == -1)
					{
						keys.Add(strName);
					}
				}

				// The keys are sorted with UpperCompare before DeleteTags receives them as an
				// enumerator.
				keys.Sort(new UpperCompare());
				TagEntry	selected = m_DriverStorage.DeleteTags(keys.GetEnumerator());

				UpdateTagCount();
				UpdateList();
				
				if (selected != null)
				{
					SelectTagItem(selected);
				}
				
				AdjustAfterSelection();
			}
		}

		/// <summary>
		/// Selects the row of a tag by rebuilding the key in the same format CreateTagNode uses:
		/// scope 2 and name "pump" give "0002!PUMP". When the tag is hidden by a collapsed scope or
		/// a filter, no row has that key and the selection is left alone.
		/// </summary>
		private void SelectTagItem(TagEntry tag)
		{
			string	key = tag.ScopeIndex.ToString("X4") + "!" + tag.Name.ToUpper();
			int		index = m_ListTag.IndexOf(key);

			if (index != -1)
			{
				lbEntryList.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Routes the Edit button; in data type mode only types at or above BaseTypeCount reach
		/// EditStructure, so base types never open the editor.
		/// </summary>
		private void btEditClick(object sender, System.EventArgs e)
		{
			if (m_bDataTypeMode)
			{
				ListBoxItem	dataTypeItem = (ListBoxItem)lbEntryList.SelectedItem;

				// A null item means no row is selected.
				if ((dataTypeItem != null) && (dataTypeItem.Index >= m_DriverStorage.BaseTypeCount))
				{
					EditStructure();
				}
			}
			else
			{
				EditTag();
			}
		}

		/// <summary>
		/// Edits the selected structure. In view-only mode it opens read-only. Otherwise
		/// IsDataTypeInUse decides: a type used inside another structure cannot be edited and the
		/// user is told which one; a type used by tags lets the user jump to those tags instead;
		/// any other result opens the editor, and after OK the filters are rebuilt and the type
		/// selected again.
		/// </summary>
		private void EditStructure()
		{
			// With editing disabled the dialog opens with its read-only flag set and nothing is
			// refreshed afterwards.
			if (!m_bEnableEdit)
			{
				DataType viewDlg = new DataType();
				viewDlg.Initialize(m_DriverStorage, lbEntryList.Text, true);
				viewDlg.ShowDialog();
				return;
			}

			ushort usDataTypeIndex = (ushort)((ListBoxItem)lbEntryList.Items[lbEntryList.SelectedIndex]).Index;
			
			string	strInvalidStructure;

			// Only ERR_SUB_DT and ERR_IN_USE stop the edit; any other result falls through to the
			// editor.
			DATATYPE_ERR dtErrValue = m_DriverStorage.IsDataTypeInUse(usDataTypeIndex, out strInvalidStructure);

			if (dtErrValue == DATATYPE_ERR.ERR_SUB_DT)
			{
				string	strMessage = String.Format(m_RM.GetString("STRUCTURE_USED_STRUCTURE"), strInvalidStructure);
				
				System.Windows.Forms.MessageBox.Show(strMessage, m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
								
				return;
			}

			// Yes switches to tag mode with this type as the filter, the same jump DeleteStructure
			// offers; No leaves everything as it was.
			if (dtErrValue == DATATYPE_ERR.ERR_IN_USE)
			{
				if (System.Windows.Forms.MessageBox.Show(m_RM.GetString("STRUCTURE_USED_TAG"), m_RM.GetString("IOI_TITLE_STRUCTURE_ERROR"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					m_bDataTypeMode = false;
					radioTag.Checked = true;
					radioDataType.Checked = false;

					UpdateFilters();

					SelectDataTypeInCombo(usDataTypeIndex, cboFilter);
				}
				return;
			}

			DataType structDlg = new DataType();
			structDlg.Initialize(m_DriverStorage, lbEntryList.Text, false);

			if (structDlg.ShowDialog() == DialogResult.OK)
			{
				UpdateFilters();
				lbEntryList.SetSelected(lbEntryList.FindString(structDlg.DataTypeName), true);
			}
		}

		/// <summary>
		/// Opens TagEdit for the first selected tag row, read-only when editing is disabled. After
		/// OK, a pure rename updates the entry in place; any other change removes the old entry and
		/// adds the edited one. The counts and list are then rebuilt and the edited tag reselected.
		/// </summary>
		private void EditTag()
		{
			string	key = null;
			ushort	usScopeIndex = 0;
			foreach (int index in lbEntryList.SelectedIndices)
			{
				key = m_ListTag[index] as string;
				if (key.IndexOf("!!!") == -1)
				{
					// The scope index is the hex prefix before the first "!": "000A!MOTOR1" gives
					// "000A", which parses to 10.
					usScopeIndex = ushort.Parse(key.Substring(0, key.IndexOf("!")), System.Globalization.NumberStyles.AllowHexSpecifier);
					break;
				}
			}

			// With no selected rows key stays null and no dialog opens.
			if (key == null)
			{
				return;
			}

			if (!m_bEnableEdit)
			{
				TagEdit tagDlg = new TagEdit(m_DriverStorage, key, usScopeIndex, false, m_Changed);
				tagDlg.ShowDialog();
			}
			else
			{
				TagEdit tagDlg = new TagEdit(m_DriverStorage, key, usScopeIndex, true, m_Changed);
				if (tagDlg.ShowDialog() == DialogResult.OK)
				{
					m_Changed = tagDlg.Changed;
					if (m_Changed == IOI_CHANGED_VALUE.RENAMED)
					{
						// When doing a rename, no DataType is changed so we don't have to do a delete, and another add
						m_DriverStorage.EditTag(key, tagDlg.TagEntry);
					}
					else
					{
						// Deleting and adding again places the entry according to its new data
						// type and dimensions, which an in-place edit does not.
						m_DriverStorage.DeleteTag(key);
						m_DriverStorage.AddTag(tagDlg.TagEntry);
					}
					UpdateTagCount();
					UpdateList();
					SelectTagItem(tagDlg.TagEntry);
				}
			}
		}
		
		/// <summary>
		/// Opens a read-only view. In data type mode it needs exactly one row and refreshes the
		/// filters only when the dialog returns OK with ReadOnly cleared. In tag mode it shows the
		/// first selected tag row, found the same way EditTag finds it.
		/// </summary>
		private void btViewClick(object sender, System.EventArgs e)
		{
			if (m_bDataTypeMode)
			{
				if (lbEntryList.SelectedItems.Count != 1)
				{
					return;
				}
				
				DataType structDlg = new DataType();
				structDlg.Initialize(m_DriverStorage, lbEntryList.Text, true);

				// A dialog that ends with OK and ReadOnly false may have changed the type, so the
				// filters are rebuilt and "All" selected.
				if ((structDlg.ShowDialog() == DialogResult.OK) && !structDlg.ReadOnly)
				{
					UpdateFilters();
					SelectDataTypeInCombo(FILTER_ALL, cboFilter);
				}
			}
			else
			{
				string key = null;
				ushort usScopeIndex = 0;
				foreach (int index in lbEntryList.SelectedIndices)
				{
					key = m_ListTag[index] as string;
					if (key.IndexOf("!!!") == -1)
					{
						usScopeIndex = ushort.Parse(key.Substring(0, key.IndexOf("!")), System.Globalization.NumberStyles.AllowHexSpecifier);
						break;
					}
				}

				if (key == null)
				{
					return;
				}
				// The false argument opens TagEdit without editing, and its result is ignored.
				TagEdit tagDlg = new TagEdit(m_DriverStorage, key, usScopeIndex, false, m_Changed);
				tagDlg.ShowDialog();
			}
		}
		
		/// <summary>
		/// OK button: in view-only mode it closes with Cancel so nothing is saved; otherwise the
		/// form closes with OK only when OnOK succeeds, and stays open for correction when it
		/// fails.
		/// </summary>
		private void btOKClick(object sender, System.EventArgs e)
		{
			if (!m_bEnableEdit)
			{
				DialogResult = DialogResult.Cancel;
				Close();
		        return;
			}
			
			if (!OnOK(false))
			{
				return;
			}
			
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Validates the name and saves the storage into the EXTFile. It needs at least one tag.
		/// The old name is the model's stored name, or the next free name from the EXTFile when
		/// none is stored. A new name that is already used elsewhere, or an invalid one, is
		/// replaced by the old name. Example: storage "Line1" renamed to "Line2" while another
		/// model uses "Line2" shows a warning, resets the box to "Line1" and returns false. The
		/// result is whatever Save returns.
		/// </summary>
		private bool OnOK(bool bImport)
		{
			// An empty storage is refused; only interactive use gets the warning.
			if (m_DriverStorage.TagCount == 0)
			{
				if (!bImport)
				{
					MessageBox.Show(String.Format(m_RM.GetString("TAG_DATA_ONE"), txtName.Text),
									m_RM.GetString("TAG_DATA_ERROR_TITLE"),
									MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			// A model with no stored name takes the next free name.
			string strOldName = m_EXTFile.GetModelName(m_DriverStorage.Model);
			
			if ((strOldName == null) || (strOldName.Length == 0))
			{
				m_EXTFile.GetNextName(out strOldName);
			}

			// Keeping the current name is always allowed, since only names different from the old
			// one are checked for use.
			if ((txtName.Text != strOldName) && m_EXTFile.IsNameInUse(txtName.Text))
			{
				MessageBox.Show(String.Format(m_RM.GetString("IOI_MSG_FILE_NAME_EXISTS"), txtName.Text),
					 			m_RM.GetString("TAG_DATA_IMPORT_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				txtName.Text = strOldName;
				txtName.Select();
				return false;
			}

			// During an import an invalid name does not stop the save; it falls back to the old
			// name and continues.
			if (!m_EXTFile.IsNameValid(txtName.Text, bImport))
			{
				// If name is not valid fix
				txtName.Text = strOldName;
				txtName.Select();

				if (!bImport)
				{
					return false;
				}
			}

			// The storage name and the model name in the EXTFile are set to the same text before
			// saving.
			m_DriverStorage.Name = txtName.Text;
			m_EXTFile.SetModelName(m_DriverStorage.Model, m_DriverStorage.Name);

			if (!m_DriverStorage.Save(m_EXTFile))
			{
				return false;
			}
			return true;
		}

		#endregion

		#region Import Related
		/// <summary>
		/// Converts a path to its short form through GetShortPathName with a 1024-character buffer;
		/// returns null when the call returns 0.
		/// </summary>
		private string GetShortPath(string path)
		{
			System.Text.StringBuilder shortPath = new System.Text.StringBuilder( 1024 );
			// The buffer capacity is passed as the size limit.
			uint result = NativeMethods.GetShortPathName( path, shortPath, (uint) shortPath.Capacity );

			// Nonzero, if success.
			if ( result == 0 ) // 0 = failure
			{
				return null;
			}
			else
			{
				return shortPath.ToString();
			}
		}
		
		/// <summary>
		/// Imports one file into the storage and refreshes the whole form. The extension chooses
		/// the reader: L5K goes to ImportL5K, and CSV or TXT go to ImportCSV; anything else is
		/// refused. The refresh runs whatever the outcome, and the return value reports whether the
		/// reader succeeded.
		/// </summary>
		private bool ImportFile(string strFileName, IMPORT_DATA_RANGE range, bool bImportControllerOnly)
		{
			string strOrgFile = strFileName;
			// Everything after the last dot is the extension: "tags.csv" gives "csv". Matching
			// below ignores case.
			string strExtension = strFileName.Substring(strFileName.LastIndexOf(".") + 1);

			// An empty storage takes the file's base name as its name, if valid and free.
			// "C:\\plc\\Line1.L5K" (on Linux "/plc/Line1.L5K") gives "Line1". A path with no
			// separator starts at 0, which is why the +1 is there.
			if (m_DriverStorage.TagCount == 0)
			{
				int		nStart = strOrgFile.LastIndexOf(Path.DirectorySeparatorChar) + 1;
				int		nLength = strOrgFile.LastIndexOf(".") - nStart;
				string	strNewName = strOrgFile.Substring(nStart, nLength);

				if (m_EXTFile.IsNameValid(strNewName, true) && (!m_EXTFile.IsNameInUse(strNewName)))
				{
					txtName.Text = strNewName;
				}
			}

			// Layout is suspended while the reader runs and resumed before the views are rebuilt.
			SuspendLayout();
			bool bReturn = true;
			// An L5K file must exist before it is read; otherwise the open error is shown and
			// false returned.
			if (String.Compare(strExtension, "L5K", true) == 0)
			{
				if (File.Exists(strFileName))
				{
					bReturn = ImportL5K(strFileName, range, bImportControllerOnly);
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(String.Format(m_RM.GetString("IOI_CSV_EXPORT_OPEN_READ_ERROR")
										,strFileName), m_RM.GetString("TAG_DATA_ERROR_TITLE"),
										MessageBoxButtons.OK, MessageBoxIcon.Error);
					bReturn = false;
				}
			}
			else if ((String.Compare(strExtension, "CSV", true) == 0) || (String.Compare(strExtension, "TXT", true) == 0))
			{
				// The CSV reader needs a directory and a file name separately; a path whose short
				// form cannot be obtained is reported as unreadable.
				string strShortPath = GetShortPath(strFileName);

				if (strShortPath != null)
				{
					// The original long path is kept for messages and the log file name.
					string strTempFile = strFileName;
					strFileName = strShortPath;
					
					// Splits at the last backslash: "C:\data\tags.csv" gives the directory
					// "C:\data" and the file "tags.csv".
					int		nSlashOff = strFileName.LastIndexOf("\\");
					string strFilePath = strFileName.Substring(0, nSlashOff);
					strFileName = strFileName.Substring(nSlashOff + 1);

					bReturn = ImportCSV(strFileName, strFilePath, range, strTempFile, bImportControllerOnly);
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(String.Format(m_RM.GetString("IOI_CSV_EXPORT_OPEN_READ_ERROR")
											,strFileName), m_RM.GetString("TAG_DATA_ERROR_TITLE"),
											MessageBoxButtons.OK, MessageBoxIcon.Error);
					bReturn = false;
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(m_RM.GetString("TAG_DATA_FILE_TYPE_ERROR")
									, m_RM.GetString("TAG_DATA_ERROR_TITLE"),
									MessageBoxButtons.OK, MessageBoxIcon.Error);
				bReturn = false;
			}
			ResumeLayout();

			// A partial import may already have changed the storage, so counts, filters, list and
			// scopes are all rebuilt before returning.
			UpdateTagCount();
			UpdateFilters();
			UpdateList();
			UpdateScope();
			AdjustAfterSelection();

			return bReturn;
		}

		/// <summary>
		/// Retries structures that failed because a member type did not exist yet. Internal and
		/// predefined names are put back at once; the rest go to AddDataType, and a structure that
		/// still reports ERR_SUB_DT is kept for the next pass. The method calls itself while a pass
		/// adds at least one, so any order of dependencies resolves. Example: A uses B and A came
		/// first; the first pass adds B's dependants in turn, and a pass with no progress ends the
		/// recursion and returns what remains. Each success raises addCount.
		/// </summary>
		private ArrayList RetryFailedDatatType(ArrayList failedStructList, Hashtable invalidDataTypes, bool bFromRSLogix, ref int addCount)
		{
			int		checkCount = failedStructList.Count;
			ArrayList	returnStructList = new ArrayList();

			for (int i = 0; i < checkCount; i++)
			{
				// Internal names are refused only for files from the external format.
				if (bFromRSLogix && CheckInternalDTName((string)((ArrayList)failedStructList[i])[0]))
				{
					returnStructList.Add(failedStructList[i]);
					continue;
				}

				if (DriverStorage.IsAnyPredefined((string)((ArrayList)failedStructList[i])[0]))
				{
					returnStructList.Add(failedStructList[i]);
					continue;
				}

				// Element 0 of each list is the structure name and the rest are member and type
				// pairs, the layout that ReadDataType and the CSV reader both produce.
				if (m_DriverStorage.AddDataType((ArrayList)failedStructList[i], invalidDataTypes) == DATATYPE_ERR.ERR_SUB_DT)
				{
					returnStructList.Add(failedStructList[i]);
					continue;
				}
				addCount++;
			}
			// Stop when a full pass added nothing, which is when the count of leftovers equals the
			// count checked.
			if (checkCount != returnStructList.Count)
			{
				returnStructList = RetryFailedDatatType(returnStructList, invalidDataTypes, bFromRSLogix, ref addCount);
			}

			return returnStructList;
		}

		/// <summary>
		/// Joins following lines onto curLine until it ends with endMark, so a declaration split
		/// across lines is read as one. Reading stops at the end of the file.
		/// </summary>
		private string InsureLineEndsWith(StreamReader sr, string curLine, char endMark)
		{
			// An empty line counts as complete, since LastIndexOf gives -1 and Length - 1 is also
			// -1. Following lines are trimmed and joined with no space: "DINT" and "Count;" become
			// "DINTCount;".
			if (curLine.LastIndexOf(endMark) != curLine.Length - 1)
			{
				string nextLine;
				// End of file ends the join even without endMark.
				while ((nextLine = sr.ReadLine()) != null)
				{
					curLine = curLine + nextLine.Trim();
					if (curLine.LastIndexOf(endMark) == curLine.Length - 1)
					{
						break;
					}
				}
			}
			return curLine;
		}

		/// <summary>
		/// Reads and discards lines until one ends with endMark, for skipping the rest of a
		/// declaration that spans several lines. Nothing is read if curLine already ends with it; a
		/// blank line also stops the skip, by the same -1 equality as in InsureLineEndsWith. The
		/// reader is left after the last line consumed.
		/// </summary>
		private void ReadUntillLineEndsWith(StreamReader sr, string curLine, char endMark)
		{
			if (curLine.LastIndexOf(endMark) != curLine.Length - 1)
			{
				// curLine is a local copy, so the caller's line is unchanged.
				while ((curLine = sr.ReadLine()) != null)
				{
					curLine = curLine.Trim();
					if (curLine.LastIndexOf(endMark) == curLine.Length - 1)
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Reads one structure block into a flat list: the structure name, then a member name and
		/// type for each visible member, until END_DATATYPE. Returns null when the line does not
		/// start a block, so callers can offer every line. Example: "DATATYPE Recipe (...)" then
		/// "DINT Count;" and "SINT Data[4];" give [Recipe, Count, DINT, Data, SINT[4]].
		/// </summary>
		private ArrayList ReadDataType(StreamReader sr, string curLine)
		{
			ArrayList dataTypeList = new ArrayList();
	
			// Lines that are not a structure header produce null, which the caller takes as "not a
			// data type".
			if (curLine.IndexOf("DATATYPE ") == -1)
			{
				return null;
			}

			// The name runs from after "DATATYPE " to the next space, so "DATATYPE Recipe (" gives
			// "Recipe".
			dataTypeList.Add(curLine.Substring("DATATYPE ".Length, curLine.IndexOf(" ", "DATATYPE ".Length) - "DATATYPE ".Length));

			// The header may span several lines; everything up to its closing ')' is consumed
			// first.
			curLine = InsureLineEndsWith(sr, curLine, ')');
			int startMark;
			string type;
			
			while ((curLine = sr.ReadLine()) != null)
			{
				curLine = curLine.Trim();

				// The end marker is checked before joining, so it never merges with a member line.
				if (curLine.IndexOf("END_DATATYPE") != -1)
				{
					break;
				}

				curLine = InsureLineEndsWith(sr, curLine, ';');

				// Hidden members are left out of the list.
				if (curLine.IndexOf("Hidden := 1") != -1)
				{
					continue;
				}

				// The first word is the type; a BIT member is stored as BOOL.
				startMark = curLine.IndexOf(" ");
				type = curLine.Substring(0, startMark);
				if (type == "BIT")
				{
					type = "BOOL";
				}
				curLine = curLine.Remove(0, startMark + 1);
				// The member name ends at the next space, or at ';' when nothing follows it.
				startMark = curLine.IndexOf(" ");
				if (startMark == -1)
				{
					startMark = curLine.IndexOf(";");
				}

				string strName = curLine.Substring(0, startMark);
				// Array dimensions move from the name to the type: "Data[4]" with SINT becomes the
				// name "Data" and the type "SINT[4]".
				startMark = strName.IndexOf("[");
				if (startMark != -1)
				{
					type += strName.Substring(startMark);
					strName = strName.Remove(startMark, strName.Length - startMark);
				}

				dataTypeList.Add(strName);
				dataTypeList.Add(type);
			}

			return dataTypeList;
		}

		/// <summary>
		/// Reads the value after strItem on one line. A value starting with a quote runs to the
		/// last quote of the line and loses its quotes; any other value runs to the next space, or
		/// to the last comma when no space follows. Example: "Parent := Local," gives "Local", and
		/// Name := "ABC" gives ABC. Returns false when the item is absent or no end is found, with
		/// strValue left null.
		/// </summary>
		private bool ReadItem(string curLine, string strItem, out string strValue)
		{
			int		nOffset;
			int		nEnd;

			strValue = null;
			nOffset = curLine.IndexOf(strItem);
			if (nOffset != -1)
			{
				nOffset += strItem.Length;
				// For a quoted value the end is one past the last quote, so the quotes are inside
				// the substring and removed below.
				if (curLine[nOffset] == '"')
				{
					nEnd = curLine.LastIndexOf('"');
					if (nEnd != -1)
					{
						nEnd += 1;
					}
				}
				else
				{
					// Without a following space, the value ends at the line's last comma.
					nEnd = curLine.IndexOf(' ', nOffset);
					if (nEnd == -1)
					{
						nEnd = curLine.LastIndexOf(',');
					}
				}
				if (nEnd == -1)
				{
					return false;
				}
				strValue = curLine.Substring(nOffset, nEnd - nOffset);
				// Strips a pair of enclosing quotes.
				if ((strValue[0] == '\"') && (strValue[strValue.Length - 1] == '\"'))
				{
					strValue = strValue.Substring(1, strValue.Length - 2);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Parses one MODULE block and turns it into controller tags. It first collects key values
		/// until END_MODULE, then asks the storage what kind of module the model is, and builds a
		/// tag list through AddModuleDefine in one of several branches. On success tagArray holds
		/// name and type pairs, a "!" before a name marking an alias. Failures add a module name
		/// and reason pair to failedModules. True counts as an imported module, including a branch
		/// that yields no tags.
		/// </summary>
		private bool ImportModuleDefine(StreamReader sr, string curLine, out ArrayList tagArray, ArrayList failedModules)
		{
			string		strParent = null;
			string		strModelName = null;
			string		strChassisSize = null;
			string		strCommDef = null;
			string		strCommConn = null;
			string		strSlot = null;
			string		strPrimCxnIn = null;
			string		strPrimCxnOut = null;
			string		strSecCxnIn = null;
			string		strMajor = null;
			string		strAddress = null;
		
			tagArray = null;
			if (curLine.IndexOf("MODULE ") == -1)
			{
				return false;
			}

			// The module name is the second word: "MODULE Rack1 (Parent := Local," gives "Rack1".
			string[]	words = curLine.Split(' ');
			string		strModuleName = words[1];
			
			// Parent may already be on the MODULE line itself.
			ReadItem(curLine, "Parent := ", out strParent);
			while ((curLine = sr.ReadLine()) != null)
			{
				// The else-if chain takes at most one key per line, and a key already found is not
				// read again, so only its first value counts.
				if ((strParent == null) && (ReadItem(curLine, "Parent := ", out strParent)))
				{
					// Do nothing
				}
				else if ((strModelName == null) && (ReadItem(curLine, "CatalogNumber := ", out strModelName)))
				{
					// Do nothing
				}
				else if ((strMajor == null) && (ReadItem(curLine, "Major := ", out strMajor)))
				{
					// Do nothing
				}
				else if ((strCommDef == null) && (ReadItem(curLine, "CommMethod := ", out strCommDef)))
				{
					// Do nothing
				}
				else if ((strCommConn == null) && (ReadItem(curLine, "CONNECTION ", out strCommConn)))
				{
					// Do nothing
				}
				else if ((strChassisSize == null) && (ReadItem(curLine, "ChassisSize := ", out strChassisSize)))
				{
					// Do nothing
				}
				else if ((strSlot == null) && (ReadItem(curLine, "Slot := ", out strSlot)))
				{
					// Do nothing
				}
				else if ((strPrimCxnIn == null) && (ReadItem(curLine, "PrimCxnInputSize := ", out strPrimCxnIn)))
				{
					// Do nothing
				}
				else if ((strPrimCxnOut == null) && (ReadItem(curLine, "PrimCxnOutputSize := ", out strPrimCxnOut)))
				{
					// Do nothing
				}
				else if ((strSecCxnIn == null) && (ReadItem(curLine, "SecCxnInputSize := ", out strSecCxnIn)))
				{
					// Do nothing
				}
				else if ((strAddress == null) && (ReadItem(curLine, "NodeAddress := ", out strAddress)))
				{
					// Do nothing
				}
				else if (curLine.IndexOf("END_MODULE") != -1)
				{
					break;
				}
			}

			// Without a model or a parent nothing can be built, and the module is logged with a
			// literal reason.
			if (strModelName == null)
			{
				failedModules.Add(strModuleName);
				failedModules.Add("Unknown Module");
				return false;
			}

			if (strParent == null)
			{
				failedModules.Add(strModuleName);
				failedModules.Add("Parent undefined");
				return false;
			}

			// RackList gets a module only in the rack branch below, so a module sees its parent as
			// a rack only when the parent's block came earlier in the file.
			bool	bHaveRack = m_DriverStorage.RackList.ContainsKey(strParent);
			bool	bHaveConn;
			bool	bIsRack;
			bool	bNoDefaultConn;
			bool	bHaveDNetDef;
			bool	bHaveGeneric;
			bool	bHaveRIO;
			bool	bHaveRevision;

			// Revision-specific lookups are used only when the model has revisions and a Major
			// value was read.
			bHaveRevision = m_DriverStorage.ModuleHaveRevision(strModelName);
			if (bHaveRevision && (strMajor != null))
			{
				bNoDefaultConn = m_DriverStorage.ModuleIgnoreConn(strModelName, strMajor);
				bHaveConn = m_DriverStorage.ModuleHaveConm(strModelName, strMajor);
				m_DriverStorage.ModuleHaveVDT(strModelName, strMajor);
				bIsRack = m_DriverStorage.ModuleHaveRack(strModelName, strMajor);
				bHaveDNetDef = m_DriverStorage.ModuleHaveDNet(strModelName, strMajor);
				bHaveGeneric = m_DriverStorage.ModuleHaveGeneric(strModelName, strMajor);
				bHaveRIO = m_DriverStorage.ModuleHaveRIO(strModelName, strMajor);
			}
			else
			{
				bNoDefaultConn = m_DriverStorage.ModuleIgnoreConn(strModelName);
				bHaveConn = m_DriverStorage.ModuleHaveConm(strModelName);
				m_DriverStorage.ModuleHaveVDT(strModelName);
				bIsRack = m_DriverStorage.ModuleHaveRack(strModelName);
				bHaveDNetDef = m_DriverStorage.ModuleHaveDNet(strModelName);
				bHaveGeneric = m_DriverStorage.ModuleHaveGeneric(strModelName);
				bHaveRIO = m_DriverStorage.ModuleHaveRIO(strModelName);
			}
			// Generic modules always take their connection from CommMethod.
			if (bHaveGeneric)
			{
				bNoDefaultConn = true;
			}

			// A DNet definition also uses CommMethod as its connection.
			if (bHaveDNetDef)
			{
				strCommConn = strCommDef;
			}
			// For these modules a missing CommMethod is a failure; otherwise it becomes the
			// connection.
			if (bNoDefaultConn)
			{
				if (strCommDef == null)
				{
					failedModules.Add(strModuleName);
					failedModules.Add("CommMethod not found");
					return false;
				}
				else
				{
					strCommConn = strCommDef;
				}
			}

			MODULE_ERR	errVal;
			// RIO modules: each template's name is formatted with the module name and its type is
			// resolved through AddModuleVDTRIO with the chassis size, so the list alternates names
			// and real type names.
			if (bHaveRIO)
			{
				// Without a chassis size the module counts as imported but adds no tags.
				if (strChassisSize == null)
				{
					return true;
				}

				errVal = m_DriverStorage.AddModuleDefine(strModelName, strMajor, strCommDef, true, out tagArray);
				if (errVal != MODULE_ERR.VALID)
				{
					if (errVal == MODULE_ERR.FAIL)
					{
						failedModules.Add(strModuleName);
						failedModules.Add(strModelName);
					}
					tagArray = null;
					return (errVal == MODULE_ERR.IGNORE);
				}

				// Each template is "nameFormat typeFormat" with an optional third word ALIAS,
				// split on spaces; "{0}:I" with module "Rack1" gives "Rack1:I".
				ArrayList	newArray = new ArrayList();
				foreach (string tagLine in tagArray)
				{
					string[]	newLines = tagLine.Split(' ');
					string		newLine = String.Format(newLines[0], strModuleName);

					if ((newLines.Length > 2) && (newLines[2] == "ALIAS"))
					{
						newLine = "!" + newLine;
					}

					newArray.Add(newLine);
					string	strRealName;
					if (!m_DriverStorage.AddModuleVDTRIO(strModelName, strMajor, newLines[1], strChassisSize, out strRealName))
					{
						tagArray = null;
						// errVal is VALID at this point, so this returns false and the module adds
						// no tags.
						return (errVal == MODULE_ERR.IGNORE);
					}
					newArray.Add(strRealName);
				}
				tagArray = newArray;
				return true;
			}

			// A module in a known rack without a CONNECTION line: names use the parent and slot,
			// and types take the rack's prefix.
			if (bHaveRack && (strCommDef != null) && (strCommConn == null))
			{
				errVal = m_DriverStorage.AddModuleDefine(strModelName, strMajor, strCommDef, true, out tagArray);
				if (errVal != MODULE_ERR.VALID)
				{
					if (errVal == MODULE_ERR.FAIL)
					{
						failedModules.Add(strModuleName);
						failedModules.Add(strModelName);
					}
					tagArray = null;
					return (errVal == MODULE_ERR.IGNORE);
				}

				if ((strSlot == null) || (tagArray == null))
				{
					failedModules.Add(strModuleName);
					failedModules.Add(strModelName);
					tagArray = null;
					return false;
				}

				string		strRackName = (string)m_DriverStorage.RackList[strParent];
				RackInfo	rackInfo;

				if (!m_DriverStorage.GetModuleRackInfo(strRackName, out rackInfo))
				{
					failedModules.Add(strModuleName);
					failedModules.Add(strModelName);
					tagArray = null;
					return false;
				}

				ArrayList	newArray = new ArrayList();
				foreach (string tagLine in tagArray)
				{
					string[]	newLines = tagLine.Split(' ');
					if (newLines.Length < 2)
					{
						failedModules.Add(strModuleName);
						failedModules.Add(strModelName);
						tagArray = null;
						return false;
					}

					// "{0}:{1}:I" with parent "Rack1" and slot "3" gives "Rack1:3:I".
					string newLine = String.Format(newLines[0], strParent, strSlot);
					if ((newLines.Length > 2) && (newLines[2] == "ALIAS"))
					{
						newLine = "!" + newLine;
					}
					newArray.Add(newLine);

					// A template name ending in 'C' gets the rack's config prefix; every other
					// name gets the IO prefix.
					if (newLines[0][newLines[0].Length - 1] == 'C')
					{
						newArray.Add(String.Format(newLines[1], rackInfo.ConfigPrefix));
					}
					else
					{
						newArray.Add(String.Format(newLines[1], rackInfo.IOPrefix));
					}
				}
				tagArray = newArray;
				return true;
			}

			// A rack module: its tags are built like RIO tags, through AddModuleVDTRack, and it is
			// recorded in RackList so later modules in this rack find it.
			if (bIsRack && (strChassisSize != null) && (strCommDef != null))
			{
				errVal = m_DriverStorage.AddModuleDefine(strModelName, strMajor, strCommDef, true, out tagArray);
				if (errVal != MODULE_ERR.VALID)
				{
					if (errVal == MODULE_ERR.FAIL)
					{
						failedModules.Add(strModuleName);
						failedModules.Add(strModelName);
					}
					tagArray = null;
					return (errVal == MODULE_ERR.IGNORE);
				}
				ArrayList	newArray = new ArrayList();
				foreach (string tagLine in tagArray)
				{
					string[]	newLines = tagLine.Split(' ');
					string		newLine = String.Format(newLines[0], strModuleName);

					if ((newLines.Length > 2) && (newLines[2] == "ALIAS"))
					{
						newLine = "!" + newLine;
					}

					newArray.Add(newLine);
					string	strRealName;
					if (!m_DriverStorage.AddModuleVDTRack(strModelName, strMajor, newLines[1], strChassisSize, out strRealName))
					{
						tagArray = null;
						return (errVal == MODULE_ERR.IGNORE);
					}
					newArray.Add(strRealName);
				}
				tagArray = newArray;
				// RackList maps the module name to its model name, which GetModuleRackInfo later
				// reads for child modules.
				m_DriverStorage.RackList[strModuleName] = strModelName;
				return true;
			}

			// Modules with a connection definition first try CONNECTION and CommMethod joined by a
			// space, then CONNECTION alone.
			if (bHaveConn)
			{
				if ((strCommDef == null) || (strCommConn == null))
				{
					return false;
				}

				// oldConn keeps the bare connection for the fallback.
				string oldConn = strCommConn;
				strCommConn += " " + strCommDef;
				// First try to combine
				errVal = m_DriverStorage.AddModuleDefine(strModelName, strMajor, strCommConn, false, out tagArray);
				if (errVal != MODULE_ERR.VALID)
				{
					// If failed, then use only connection address and ignore commdef
					errVal = m_DriverStorage.AddModuleDefine(strModelName, strMajor, oldConn, true, out tagArray);
					if (errVal != MODULE_ERR.VALID)
					{
						if (errVal == MODULE_ERR.FAIL)
						{
							failedModules.Add(strModuleName);
							failedModules.Add(strModelName);
						}
						tagArray = null;
						return (errVal == MODULE_ERR.IGNORE);
					}
				}
			}
			else
			{
				// Other modules use the connection alone; on FAIL with a CommMethod present, that
				// value is tried as a second attempt.
				errVal = m_DriverStorage.AddModuleDefine(strModelName, strMajor, strCommConn, true, out tagArray);
				if (errVal != MODULE_ERR.VALID)
				{
					if (errVal == MODULE_ERR.FAIL)
					{
						if (strCommDef != null)
						{
							//Patch for SI8000 which has no interface entry
							errVal = m_DriverStorage.AddModuleDefine(strModelName, strMajor, strCommDef, true, out tagArray);
							if (errVal == MODULE_ERR.FAIL)
							{
								failedModules.Add(strModuleName);
								failedModules.Add(strModelName);
							}
						}
						else
						{
							failedModules.Add(strModuleName);
							failedModules.Add(strModelName);
						}
					}
					if (errVal != MODULE_ERR.VALID)
					{
						tagArray = null;
						return (errVal == MODULE_ERR.IGNORE);
					}
				}
			}

			// Fills in the templates from the successful branch: names without "{1}" take the
			// module name, and names with it take the parent and either the slot or, without a
			// slot, the node address.
			if (tagArray != null)
			{
				if (strParent == null)
				{
					failedModules.Add(strModuleName);
					failedModules.Add(strModelName);
					tagArray = null;
					return false;
				}

				ArrayList	newArray = new ArrayList();
				foreach (string tagLine in tagArray)
				{
					string[]	newLines = tagLine.Split(' ');
					string	newLine;

					// Example: "{0}:O" with module "Drive1" gives "Drive1:O".
					if (newLines[0].IndexOf("{1}") == -1)
					{
						newLine = String.Format(newLines[0], strModuleName);

						if ((newLines.Length > 2) && (newLines[2] == "ALIAS"))
						{
							newLine = "!" + newLine;
						}

						newArray.Add(newLine);
					}
					else if (strSlot != null)
					{
						// "{0}:{1}:I" with parent "Rack1" and slot "2" gives "Rack1:2:I".
						newLine = String.Format(newLines[0], strParent, strSlot);

						if ((newLines.Length > 2) && (newLines[2] == "ALIAS"))
						{
							newLine = "!" + newLine;
						}

						newArray.Add(newLine);
					}
					else if (strAddress != null)
					{
						newLine = String.Format(newLines[0], strParent, strAddress);

						if ((newLines.Length > 2) && (newLines[2] == "ALIAS"))
						{
							newLine = "!" + newLine;
						}

						newArray.Add(newLine);
					}
					else
					{
						failedModules.Add(strModuleName);
						failedModules.Add(strModelName);
						tagArray = null;
						return false;
					}

					// For DNet and generic modules, a type template with "{0}" takes a byte size
					// chosen by the last letter of the name template: 'I' uses PrimCxnInputSize,
					// 'O' PrimCxnOutputSize, 'S' SecCxnInputSize. Each size must be present and
					// accepted by AddModuleVDTByte, or the module fails.
					if (bHaveDNetDef || bHaveGeneric)
					{
						if (newLines[1].IndexOf("{0}") != -1)
						{
							// Example: name "{0}:I" with PrimCxnInputSize "8" formats the type
							// template with 8.
							switch (newLines[0][newLines[0].Length - 1])
							{
								case 'I':
								{
									if (strPrimCxnIn == null)
									{
										failedModules.Add(strModuleName);
										failedModules.Add(strModelName);
										tagArray = null;
										return false;
									}
									if (!m_DriverStorage.AddModuleVDTByte(strModelName, strMajor, newLines[1], int.Parse(strPrimCxnIn)))
									{
										failedModules.Add(strModuleName);
										failedModules.Add(strModelName);
										tagArray = null;
										return false;
									}
									newArray.Add(String.Format(newLines[1], int.Parse(strPrimCxnIn)));
									break;
								}

								case 'O':
								{
									if (strPrimCxnOut == null)
									{
										failedModules.Add(strModuleName);
										failedModules.Add(strModelName);
										tagArray = null;
										return false;
									}
									if (!m_DriverStorage.AddModuleVDTByte(strModelName, strMajor, newLines[1], int.Parse(strPrimCxnOut)))
									{
										failedModules.Add(strModuleName);
										failedModules.Add(strModelName);
										tagArray = null;
										return false;
									}
									newArray.Add(String.Format(newLines[1], int.Parse(strPrimCxnOut)));
									break;
								}

								case 'S':
								{
									if (strSecCxnIn == null)
									{
										failedModules.Add(strModuleName);
										failedModules.Add(strModelName);
										tagArray = null;
										return false;
									}
									if (!m_DriverStorage.AddModuleVDTByte(strModelName, strMajor, newLines[1], int.Parse(strSecCxnIn)))
									{
										failedModules.Add(strModuleName);
										failedModules.Add(strModelName);
										tagArray = null;
										return false;
									}
									newArray.Add(String.Format(newLines[1], int.Parse(strSecCxnIn)));
									break;
								}
							}
						}
						else
						{
							newArray.Add(newLines[1]);
						}
					}
					else
					{
						newArray.Add(newLines[1]);
					}
				}
				tagArray = newArray;
			}

			return true;
		}

		/// <summary>
		/// Checks a file's major version against the storage and may set the storage version.
		/// Versions 13 to 16 pass; above 16 the user may import anyway, as 16 into an empty storage
		/// or as the current version otherwise; below 13 is refused. An empty storage (PLCVersion
		/// 0) takes the file version, except that 14 is stored as 15. A filled storage keeps its
		/// version, and a higher or lower file version needs confirmation. Examples: v20 into v15
		/// storage, once confirmed, compares as 15 and passes; v14 into empty storage stores 15.
		/// </summary>
		private bool VersionValidation(ushort versionNew)
		{
			
			// 16 is the highest version the version combo offers.
			if (versionNew > 16)
			{
				if (m_DriverStorage.PLCVersion == 0)
				{
					if (System.Windows.Forms.MessageBox.Show(m_RM.GetString("IOI_MSG_IMPORT_MAX")
										, m_RM.GetString("TAG_DATA_IMPORT_TITLE"),
										MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
					{
						return false;
					}
					// After this the empty storage is set to 16 below.
					versionNew = 16;
				}
				else
				{
					if (MessageBox.Show(m_RM.GetString("IOI_MSG_IMPORT_MAX_OW")
										, m_RM.GetString("TAG_DATA_IMPORT_TITLE"),
										MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
					{
						return false;
					}
					versionNew = m_DriverStorage.PLCVersion;
				}
			}
			else if (versionNew < 13)
			{
				MessageBox.Show(m_RM.GetString("IOI_MSG_IMPORT_MIN")
					, m_RM.GetString("TAG_DATA_IMPORT_TITLE"),
		             MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Only an empty storage changes version here; for a filled one the prompts only decide
			// whether to go on.
			if (m_DriverStorage.PLCVersion != versionNew)
			{
				if (m_DriverStorage.PLCVersion == 0)
				{
					// The version combo has no item for 14 and GetVersionValue maps its second
					// item to 15.
					if (versionNew == 14)
					{
						m_DriverStorage.PLCVersion = 15;
					}
					else
					{
						m_DriverStorage.PLCVersion = versionNew;
					}
				}
				else if (versionNew > m_DriverStorage.PLCVersion)
				{
					if (System.Windows.Forms.MessageBox.Show(m_RM.GetString("IOI_MSG_IMPORT_HIGH")
										, m_RM.GetString("TAG_DATA_IMPORT_TITLE"),
										MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
					{
						return false;
					}
				}
				else if (versionNew < m_DriverStorage.PLCVersion)
				{
					if (System.Windows.Forms.MessageBox.Show(m_RM.GetString("IOI_MSG_IMPORT_LOW")
										, m_RM.GetString("TAG_DATA_IMPORT_TITLE"),
										MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Imports queued aliases, stored as flat triples of alias name, target specifier and
		/// decimal scope index, so 9 entries are 3 aliases. An alias can point at another alias, so
		/// passes repeat while a pass imports at least one. Failures during the passes are
		/// withdrawn because they may succeed later; what is still left is recorded in
		/// aliasFailedList, apart from aliases the range would skip anyway. Returns the number
		/// imported.
		/// </summary>
		private int ImportAliasList(ArrayList aliasList, ArrayList aliasFailedList, ArrayList tagFailedList, ArrayList tagReplacedList, bool bFromRSLogix, IMPORT_DATA_RANGE range)
		{
			string	strTagName;
			string	strAlias;
			ushort	usScopeIndex;
			string	strDataType;
			int		nAliasCount = aliasList.Count / 3;
			bool []	bFinished = new bool[nAliasCount];

			for (int i = 0; i < nAliasCount; i++)
			{
				bFinished[i] = false;
			}
			int		nProcessedItem;
			// Each pass tries only the aliases not yet done.
			do
			{
				nProcessedItem = 0;
				for (int i = 0; i < nAliasCount; i++)
				{
					if (bFinished[i])
					{
						continue;
					}

					strTagName	= aliasList[i * 3].ToString();
					strAlias	= aliasList[i * 3 + 1].ToString();
					usScopeIndex= ushort.Parse(aliasList[i * 3 + 2].ToString());
					// The type comes from the target, so an alias whose target is not in the
					// storage yet waits for a later pass.
					if (m_DriverStorage.GetDataTypeForAlias(strAlias, usScopeIndex, out strDataType))
					{
						int nErrCount = tagFailedList.Count;
						if (ImportTag(strTagName, strDataType, usScopeIndex, tagFailedList, tagReplacedList, range, bFromRSLogix, true))
						{
							bFinished[i] = true;
							nProcessedItem++;
						}
						else
						{
							// ImportTag adds a failure triple only on real failures, so the three
							// entries are removed only when the count grew; range skips add none.
							if (nErrCount != tagFailedList.Count)
							{
								tagFailedList.RemoveAt(tagFailedList.Count - 1);
								tagFailedList.RemoveAt(tagFailedList.Count - 1);
								tagFailedList.RemoveAt(tagFailedList.Count - 1);
							}
						}
					}
				}
			} while (nProcessedItem != 0);

			nProcessedItem = 0;
			for (int i = 0; i < nAliasCount; i++)
			{
				if (bFinished[i])
				{
					nProcessedItem++;
				}
				else
				{
					// With range NEW or EXISTING, an alias the range would reject is dropped
					// without being logged.
					if (range != IMPORT_DATA_RANGE.ALL)
					{
						// The same key ImportTag builds: scope "10" and name "Alias1" give
						// "000A!ALIAS1".
						string	key = (ushort.Parse(aliasList[i * 3 + 2].ToString())).ToString("X4") + "!" + aliasList[i * 3].ToString().ToUpper();
						int		index = m_DriverStorage.GetTagIndex(key);
						if ((range == IMPORT_DATA_RANGE.NEW && index != -1) || (range == IMPORT_DATA_RANGE.EXISTING && index == -1))
						{
							// In this case, it will not be added, but we don't want to log those as failures.
							continue;
						}
					}
					aliasFailedList.Add(aliasList[i * 3]);
					aliasFailedList.Add(aliasList[i * 3 + 1]);
					aliasFailedList.Add(aliasList[i * 3 + 2]);
				}
			}
			return nProcessedItem;
		}

		/// <summary>
		/// Reads an L5K file line by line through a section state: general info, data types,
		/// modules, controller tags, then programs and their tag blocks, stopping at the first line
		/// starting with TASK. Structures are imported as they are read and failures retried before
		/// modules; aliases are queued and imported after all tags. Any exception shows the message
		/// and returns false; nothing here undoes changes already made to the storage. A finished
		/// parse ends with the import summary.
		/// </summary>
		private bool ImportL5K(string strFile, IMPORT_DATA_RANGE range, bool bImportControllerOnly)
		{
			using (StreamReader sr = new StreamReader(strFile))
			{
				try
				{
				int			nStart;
				string		curLine = null;
				string		strType;
				string		strInstance;
				ArrayList	aliasList = new ArrayList();
				ArrayList	aliasFailedList = new ArrayList();
				ArrayList	tagFailedList = new ArrayList();
				ArrayList	tagReplacedList = new ArrayList();
				ArrayList	failedStructList = new ArrayList();
				ArrayList	failedModules = new ArrayList();
				ArrayList	dataTypeReplacedList = new ArrayList();
				// Shared by every AddDataType call and the retries during this import.
				Hashtable	invalidDataTypes = new Hashtable(47);

				FILE_SECTION	curSection = FILE_SECTION.GENERALINFO;

				int			dataTypeAddCount = 0;	// Including Not replaced but overwrote ones
				int			tagCount = 0;
				int			aliasCount = 0;
				int			moduleCount = 0;
				string		lastScopeImported = null;

				Scope		programScope = null;
				int			scopeIndex = 0;
				float		fVersionFile;
				ushort		versionFile;
				ArrayList	dataTypeOldNames;		//For names of all DTs
				ArrayList	tagOldNames;			//For names of tags

				// Names present before the import, used later to find what the import replaced.
				m_DriverStorage.GetDataTypeNames(out dataTypeOldNames);
				m_DriverStorage.GetTagNames(out tagOldNames);

				// Local copy, because hitting the program scope limit switches it on partway
				// through.
				bool	bControllerScopeOnly = bImportControllerOnly;

				while ((curLine = sr.ReadLine()) != null)
				{
					curLine = curLine.Trim();

					string	strVersion;//Version needs to be set before any AddTag calls are to be made.
					int		nEnter;
					if (curSection == FILE_SECTION.GENERALINFO)
					{
						// The version line must match this text exactly, spaces included.
						strVersion = "Version   := RSLogix 5000 v";
						nEnter = curLine.IndexOf(strVersion);
						if (nEnter != -1)
						{
							curLine = curLine.Substring(strVersion.Length);
							// The number is parsed and truncated: "20.01" gives 20.
							fVersionFile = float.Parse(curLine);
							versionFile = (ushort)fVersionFile;
							if (!VersionValidation(versionFile))
							{
								return false;
							}
						
							curSection = FILE_SECTION.DATATYPES;
							continue;
						}
					}

					ArrayList	datatypeLine;
					if (curSection == FILE_SECTION.DATATYPES)
					{
						// ReadDataType consumes the rest of the block itself, so the next loop
						// line follows END_DATATYPE.
						if ((datatypeLine = ReadDataType(sr, curLine)) != null)
						{
							ImportDataType(datatypeLine, dataTypeReplacedList, failedStructList, dataTypeOldNames, invalidDataTypes, range, true, ref dataTypeAddCount);
						}
						
						// The first line containing "MODULE" closes the data type section; since
						// there is no continue, the same line is then parsed as a module below.
						if (curLine.IndexOf("MODULE") != -1)
						{
							curSection = FILE_SECTION.MODULES;
							// Structures defined later in the file can now resolve earlier
							// failures.
							failedStructList = RetryFailedDatatType(failedStructList, invalidDataTypes, true, ref dataTypeAddCount);
						}
					}
					ArrayList	tagLine;
					if (curSection == FILE_SECTION.MODULES)
					{
						// tagLine holds name and type pairs; null means the module gave no tags.
						if (ImportModuleDefine(sr, curLine, out tagLine, failedModules))
						{
							moduleCount++;
						}
						if (tagLine != null)
						{
							for (int i = 0; i < tagLine.Count; i += 2)
							{

								string	strName = tagLine[i].ToString();
								bool	bAlias;
								// A "!" marks an alias; it is removed and the tag imported as an
								// alias in the controller scope.
								if (strName.IndexOf("!") != -1)
								{
									strName = strName.Substring(1);
									bAlias = true;
								}
								else
								{
									bAlias = false;
								}
								if (ImportTag(strName, tagLine[i + 1].ToString(), 0, tagFailedList, tagReplacedList, range, true, bAlias))
								{
									tagCount++;
								}
							}
						}
						// A bare "TAG" line opens the controller tag block.
						if (curLine == "TAG")
						{
							curSection = FILE_SECTION.TAGS;
							continue;
						}
					}

					if (curSection == FILE_SECTION.TAGS)
					{
						if (curLine == "END_TAG")
						{
							curSection = FILE_SECTION.PROGRAM;
							continue;
						}

						// strType receives the tag name, the text before the first space, and
						// strInstance the data type or alias target: "Count : DINT := 0;" gives
						// "Count" and "DINT".
						nEnter = curLine.IndexOf(" ");
						strType = curLine.Substring(0, nEnter);

						// "Alias1 OF Count (...)" queues Alias1 with target Count for
						// ImportAliasList.
						if (curLine.IndexOf(" OF ") != -1)
						{
							nEnter += 4;
							strInstance = curLine.Substring(nEnter, curLine.IndexOf(" ", nEnter) - nEnter);
							aliasList.Add(strType);
							aliasList.Add(strInstance);
							aliasList.Add(scopeIndex.ToString());
						}
						else
						{
							// Skips " : " to reach the type.
							nEnter = nEnter + 3;
							strInstance = curLine.Substring(nEnter, curLine.IndexOf(" ", nEnter) - nEnter);
							if (ImportTag(strType, strInstance, 0, tagFailedList, tagReplacedList, range, true, false))
							{
								tagCount++;
							}
						}
						// Skips the remaining lines of this declaration, which can run over
						// several lines.
						ReadUntillLineEndsWith(sr, curLine, ';');
					}
					
					if (curSection == FILE_SECTION.PROGRAM)
					{
						// Tasks follow the programs; nothing after them is read.
						if (curLine.IndexOf("TASK") == 0)
						{
							break;
						}

						// "PROGRAM MainProgram (Class := Standard," gives "MainProgram" once the
						// text from " (" on is cut.
						nEnter = curLine.IndexOf("PROGRAM ");
						if (nEnter != -1)
						{
							// In controller-only mode the program is not registered and its tags
							// are skipped below.
							if (bControllerScopeOnly)
							{
								continue;
							}

							// Program decleared
							nEnter = nEnter + 8;
							strType = curLine.Substring(nEnter, curLine.Length - nEnter);

							nStart = strType.IndexOf(" (");
							if (nStart != -1)
							{
								strType = strType.Substring(0, nStart);
							}
							// The scope index counts from 1 over the names of scopes before the
							// program scope, then over program names until a match or the end.
							// Example: a program scope with A and B and a new program C gives 1 +
							// 2 = 3, and C is added as the third name, matching UpdateList's
							// numbering.
							scopeIndex = 1;
							if (m_DriverStorage.ScopeCount == 0)
							{
								programScope = new Scope();
								m_DriverStorage.ScopeList.Add(programScope);
							}
							else
							{
								bool	bProgramScope = false;
								foreach (Scope scope in m_DriverStorage.ScopeList)
								{
									if (scope.Type == ScopeType.Program)
									{
										bProgramScope = true;
										programScope = scope;
										break;
									}
									scopeIndex += (ushort)scope.Names.Count;
								}
								if (!bProgramScope)
								{
									programScope = new Scope();
									m_DriverStorage.ScopeList.Add(programScope);
								}
							}
							bool	bInUse = false;
							foreach (string name in programScope.Names)
							{
								if (name == strType)
								{
									bInUse = true;
									break;
								}
								scopeIndex++;
							}
							// The loop stopped at the matching name, so scopeIndex already points
							// at the existing program and its tags go there.
							if (bInUse)
							{
								continue;
							}

							if (programScope.Names.Count == DriverStorage.MAX_PROGRAM_SCOPES)
							{
								// Running out of space for this scope, can't add anymore and tags
								// imported into it failed. We just ignore them silently
								bControllerScopeOnly = true;
								// Only the first time the limit is hit: the last accepted name is
								// kept for the log and the warning shown once.
								if (lastScopeImported == null)
								{
									lastScopeImported = programScope.Names[programScope.Names.Count - 1] as string;

									MessageBox.Show(String.Format(m_RM.GetString("TOO_MANY_SCOPES_MSG"), DriverStorage.MAX_PROGRAM_SCOPES),
														m_RM.GetString("TOO_MANY_SCOPES_TITLE"),
														MessageBoxButtons.OK, MessageBoxIcon.Warning);
								}
								continue;
							}
							programScope.Names.Add(strType);

							continue;
						}

						if (curLine == "TAG")
						{
							curSection = FILE_SECTION.PROGRAMTAGS;
							continue;
						}
					}
					
					if (curSection == FILE_SECTION.PROGRAMTAGS)
					{
						if (curLine == "END_TAG")
						{
							curSection = FILE_SECTION.PROGRAM;
							continue;
						}

						if (bControllerScopeOnly)
						{
							// Won't process the tags
							ReadUntillLineEndsWith(sr, curLine, ';');
							continue;
						}
						nEnter = curLine.IndexOf(" ");
						strType = curLine.Substring(0, nEnter);

						if (curLine.IndexOf(" OF ") != -1)
						{
							nEnter += 4;
							strInstance = curLine.Substring(nEnter, curLine.IndexOf(" ", nEnter) - nEnter);
							aliasList.Add(strType);
							aliasList.Add(strInstance);
							aliasList.Add(scopeIndex.ToString());
						}
						else
						{
							nEnter = nEnter + 3;
							strInstance = curLine.Substring(nEnter, curLine.IndexOf(" ", nEnter) - nEnter);
							// Program tags are stored under the scope index set by the last
							// PROGRAM line.
							if (ImportTag(strType, strInstance, (ushort)scopeIndex, tagFailedList, tagReplacedList, range, true, false))
							{
								tagCount++;
							}
						}
						ReadUntillLineEndsWith(sr, curLine, ';');
					}
				}

				// Every plain tag is in the storage by now, so alias targets can be resolved.
				if (aliasList.Count > 0)
				{
					aliasCount += ImportAliasList(aliasList, aliasFailedList, tagFailedList, tagReplacedList, true, range);
				}

				if (dataTypeReplacedList.Count != 0 && tagOldNames != null)
				{
					m_DriverStorage.CollectRelatedTag(tagReplacedList, dataTypeReplacedList, tagOldNames);
				}

				AnalyzeImportResult(failedStructList, tagFailedList, aliasFailedList, failedModules, dataTypeReplacedList, tagReplacedList, dataTypeAddCount, tagCount, aliasCount, moduleCount, strFile, false, lastScopeImported);
				}
				catch (System.Exception e)
				{
					// Any exception from parsing or the storage ends up here and aborts the rest
					// of the file.
					System.Windows.Forms.MessageBox.Show(m_RM.GetString("IOI_MSG_L5K_FILE_ERROR")
							+ e.Message, m_RM.GetString("IOI_TITLE_L5K_IMPORT_ERROR"),
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Builds and shows the import summary in three parts: what was added, what failed, and
		/// what was replaced. Failure lists count in triples, module failures and replaced tags in
		/// pairs, data type lists one entry per type; 6 tag failure entries report 2 tags. When
		/// anything failed or was replaced, or the scope limit was hit, the user is offered a log
		/// file; otherwise a plain message is shown.
		/// </summary>
		private void AnalyzeImportResult(ArrayList dataTypeFailedList, ArrayList tagFailedList, ArrayList aliasFailedList, ArrayList moduleFailedList,
			ArrayList dataTypeReplacedList, ArrayList tagReplacedList, int dataTypeAddCount, int tagCount, int aliasCount, int moduleCount, string strFile, bool bFromCSV,
			string lastScopeImported)
		{
			string	strMsg = "";
			bool	bLog = false;
			// Hitting the program scope limit alone is enough to offer the log.
			if (lastScopeImported != null)
			{
				bLog = true;
			}

			// Success lines only when something was added.
			if ((dataTypeAddCount != 0) || (tagCount != 0) || (aliasCount != 0) || (moduleCount != 0))
			{
				strMsg += m_RM.GetString("TAG_DATA_IMPORT_SUCCSES");

				if (dataTypeAddCount != 0)
				{
					strMsg += "\r\n\t" + dataTypeAddCount + m_RM.GetString("TAG_DATA_STRUCTURE");
				}
				if (tagCount != 0)
				{
					strMsg += "\r\n\t" + tagCount + m_RM.GetString("TAG_DATA_TAGS");
				}
				if (aliasCount != 0)
				{
					strMsg += "\r\n\t" + aliasCount + m_RM.GetString("TAG_DATA_ALIASES");
				}
				if (moduleCount != 0)
				{
					strMsg += "\r\n\t" + moduleCount + m_RM.GetString("TAG_DATA_MODULES");
				}

				strMsg += "\r\n\r\n";
			}

			if ((dataTypeFailedList.Count != 0) || (tagFailedList.Count != 0) || (aliasFailedList.Count != 0) || (moduleFailedList.Count != 0))
			{
				strMsg += m_RM.GetString("TAG_DATA_IMPORT_FAILURE");
				bLog = true;

				if (dataTypeFailedList.Count != 0)
				{
					strMsg += "\r\n\t" + dataTypeFailedList.Count + m_RM.GetString("TAG_DATA_STRUCTURE");
				}
				if (tagFailedList.Count != 0)
				{
					// Three entries per failed tag: name, type and scope.
					strMsg += "\r\n\t" + tagFailedList.Count / 3 + m_RM.GetString("TAG_DATA_TAGS");
				}
				if (aliasFailedList.Count != 0)
				{
					strMsg += "\r\n\t" + aliasFailedList.Count / 3 + m_RM.GetString("TAG_DATA_ALIASES");
				}
				if (moduleFailedList.Count != 0)
				{
					// Two entries per failed module: name and reason or model.
					strMsg += "\r\n\t" + moduleFailedList.Count / 2 + m_RM.GetString("TAG_DATA_MODULES");
				}

				strMsg += "\r\n\r\n";
			}

			if ((tagReplacedList.Count != 0) || (dataTypeReplacedList.Count != 0))
			{
				strMsg += m_RM.GetString("TAG_DATA_IMPORT_CHANGED");
				bLog = true;

				if (dataTypeReplacedList.Count != 0)
				{
					strMsg += "\r\n\t" + dataTypeReplacedList.Count + m_RM.GetString("TAG_DATA_STRUCTURE");
				}
				if (tagReplacedList.Count != 0)
				{
					// Two entries per replaced tag: name and scope.
					strMsg += "\r\n\t" + tagReplacedList.Count / 2 + m_RM.GetString("TAG_DATA_TAG_ALIASS");
				}
				strMsg += "\r\n\r\n";
			}

			// Nothing added, failed or replaced gives only the "nothing imported" warning.
			if (strMsg == "")
			{
				MessageBox.Show(m_RM.GetString("TAG_DATA_NO_IMPORT"),
								m_RM.GetString("TAG_DATA_IMPORT_TITLE"),
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// A note is added when structures or modules came in but no tags or aliases did.
			if (tagCount == 0 && aliasCount == 0)
			{
				strMsg += m_RM.GetString("TAG_DATA_NO_TAG_IMPORT");
				strMsg += "\r\n\r\n";
			}

			if (bLog)
			{
				// There are failed and changed items
				if (MessageBox.Show(strMsg + m_RM.GetString("TAG_DATA_ASK_LOG"),
									m_RM.GetString("TAG_DATA_IMPORT_TITLE"),
									MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					LogFailedData(strMsg, dataTypeFailedList, tagFailedList, aliasFailedList, moduleFailedList,
						dataTypeReplacedList, tagReplacedList, strFile, bFromCSV, lastScopeImported);
				}
			}
			else
			{
				MessageBox.Show(strMsg, m_RM.GetString("TAG_DATA_IMPORT_TITLE"),
								MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Writes the import log to a file the user picks. The suggested name is the import path
		/// without its extension, so "...\tags.csv" offers "...\tags". The log holds the source
		/// file, the storage size and tag count, the summary text, then each failure and change
		/// list. Tag, alias and replaced-tag entries get a scope heading whenever the scope differs
		/// from the previous entry, so entries are grouped only as far as they arrived in scope
		/// order.
		/// </summary>
		private void LogFailedData(string strMsg, ArrayList dataTypeFailedList, ArrayList tagFailedList, ArrayList aliasFailedList, ArrayList moduleFailedList,
									ArrayList dataTypeReplacedList, ArrayList tagReplacedList, string strFile, bool bFromCSV, string lastScopeImported)
		{
			bool bShowMDT = false;
			// Cancelling the dialog writes nothing.
			saveFileDialog.FileName = strFile.Substring(0, strFile.LastIndexOf('.'));
			if (saveFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			StreamWriter sw = new StreamWriter(saveFileDialog.FileName);

			sw.WriteLine(m_RM.GetString("LOG_MSG_FILENAME"));
			sw.WriteLine(string.Format("{0}{1}", "\t", strFile));
			sw.WriteLine("");

			sw.WriteLine(m_RM.GetString("LOG_MSG_STORAGE"));
			// Above 1024 bytes the size is shown in kilobytes by integer division, so 3000 bytes
			// reads as 2.
			uint		nSize = m_DriverStorage.CalculateByteLength();
			if (nSize > 1024)
			{
				nSize /= 1024;
				sw.WriteLine("\t" + string.Format(m_RM.GetString("LOG_MSG_SIZE1"), nSize));
			}
			else
			{
				sw.WriteLine("\t" + string.Format(m_RM.GetString("LOG_MSG_SIZE2"), nSize));
			}
			sw.WriteLine("\t" + string.Format(m_RM.GetString("LOG_MSG_TAGCOUNT"), m_DriverStorage.GetTagCount()));
			sw.WriteLine("");

			sw.WriteLine(strMsg);

			if (dataTypeFailedList.Count != 0)
			{
				sw.WriteLine(m_RM.GetString("LOG_MSG_FAILEDDATATYPE"));
				for (int i = 0; i < dataTypeFailedList.Count; i++)
				{
					// Each failed structure is the raw list from the reader: the name, then member
					// and type pairs.
					ArrayList	items = (ArrayList)dataTypeFailedList[i];
					sw.WriteLine(items[0].ToString());
					for (int j = 1; j < items.Count; j += 2)
					{
						sw.WriteLine(string.Format("\t{0} - {1}", items[j], items[j + 1]));
					}
					sw.WriteLine("");
				}
			}


			// -1 matches no scope, so the first entry always prints its heading.
			int lastScope = -1;
			ushort usScope;
			if (tagFailedList.Count != 0)
			{
				sw.WriteLine(m_RM.GetString("LOG_MSG_FAILEDTAG"));
				for (int i = 0; i < tagFailedList.Count; i += 3)
				{
					usScope = ushort.Parse(tagFailedList[i + 2].ToString());
					if (lastScope != usScope)
					{
						lastScope = usScope;
						sw.WriteLine("");
						sw.WriteLine("\t" + string.Format(m_RM.GetString("LOG_MSG_FAILEDSCOPE"), m_DriverStorage.GetScopeNameWithPrefix(usScope)));
					}
					// Only CSV imports are checked for a ':' in the type, which adds a closing
					// warning line to the log.
					if (bFromCSV && !bShowMDT && ((tagFailedList[i + 1] as string).IndexOf(":") != -1))
					{
						// Has multi dimensional, show warning
						bShowMDT = true;
					}
					sw.WriteLine(string.Format("\t\t{0} - {1}", tagFailedList[i], tagFailedList[i + 1]));
				}
				sw.WriteLine("");
			}

			lastScope = -1;
			if (aliasFailedList.Count != 0)
			{
				sw.WriteLine(m_RM.GetString("LOG_MSG_FAILEDALIAS"));
				for (int i = 0; i < aliasFailedList.Count; i += 3)
				{
					usScope = ushort.Parse(aliasFailedList[i + 2].ToString());
					if (lastScope != usScope)
					{
						lastScope = usScope;
						sw.WriteLine("");
						sw.WriteLine("\t" + string.Format(m_RM.GetString("LOG_MSG_FAILEDSCOPE"), m_DriverStorage.GetScopeNameWithPrefix(usScope)));
					}
					sw.WriteLine("\t\t" + string.Format(m_RM.GetString("LOG_MSG_FAILEDALIAS_DETAIL"), aliasFailedList[i], aliasFailedList[i + 1]));
				}
				sw.WriteLine("");
			}

			if (moduleFailedList.Count != 0)
			{
				sw.WriteLine(m_RM.GetString("LOG_MSG_FAILEDMODULE"));
				for (int i = 0; i < moduleFailedList.Count; i += 2)
				{
					sw.WriteLine(string.Format("\t{0} - {1}", moduleFailedList[i], moduleFailedList[i + 1]));
				}
				sw.WriteLine("");
			}

			if (dataTypeReplacedList.Count != 0)
			{
				sw.WriteLine(m_RM.GetString("LOG_MSG_CHANGEDDATATYPE"));
				for (int i = 0; i < dataTypeReplacedList.Count; i++)
				{
					sw.WriteLine(string.Format("\t{0}", dataTypeReplacedList[i]));
				}
				sw.WriteLine("");
			}

			lastScope = -1;
			if (tagReplacedList.Count != 0)
			{
				sw.WriteLine(m_RM.GetString("LOG_MSG_CHANGEDTAG"));
				for (int i = 0; i < tagReplacedList.Count; i += 2)
				{
					usScope = ushort.Parse(tagReplacedList[i + 1].ToString());
					if (lastScope != usScope)
					{
						lastScope = usScope;
						sw.WriteLine("");
						sw.WriteLine("\t" + string.Format(m_RM.GetString("LOG_MSG_FAILEDSCOPE"), m_DriverStorage.GetScopeNameWithPrefix(usScope)));
					}
					sw.WriteLine(string.Format("\t\t{0}", tagReplacedList[i]));
				}
				sw.WriteLine("");
			}

			if (bShowMDT)
			{
				sw.WriteLine(m_RM.GetString("LOG_MSG_WARN_MDT"));
			}

			// Names the last program scope accepted before the scope limit.
			if (lastScopeImported != null)
			{
				sw.WriteLine(String.Format(m_RM.GetString("TOO_MANY_SCOPES_LOG"), DriverStorage.MAX_PROGRAM_SCOPES, lastScopeImported));
			}

			sw.Close();
		}

		/// <summary>
		/// Imports one structure list (name, then member and type pairs) according to the range.
		/// Internal names from the external format and predefined names go straight to the failed
		/// list. An existing type is skipped under NEW; otherwise its members' types are compared
		/// and a difference is recorded through CollectRelatedDT. AddDataType then adds or
		/// overwrites unless the range skipped it; ERR_SUB_DT queues it for RetryFailedDatatType,
		/// and every other result is counted.
		/// </summary>
		private void ImportDataType(ArrayList dataTypeList, ArrayList dataTypeReplacedList, ArrayList failedStructList, ArrayList oldDTNames,
									Hashtable invalidDataTypes, IMPORT_DATA_RANGE range, bool bFromRSLogix, ref int dataTypeImportCount)
		{
			// Internal names only arrive from the external format.
			if (bFromRSLogix && CheckInternalDTName((string)dataTypeList[0]))
			{
				failedStructList.Add(dataTypeList);
				return;
			}

			if (DriverStorage.IsAnyPredefined((string)dataTypeList[0]))
			{
				failedStructList.Add(dataTypeList);
				return;
			}

			// An existing type with this name decides between replace, skip and new.
			DataTypeEntry	dtOld = m_DriverStorage.GetDataType((string)dataTypeList[0]);
			bool			bAdd = true;
			if (dtOld != null)
			{
				if (range == IMPORT_DATA_RANGE.NEW)
				{
					// If we only want new datatype, and it already exists, we skip
					bAdd = false;
				}
				else
				{
					// Look if two DTs are the same, don't mark them if it is
					int		count = (dataTypeList.Count - 1) / 2;
					// Members are compared by type only, at positions 2, 4 and so on: [Recipe, A,
					// DINT, B, REAL[4]] has (5 - 1) / 2 = 2 members.
					bool	bDiff = false;

					// A different member count alone marks the type as changed.
					if (count != dtOld.SubItems.Count)
					{
						bDiff = true;
					}

					if (!bDiff)
					{
						for (int i = 0; i < count; i++)
						{
							SubEntry		subOld = (SubEntry)dtOld.SubItems[i];
							DataTypeEntry	subOldType =  m_DriverStorage.GetDataType(subOld.DataType);
							string			strName;
							// Old array members are rebuilt in the same text form: REAL with
							// ArrayDim 4 gives "REAL[4]".
							if (subOld.ArrayDim != 0)
							{
								strName = string.Format("{0}[{1}]", subOldType.Name, subOld.ArrayDim);
							}
							else
							{
								strName = subOldType.Name;
							}

							if (strName != (string)dataTypeList[(i + 1) * 2])
							{
								bDiff = true;
								break;
							}
						}
					}


					// Only a real difference is recorded as a replaced type; identical
					// redefinitions are still added and counted.
					if (bDiff)
					{
						m_DriverStorage.CollectRelatedDT(dataTypeReplacedList, dtOld.Name, oldDTNames);
					}
				}
			}
			else
			{
				if (range == IMPORT_DATA_RANGE.EXISTING)
				{
					// If we only want existing datatype, and it doesn't exist, we skip
					bAdd = false;
				}
			}

			if (bAdd)
			{
				// The add also runs for an existing type outside NEW, overwriting it.
				DATATYPE_ERR	errVal = m_DriverStorage.AddDataType(dataTypeList, invalidDataTypes);
				if (errVal == DATATYPE_ERR.ERR_SUB_DT)
				{
					failedStructList.Add(dataTypeList);
				}
				else
				{
					dataTypeImportCount++;
				}
			}
		}

		/// <summary>
		/// Reads a CSV file through the ODBC text driver into one table and imports it in one of
		/// two layouts. The remark rows pick the layout and version: the external version remark
		/// means the external layout, the PLCVersion remark the form's own. The external layout
		/// finds its columns from a TYPE header row, imports TAG rows and queues ALIAS rows; the
		/// own layout groups ENTRY rows into structures and imports TAG and ALIAS rows directly.
		/// Errors show a message and return false.
		/// </summary>
		private bool ImportCSV(string strFile, string strFilePath, IMPORT_DATA_RANGE range, string strFileOrg, bool bImportControllerOnly)
		{
			OdbcDataAdapter odbcAdapter;
			OdbcConnection odbcConnection = null;
			DataSet set = new DataSet();

			try
			{
				// The file name goes inside brackets in the query, so a ']' in it cannot be used.
				if (strFile.IndexOf(']') != -1)
				{
					MessageBox.Show(String.Format(m_RM.GetString("IOI_CSV_EXPORT_OPEN_READ_ERROR"), strFileOrg),
									m_RM.GetString("IOI_TITLE_CSV_IMPORT_ERROR"),
									MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				// The directory is the data source and the file is read as a table of it.
				string strCon = "Driver={Microsoft Text Driver (*.txt; *.csv)};Dbq=" + strFilePath;
				string strQuery;

				odbcConnection = new OdbcConnection(strCon.Trim());
				
				odbcConnection.Open();
				strQuery = "select * from [" + strFile + "]";
				odbcAdapter = new OdbcDataAdapter(strQuery, odbcConnection);
					
				// The whole file is loaded into the table "Tags" before any row is looked at.
				odbcAdapter.Fill(set, "Tags");
				odbcConnection.Close();				
				odbcConnection.Dispose();
				
				//****************
				//VERSION CHECK
				//****************
				string strVersion = "Version = RSLogix 5000 v";
				string strPLCVersion = "PLCVersion = v";
				string strFormatVersion = "Version = ROC_ETIP Format v";

				ushort versionFile = 0;
				bool bFromRSLogix = false;
				string	strTemp = null;
				string	lastScopeImported = null;
				
				// Only rows whose first column is "remark" are checked; the external version
				// remark ends the search at once.
				for (int i = 0; i < set.Tables["Tags"].Rows.Count; i++)
				{
					if (set.Tables["Tags"].Rows[i].ItemArray[0].ToString() == "remark")
					{
						strTemp = set.Tables["Tags"].Rows[i].ItemArray[1].ToString();
						int nEnter = strTemp.IndexOf(strVersion);
					
						if (nEnter != -1)
						{
							strTemp = strTemp.Substring(strVersion.Length);
							float fVersionFile = float.Parse(strTemp);
							// "v20.01" gives 20 after truncation.
							versionFile = (ushort)fVersionFile;
							bFromRSLogix = true;
							break;
						}

						nEnter = strTemp.IndexOf(strPLCVersion);
					
						if (nEnter != -1)
						{
							// The own-layout version does not end the loop, so the format remark
							// on another row is still checked.
							strTemp = strTemp.Substring(strPLCVersion.Length);
							float fVersionFile = float.Parse(strTemp);
							versionFile = (ushort)fVersionFile;
							bFromRSLogix = false;
						}

						nEnter = strTemp.IndexOf(strFormatVersion);
					
						if (nEnter != -1)
						{
							strTemp = strTemp.Substring(strFormatVersion.Length);
							float fVersionFile = float.Parse(strTemp);
							// The own exporter writes format 1.00; 2 or more is refused.
							if (fVersionFile >= 2)
							{
								MessageBox.Show(m_RM.GetString("IOI_MSG_IMPORT_MAX"), 
							                	m_RM.GetString("IOI_TITLE_CSV_IMPORT_ERROR"),
							                	MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
					}
				}

				// A file with no recognised version remark is not imported.
				if (versionFile == 0)
				{
					MessageBox.Show(m_RM.GetString("IOI_MSG_CSV_FORMAT_ERROR"), 
									m_RM.GetString("IOI_TITLE_CSV_IMPORT_ERROR"),
									MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				if (!VersionValidation(versionFile))
				{
					return false;
				}
				
				//--------------
				//import tags & subitems
				//--------------
				ArrayList aliasList = new ArrayList();
				ArrayList aliasFailedList = new ArrayList();
				ArrayList tagFailedList = new ArrayList();
				ArrayList tagReplacedList = new ArrayList();
				ArrayList failedStructList = new ArrayList();
				ArrayList failedModules = new ArrayList();
				ArrayList dataTypeReplacedList = new ArrayList();	//For rename/replace DTs
				ArrayList tagOldNames;								//For names of tags
				int tagImportCount = 0, aliasImportCount = 0;
				int DTImportCount = 0;

				m_DriverStorage.GetTagNames(out tagOldNames);
				
				// External layout: column positions come from the header row, not fixed offsets.
				if (bFromRSLogix)
				{
					bool bFound = false;
					int nNameOffSet = -1;
					int nDataTypeOffSet = -1;
					int nScopeOffSet = -1;
					int nSpecifierOffSet = -1;
					int nMaxIndex = 0;
                    
					for (int i = 0; i < set.Tables["Tags"].Rows.Count; i++)
					{
						// The first row starting with TYPE is the header; the offsets of NAME,
						// DATATYPE, SCOPE and SPECIFIER are kept, and nMaxIndex is the highest of
						// them.
						if (set.Tables["Tags"].Rows[i].ItemArray[0].ToString() == "TYPE")
						{
							bFound = true;
							for (int j = 0; j < set.Tables["Tags"].Rows[i].ItemArray.Length; j++)
							{
								string strOrgName = set.Tables["Tags"].Rows[i].ItemArray[j].ToString();
								if (strOrgName == "NAME")
								{
									nNameOffSet = j;
									if (nMaxIndex < nNameOffSet)
									{
										nMaxIndex = nNameOffSet;
									}
								}
								else if (strOrgName == "DATATYPE")
								{
									nDataTypeOffSet = j;
									if (nMaxIndex < nDataTypeOffSet)
									{
										nMaxIndex = nDataTypeOffSet;
									}
								}
								else if (strOrgName == "SCOPE")
								{
									nScopeOffSet = j;
									if (nMaxIndex < nScopeOffSet)
									{
										nMaxIndex = nScopeOffSet;
									}
								}
								else if (strOrgName == "SPECIFIER")
								{
									nSpecifierOffSet = j;
									if (nMaxIndex < nSpecifierOffSet)
									{
										nMaxIndex = nSpecifierOffSet;
									}
								}		
							}
							break;
						}
					}

					// Without the header or any of the four columns, the summary is shown with
					// nothing imported and the method still returns true.
					if (!bFound || nNameOffSet == -1 || nDataTypeOffSet == -1
						|| nScopeOffSet == -1 || nSpecifierOffSet == -1)
					{
						AnalyzeImportResult(failedStructList, tagFailedList, aliasFailedList, failedModules,
							dataTypeReplacedList, tagReplacedList, 0, tagImportCount, aliasImportCount,
							0, strFileOrg, true, lastScopeImported);
						return true;
					}
					
					for (int i = 0; i < set.Tables["Tags"].Rows.Count; i++)
					{
						// Rows too short to hold every needed column are ignored.
						if ((set.Tables["Tags"].Rows[i].ItemArray.Length > nMaxIndex) 
							&& (set.Tables["Tags"].Rows[i].ItemArray[0].ToString() == "TAG"))
						{
							ushort	scopeIndex = 0;
							object	objScope = set.Tables["Tags"].Rows[i].ItemArray[nScopeOffSet];
							bool	bReady = true;

							// An empty scope cell means the controller scope 0; any named scope is
							// skipped in controller-only mode.
							if (!(objScope is System.DBNull))
							{
								if (bImportControllerOnly)
								{
									continue;
								}

								string strScopeName = objScope.ToString();
								if (strScopeName.IndexOf(":") != -1)
								{
									// If found :, this is a multi dimensional tag
									// The default logix designer write both out for
									// a multi dimensional alias tag. We just skip
									continue;
								}
								// The storage turns the scope name into an index and may record
								// the last accepted scope when the limit is reached.
								scopeIndex = m_DriverStorage.GetProgramScopeIndex(strScopeName, ref lastScopeImported);
								if (scopeIndex == 0)
								{
									// This is wrong scope or the X.XXX format is wrong
									bReady = false;
								}
							}
							if (bReady)
							{
								// Tag rows from this layout go through the internal-name check by
								// passing true for the external source.
								if (ImportTag(set.Tables["Tags"].Rows[i].ItemArray[nNameOffSet].ToString(),
									set.Tables["Tags"].Rows[i].ItemArray[nDataTypeOffSet].ToString(),
									scopeIndex, tagFailedList, tagReplacedList, range, true, false))
								{
									tagImportCount++;
								}
							}
						}
					}

					for (int i = 0; i < set.Tables["Tags"].Rows.Count; i++)
					{
						if ((set.Tables["Tags"].Rows[i].ItemArray.Length > nMaxIndex) 
							&& (set.Tables["Tags"].Rows[i].ItemArray[0].ToString() == "ALIAS"))
						{
							ushort scopeIndex = 0;
							object objScope = set.Tables["Tags"].Rows[i].ItemArray[nScopeOffSet];
							bool bReady = true;

							if (!(objScope is System.DBNull))
							{
								if (bImportControllerOnly)
								{
									continue;
								}

								string strScopeName = objScope.ToString();
								if (strScopeName.IndexOf(":") != -1)
								{
									// If found :, this is a multi dimensional tag
									// The default logix designer write both out for
									// a multi dimensional alias tag. We just skip
									continue;
								}

								scopeIndex = m_DriverStorage.GetProgramScopeIndex(objScope.ToString(), ref lastScopeImported);
								if (scopeIndex == 0)
								{
									// This is wrong scope or the X.XXX format is wrong
									bReady = false;
								}
							}
							if (bReady)
							{
								// Queued as the alias name, target specifier and scope triple that
								// ImportAliasList expects.
								aliasList.Add(set.Tables["Tags"].Rows[i].ItemArray[nNameOffSet].ToString());
								aliasList.Add(set.Tables["Tags"].Rows[i].ItemArray[nSpecifierOffSet].ToString());
								aliasList.Add(scopeIndex.ToString());
							}
						}
					}
				}
				else
				{
					// Own layout: column 1 is the scope or structure name, column 2 the tag or
					// member name, column 3 the type.
					ArrayList dataTypeLine = null;
					Hashtable invalidDataType = new Hashtable(47);
					bool bCheckUnsupported = true;
					ArrayList dataTypeOldNames;

					m_DriverStorage.GetDataTypeNames(out dataTypeOldNames);
					for (int i = 0; i < set.Tables["Tags"].Rows.Count; i++)
					{
						if (set.Tables["Tags"].Rows[i].ItemArray[0].ToString() == "ENTRY")
						{
							string	strDataName = set.Tables["Tags"].Rows[i].ItemArray[1].ToString();
							string	strMember = set.Tables["Tags"].Rows[i].ItemArray[2].ToString();
							string	strMemberType = set.Tables["Tags"].Rows[i].ItemArray[3].ToString();
							
							// Consecutive ENTRY rows with the same structure name build one list,
							// and a new name imports the finished one. Example: Recipe/A/DINT,
							// Recipe/B/REAL, Mix/C/Recipe imports [Recipe, A, DINT, B, REAL] at
							// the third row and starts [Mix, C, Recipe].
							if (dataTypeLine != null)
							{
								if ((dataTypeLine[0] as string) != strDataName)
								{
									ImportDataType(dataTypeLine, dataTypeReplacedList, failedStructList, dataTypeOldNames, 
										invalidDataType, range, false, ref DTImportCount);
									dataTypeLine = new ArrayList();
									dataTypeLine.Add(strDataName);
									dataTypeLine.Add(strMember);
									dataTypeLine.Add(strMemberType);
								}
								else
								{
									dataTypeLine.Add(strMember);
									dataTypeLine.Add(strMemberType);
								}
							}
							else
							{
								dataTypeLine = new ArrayList();
								dataTypeLine.Add(strDataName);
								dataTypeLine.Add(strMember);
								dataTypeLine.Add(strMemberType);
							}
						}
						else
						{
							bool bIsAlias;

							if (set.Tables["Tags"].Rows[i].ItemArray[0].ToString() == "TAG")
							{
								bIsAlias = false;
							}
							else if (set.Tables["Tags"].Rows[i].ItemArray[0].ToString() == "ALIAS")
							{
								bIsAlias = true;
							}
							else
							{
								continue;
							}

							// The first TAG or ALIAS row imports the last open structure and
							// retries failures once, so all types exist before any tag is added.
							if (bCheckUnsupported)
							{
								if (dataTypeLine != null)
								{
									ImportDataType(dataTypeLine, dataTypeReplacedList, failedStructList, dataTypeOldNames,
										invalidDataType, range, false, ref DTImportCount);
									dataTypeLine = null;
								}
								failedStructList = RetryFailedDatatType(failedStructList, invalidDataType, false, ref DTImportCount);
								bCheckUnsupported = false;
							}

							ushort	scopeIndex = 0;
							// An empty scope cell means the controller scope.
							object	objScope = set.Tables["Tags"].Rows[i].ItemArray[1];
							bool	bReady = true;

							if (!(objScope is System.DBNull))
							{
								if (bImportControllerOnly)
								{
									continue;
								}
								scopeIndex = m_DriverStorage.GetProgramScopeIndex(objScope.ToString(), ref lastScopeImported);
								if (scopeIndex == 0)
								{
									// This is wrong scope or the X.XXX format is wrong
									bReady = false;
								}
							}
							// Own-layout aliases carry their data type in the file and are
							// imported at once, not queued.
							if (bReady
								&& ImportTag(set.Tables["Tags"].Rows[i].ItemArray[2].ToString(),
											set.Tables["Tags"].Rows[i].ItemArray[3].ToString(),
											scopeIndex, tagFailedList, tagReplacedList, range, false, bIsAlias))
							{
								tagImportCount++;
							}
						}
					}
				}
				
				// Only the external layout fills aliasList.
				if (aliasList.Count != 0)
				{
					aliasImportCount += ImportAliasList(aliasList, aliasFailedList, tagFailedList, tagReplacedList, bFromRSLogix, range);
				}

				// Runs only when structures were replaced and tag names existed before the import.
				if (dataTypeReplacedList.Count != 0 && tagOldNames != null)
				{
					m_DriverStorage.CollectRelatedTag(tagReplacedList, dataTypeReplacedList, tagOldNames);
				}

				AnalyzeImportResult(failedStructList, tagFailedList, aliasFailedList, failedModules,
					dataTypeReplacedList, tagReplacedList, DTImportCount, tagImportCount,
					aliasImportCount, 0, strFileOrg, true, lastScopeImported);
				
			}
			catch (System.Exception e)
			{
				// a failed Open or Fill leaves the connection to close here
				if (odbcConnection != null)
					odbcConnection.Dispose();
				System.Windows.Forms.MessageBox.Show(m_RM.GetString("IOI_MSG_CSV_FILE_ERROR")
									+ e.Message, m_RM.GetString("IOI_TITLE_CSV_IMPORT_ERROR"),
									MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Adds or replaces one tag and returns true when it was stored. A tag rejected by the
		/// range returns false without a failure entry; a bad type, an internal type name from the
		/// external format, or an unknown type adds the triple name, type, scope to tagFailedList.
		/// An existing tag is deleted and the new one added; when its name with dimensions or its
		/// type name differs, it is recorded once in tagReplacedList as name and scope.
		/// </summary>
		private bool ImportTag(string strTagName, string strDataType, ushort scopeIndex, ArrayList tagFailedList, ArrayList tagReplacedList,
								IMPORT_DATA_RANGE range, bool bFromRSLogix, bool bIsAlias)
		{
			string	strBaseType;

			TagEntry tagImported = new TagEntry();
			tagImported.Name = strTagName;
			tagImported.ScopeIndex = scopeIndex;

			if (bIsAlias)
			{
				tagImported.IsAlias = true;
			}

			// Example key: scope 1 and "Motor" give "0001!MOTOR".
			string		key = scopeIndex.ToString("X4") + "!" + tagImported.Name.ToUpper();
			int			nIndex = m_DriverStorage.GetTagIndex(key);

			// NEW skips tags that already exist, EXISTING skips new ones.
			if (nIndex != -1)
			{
				if (range == IMPORT_DATA_RANGE.NEW)
				{
					return false;
				}
			}
			else if (range == IMPORT_DATA_RANGE.EXISTING)
			{
				return false;
			}

			// Splits "DINT[10]" into the base type, returned in strBaseType, and the array
			// size stored on the tag.
			if (!tagImported.ParseDataTypeArray(strDataType, out strBaseType))
			{
				// A failure triple: name, type text, decimal scope.
				tagFailedList.Add(tagImported.Name);
				tagFailedList.Add(strBaseType);
				tagFailedList.Add(scopeIndex.ToString());
				return false;
			}

			// Aliases skip this check; their type comes from the target.
			if (bFromRSLogix && !bIsAlias && CheckInternalDTName(strBaseType))
			{
				tagFailedList.Add(tagImported.Name);
				tagFailedList.Add(strBaseType);
				tagFailedList.Add(scopeIndex.ToString());
				return false;
			}

			uint	usDataType;
			// Turns the base type name into the storage's data type index.
			if (!m_DriverStorage.ConfirmDataType(strBaseType, out usDataType))
			{
				tagFailedList.Add(strTagName);
				tagFailedList.Add(strBaseType);
				tagFailedList.Add(scopeIndex.ToString());
				return false;
			}

			// This happens after the index lookup, so it only affects the name compared with the
			// old tag's type below.
			if (bFromRSLogix && (strBaseType == "LINT"))
			{
				strBaseType = "LINT_TC";
			}

			tagImported.DataType = (ushort)usDataType;

			if (nIndex != -1)
			{
				TagEntry		tagOld = m_DriverStorage.GetTag(nIndex);
				DataTypeEntry	dtOld = m_DriverStorage.GetDataType(tagOld.DataType);

				// Example: old "Count" as DINT replaced by "Count" as REAL counts as replaced; an
				// identical tag does not.
				if ((tagImported.NameWithArray != tagOld.NameWithArray) || (strBaseType != dtOld.Name))
				{
					// Checking the name keeps one tag from being listed twice when it is replaced
					// again.
					if (!tagReplacedList.Contains(tagOld.Name))
					{
						tagReplacedList.Add(tagOld.Name);
						tagReplacedList.Add(scopeIndex.ToString());
					}
				}

				// The old entry goes by index before the new one is added, so the key is never
				// present twice.
				m_DriverStorage.DeleteTag((ushort)nIndex);
			}
			m_DriverStorage.AddTag(tagImported);
			return true;
		}
		#endregion

		#region Utility
		/// <summary>
		/// Selects the combo item whose ListBoxItem.Index equals dataTypeIndex and leaves the
		/// selection alone when none matches. Used on cboFilter, where a changed selection runs
		/// cboFilter_SelectedIndexChanged and rebuilds the list.
		/// </summary>
		public static void SelectDataTypeInCombo(int dataTypeIndex, ComboBox combo)
		{
			ListBoxItem	item = null;
			
			for (int i = 0; i < combo.Items.Count; i++)
			{
				item = (ListBoxItem)combo.Items[i];
				if (dataTypeIndex == item.Index)
				{
    				combo.SelectedIndex = i;
    				return;
    			}
    		}
		}

		/// <summary>
		/// Returns the display rows, indented four spaces, for the tags of one scope, and appends
		/// their keys to m_ListTag in the same order; the caller must add the rows right after its
		/// header so rows and keys stay aligned. A collapsed scope gives no rows. With a custom
		/// filter, a tag is kept only when its upper-case name starts with strFilter: "MO" keeps
		/// "MOTOR1" and drops "PUMP_MO". Otherwise the data type chosen in the combo filters,
		/// unless it is "All".
		/// </summary>
		private ArrayList CreateTagNode(ushort scopeIndex, string strFilter)
		{
			ArrayList	tagRows = new ArrayList();

			int			filter = FILTER_ALL;
			// The combo's data type choice is read only when no text filter is active.
			if (!m_bCustomFilter)
			{
				ListBoxItem	flt = (ListBoxItem)cboFilter.SelectedItem;
				if (flt != null)
				{
					filter = flt.Index;
				}
			}

			// The cast needs a slot for this scope index, which UpdateTagCount provides.
			if ((bool)m_ScopeExpandList[scopeIndex])
			{
				for (int i = 0; i < m_DriverStorage.TagCount; i++)
				{
					TagEntry tag = m_DriverStorage.GetTag(i);
					if (tag.ScopeIndex == scopeIndex)
					{
						if (m_bCustomFilter)
						{
							// An empty text filter keeps every tag.
							if (strFilter != null && strFilter != "")
							{
								if (tag.Name.ToUpper().IndexOf(strFilter) != 0)
								{
									continue;
								}
							}
						}
						else
						{
							if (filter != FILTER_ALL && tag.DataType != filter)
							{
								continue;
							}
						}

						m_DriverStorage.GetTagLeafCount(tag);
						tagRows.Add("    " + tag.NameWithArray);
						// Same key format as SelectTagItem and ImportTag.
						m_ListTag.Add(tag.ScopeIndex.ToString("X4") + "!" + tag.Name.ToUpper());
					}
				}
			}
			return tagRows;
		}
		
		/// <summary>
		/// Refills the list for the current mode, filter and scope choice. In data type mode the
		/// storage fills it directly. In tag mode m_ListTag and the rows are rebuilt side by side:
		/// the controller header and tags when "All" or "Controller" is chosen, then each program
		/// header and its tags when "All", "All Programs" or that program is chosen. Afterwards the
		/// horizontal scroll extent is widened to fit the widest row and the status updated.
		/// </summary>
		private void UpdateList()
		{
			string	strFilter = null;

			if (m_bCustomFilter)
			{
				strFilter = cboFilter.Text.ToUpper();
			}

			if (m_bDataTypeMode)
			{
				// The Items collection can only be changed while no DataSource is set.
				lbEntryList.DataSource = null;
				
				lbEntryList.Items.Clear();
				m_DriverStorage.PopulateControlWithDataTypes(lbEntryList.Items, strFilter);
				lbEntryList.SelectedIndex = -1;
			}
			else
			{
				// Keys and rows are cleared together so they stay index-aligned.
				m_ListTag.Clear();
				lbEntryList.Items.Clear();
				ArrayList tagRows;
				// Combo index 0 is "All" and 1 is "Controller".
				if (cmbScope.SelectedIndex <= 1)
				{
					m_ListTag.Add("0!!!");
					lbEntryList.Items.Add("Controller");
					tagRows = CreateTagNode(0, strFilter);
					if (tagRows.Count > 0)
					{
						lbEntryList.Items.AddRange(tagRows.ToArray());
					}
				}
				if (m_DriverStorage.ScopeCount > 0)
				{
					ushort scopeIndex = 1;
					Scope scope = m_DriverStorage.ScopeList[0] as Scope;
					// Show all programs for "All" (index 0) or "All Programs" (the last item);
					// combo item k+1 stands for scope index k.
					bool bShowAll = (cmbScope.SelectedIndex == 0) 
									|| (cmbScope.SelectedIndex == (cmbScope.Items.Count - 1));
					foreach (string name in scope.Names)
					{
						if (bShowAll || (cmbScope.SelectedIndex - 1 == scopeIndex))
						{
							// Header key in decimal: scope 3 gives "3!!!".
							m_ListTag.Add(string.Format("{0}!!!", scopeIndex));
							lbEntryList.Items.Add("PRG:" + name);
							tagRows = CreateTagNode(scopeIndex, strFilter);
							if (tagRows.Count > 0)
							{
								lbEntryList.Items.AddRange(tagRows.ToArray());
							}
						}
						scopeIndex++;
					}
				}
			}
			int		nWidth = lbEntryList.Width;
			int		nMaxWidth = 0;

			// The widest row decides the scroll extent, with 10 pixels extra.
			using (Graphics g = lbEntryList.CreateGraphics())
			{
				for (int i = 0; i < lbEntryList.Items.Count; i++)
				{
					int nTextWidth = (int)g.MeasureString(lbEntryList.Items[i].ToString(),
															lbEntryList.Font).Width;
					if (nMaxWidth < nTextWidth)
					{
						nMaxWidth = nTextWidth;
					}
				}
				nMaxWidth += 10;

				// The extent is only set when the text is wider than the list.
				if (nMaxWidth > nWidth)
				{
					lbEntryList.HorizontalExtent = nMaxWidth;
				}
				UpdateStatus();
			}
		}

		/// <summary>
		/// Writes the status lines. In data type mode they show the row count and selection count.
		/// In tag mode, "All" or a text filter shows the storage's tag total and the selected tag
		/// rows, and a type filter shows the visible tag rows, the filter text and the selected tag
		/// rows. lblStats shows the tag count against the storage's maximum.
		/// </summary>
		private void UpdateStatus()
		{
			if (m_bDataTypeMode)
			{
				lblStatus.Text = string.Format(m_RM.GetString("DATA_TYPES_STATUS")
												,lbEntryList.Items.Count.ToString()
												,lbEntryList.SelectedItems.Count);
			}
			else
			{
				ListBoxItem fltItem = (ListBoxItem)cboFilter.SelectedItem;

				// Header rows are left out of every tag count.
				if ((fltItem != null && fltItem.Index == FILTER_ALL) || m_bCustomFilter)
				{
					lblStatus.Text = string.Format(m_RM.GetString("ALL_TAGS_STATUS")
													,m_DriverStorage.TagCount
													,GetNonRootSelectedItemCount());
				}
				else
				{
					lblStatus.Text = string.Format(m_RM.GetString("FILTER_STATUS")
													,GetNonRootItemCount()
													,cboFilter.Text
													,GetNonRootSelectedItemCount());
				}
			}

			lblStats.Text = string.Format(m_RM.GetString("TAG_DATA_STATS_MSG")
				, m_DriverStorage.GetTagCount()
				, m_DriverStorage.MaxTagCount);
		}

		/// <summary>
		/// Counts selected rows whose key is a tag key; only meaningful in tag mode, where
		/// m_ListTag mirrors the rows.
		/// </summary>
		private int GetNonRootSelectedItemCount()
		{
			int	count = 0;
			string key;
			foreach (int index in lbEntryList.SelectedIndices)
			{
				key = m_ListTag[index] as string;
				if (key.IndexOf("!!!") == -1)
				{
					count++;
				}
			}
			return count;
		}
		/// <summary>
		/// Counts all visible tag rows by the same header test.
		/// </summary>
		private int GetNonRootItemCount()
		{
			int	count = 0;
			foreach (string key in m_ListTag)
			{
				if (key.IndexOf("!!!") == -1)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Refills the filter combo with "All" first and, in tag mode, every data type. Then it
		/// clears the list selection and selects "All", which can rebuild the list through
		/// cboFilter_SelectedIndexChanged.
		/// </summary>
		private void UpdateFilters()
		{
			cboFilter.Items.Clear();
			cboFilter.Items.Add(new ListBoxItem("All", FILTER_ALL));
			
			// In data type mode the combo keeps only "All" and is mainly used as a text filter.
			if (!m_bDataTypeMode)
			{
				m_DriverStorage.PopulateControlWithDataTypes(cboFilter.Items, null);
				DriverStorage.AdjustComboBoxWidth(cboFilter);
			}

			lbEntryList.SelectedIndex = -1;
			SelectDataTypeInCombo(FILTER_ALL, cboFilter);
		}
		#endregion

		#region UI Events
		// This method adjust the UI based on selection
		private void lbEntryList_SelectedIndexChanged(object sender, System.EventArgs e)
		{		
			AdjustAfterSelection();			
		}

		/// <summary>
		/// Enables Edit, Delete and View for the current selection. In data type mode: Edit needs
		/// editing enabled and one user type that is not predefined; Delete needs editing enabled
		/// and a selection that is not a single base type; View needs one selected type that has
		/// members. In tag mode only tag rows count, so a header alone disables all three: Edit and
		/// View need exactly one tag row, and Delete needs at least one, with editing enabled.
		/// </summary>
		private void AdjustAfterSelection()
		{
			SELECTION_MODE trueSel = SELECTION_MODE.NONE;
			if (lbEntryList.SelectedItems.Count == 1)
			{
				trueSel = SELECTION_MODE.SINGLE;
			}
			else if (lbEntryList.SelectedItems.Count > 1)
			{
				trueSel = SELECTION_MODE.MULTI;
			}

			// No selection disables all three buttons.
			if (lbEntryList.SelectedIndex == -1)
			{
				btEdit.Enabled = false;
				btDelete.Enabled = false;
				btView.Enabled = false;
			}
			else if (m_bDataTypeMode)
			{
				ushort	usDataTypeIndex = (ushort)((ListBoxItem)lbEntryList.Items[lbEntryList.SelectedIndex]).Index;

				btEdit.Enabled = ((m_bEnableEdit == true)
								&& (trueSel == SELECTION_MODE.SINGLE)
								&& (usDataTypeIndex >= m_DriverStorage.BaseTypeCount));
				btDelete.Enabled = ((m_bEnableEdit == true)
									&& (trueSel != SELECTION_MODE.NONE));
				
				// One base type alone cannot be deleted; in a multiple selection base types are
				// left to DeleteDataTypes.
				if ((m_bEnableEdit == false)
					|| (trueSel == SELECTION_MODE.SINGLE && usDataTypeIndex < m_DriverStorage.BaseTypeCount))
				{
					// Can't delete one single selection is a non_deletable item
					btDelete.Enabled = false;
				}
				btView.Enabled = (trueSel == SELECTION_MODE.SINGLE);

				if ((m_bEnableEdit == false)
					|| (trueSel == SELECTION_MODE.SINGLE && m_DriverStorage.IsPredefined(lbEntryList.SelectedItem.ToString())))
				{
					// It is a predifined datatype
					btEdit.Enabled = false;
				}

				// Check for no subitem type like DI, or MOTION
				ListBoxItem	dataTypeItem = (ListBoxItem)lbEntryList.SelectedItem;
				// Types without members, such as base types, have nothing to view.
				if ((dataTypeItem == null) || (m_DriverStorage.GetDataType(dataTypeItem.Index).SubItems.Count == 0))
				{
					btView.Enabled = false;
				}
			}
			else
			{
				// Example: a header and two tags selected gives 2, so only Delete is enabled.
				int		nSelectCount = GetNonRootSelectedItemCount();
				
				btEdit.Enabled = ((m_bEnableEdit == true) && (nSelectCount == 1));
				btDelete.Enabled = ((m_bEnableEdit == true) && (nSelectCount != 0));
				btView.Enabled = (nSelectCount == 1);
			}
			UpdateStatus();
		}

		/// <summary>
		/// Choosing an item in the filter combo ends any text filtering and rebuilds the list. Data
		/// type mode stays on only if it was already on and an item is selected; otherwise the form
		/// is in tag mode. The title follows the mode.
		/// </summary>
		private void cboFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListBoxItem dataFilter = (ListBoxItem)cboFilter.SelectedItem;

			// Setting the flag to true here keeps it as it was.
			if ((dataFilter != null) && m_bDataTypeMode)
			{
				m_bDataTypeMode = true;
				Text = m_RM.GetString("STRUCTURE_TITLE");
			}
			else
			{
				m_bDataTypeMode = false;
				Text = m_RM.GetString("TAG_TITLE");
			}
			// A choice from the list replaces any typed prefix filter and restores the filter
			// label.
			m_bCustomFilter = false;
			lblFilter.Text = m_RM.GetString("FILTER_LABEL");
			UpdateList();
			AdjustAfterSelection();
		}

		/// <summary>
		/// Typing in the filter combo turns the next text change into a prefix filter.
		/// </summary>
		private void cboFilter_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			m_bCustomFilter = true;
		}

		/// <summary>
		/// A text change after a key press rebuilds the list once with the typed prefix, selects
		/// the first row in data type mode, and clears the flag; text set by the program alone does
		/// not rebuild.
		/// </summary>
		private void cboFilter_TextChanged(object sender, System.EventArgs e)
		{
			if (m_bCustomFilter)
			{
				UpdateList();
				if (m_bDataTypeMode && (lbEntryList.Items.Count > 0))
				{
					// Selecting the first match in data type mode lets Edit and View act on it
					// straight away.
					lbEntryList.SelectedIndex = 0;
				}
				m_bCustomFilter = false;
			}
			AdjustAfterSelection();
		}
	
		/// <summary>
		/// Owner-draws each row. In data type mode base types are drawn dim, and types in use
		/// darker, lighter again when selected. In tag mode header rows are drawn in bold.
		/// </summary>
		private void lbEntryList_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			//Draw the background and focus rectangle (if the item has the focus)
			e.DrawBackground();
			e.DrawFocusRectangle();
			
			// The list can ask for rows outside its items, such as -1 for an empty list; only the
			// background and focus are drawn then.
			if (e.Index < 0 || e.Index >= lbEntryList.Items.Count)
			{
				return;
			}

			Brush	displayColor = SystemBrushes.WindowText;
			
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				displayColor = SystemBrushes.HighlightText;
			}

			Font	font = lbEntryList.Font;

			// Row colour depends on the kind of type at this index.
			if (m_bDataTypeMode)
			{
				ushort	usDataTypeIndex = (ushort)((ListBoxItem)lbEntryList.Items[e.Index]).Index;
				
				if (usDataTypeIndex < m_DriverStorage.BaseTypeCount)
				{
					displayColor = SystemBrushes.ControlDark;
				}
				else if (m_DriverStorage.IsDataTypeInUse(usDataTypeIndex))
				{
					displayColor = SystemBrushes.ControlDarkDark;
					if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					{
						displayColor = SystemBrushes.ControlDark;
					}
				}
			}
			else
			{
				// The key of this row tells a header from a tag.
				string key = m_ListTag[e.Index] as string;
				int nEnter = key.IndexOf("!!!");
				if (nEnter != -1)
				{
					// A new bold Font is made for each header row drawn, and disposed after it.
					font = new Font(font, FontStyle.Bold);
				}
			}
			
			e.Graphics.DrawString(lbEntryList.Items[e.Index].ToString(), font,
									displayColor,
									e.Bounds);			
			if (font != lbEntryList.Font)
				font.Dispose();
		}

		/// <summary>
		/// Double-click in data type mode: predefined, base and in-use types only open the viewer,
		/// and only when they have members; other types are edited. In tag mode a header row
		/// expands or collapses its scope when it has tags, and the same header is selected again
		/// after the rebuild; a tag row is edited.
		/// </summary>
		private void lbEntryList_DoubleClick(object sender, System.EventArgs e)
		{
			if (m_bDataTypeMode)
			{
				ListBoxItem	dataTypeItem = (ListBoxItem)lbEntryList.SelectedItem;
				// These types are not editable, so a double-click never reaches the editor for
				// them.
				if (dataTypeItem != null  
					&& (m_DriverStorage.IsPredefined(dataTypeItem.ToString())
					|| (dataTypeItem.Index < m_DriverStorage.BaseTypeCount)
					|| m_DriverStorage.IsDataTypeInUse((ushort)dataTypeItem.Index)))
				{
					if (m_DriverStorage.GetDataType((ushort)dataTypeItem.Index).SubItems.Count > 0)
					{
						btViewClick(sender, e);
					}
					return;
				}
			}
			else
			{
				if (lbEntryList.SelectedIndex == -1)
				{
					return;
				}
				string key = m_ListTag[lbEntryList.SelectedIndex] as string;
				int nEnter = key.IndexOf("!!!");	// Check for root item
				if (nEnter != -1)
				{
					// This is a root item
					int scopeIndex = int.Parse(key.Substring(0, nEnter));
					// The number before "!!!" is the decimal scope index: "3!!!" gives 3.
					if ((int)(m_ScopeTagCountList[scopeIndex]) == 0)
					{
						// Can't expand scopes that is empty
						return;
					}
					// Flipping the flag makes the next rebuild include or leave out that scope's
					// tags.
					bool bExpand = (bool)m_ScopeExpandList[scopeIndex];
					// Change its value
					m_ScopeExpandList[scopeIndex] = !bExpand;
					string currentItem = lbEntryList.SelectedItem.ToString();
					// re-draw
					UpdateList();
					// Rows move after the rebuild, so the header is found again by its text.
					lbEntryList.SelectedIndex = lbEntryList.FindString(currentItem);
					return;
				}
			}
			// Both modes use the same Edit path for everything not handled above.
			btEditClick(sender, e);
		}
		/// <summary>
		/// Switches to tag mode, turning the scope controls back on and refilling filters and list;
		/// a click while already in tag mode does nothing.
		/// </summary>
		private void radioTag_Click(object sender, System.EventArgs e)
		{
			if (!m_bDataTypeMode)
				return;

			m_bDataTypeMode = false;
			lblScope.Enabled = true;
			cmbScope.Enabled = true;
			Text = m_RM.GetString("TAG_TITLE");

			UpdateFilters();
			UpdateList();
			AdjustAfterSelection();
		}

		/// <summary>
		/// Switches to data type mode; scopes do not apply to data types, so the scope controls are
		/// disabled.
		/// </summary>
		private void radioDataType_Click(object sender, System.EventArgs e)
		{
			if (m_bDataTypeMode)
				return;

			m_bDataTypeMode = true;
			lblScope.Enabled = false;
			cmbScope.Enabled = false;
			Text = m_RM.GetString("STRUCTURE_TITLE");

			UpdateFilters();
			UpdateList();
			AdjustAfterSelection();
		}


		#region PLCVersion Functions
		/// <summary>
		/// Maps the version combo to a version number: item 0 is 13, 1 is 15 and 2 is 16; no
		/// selection gives 0.
		/// </summary>
		private ushort GetVersionValue()
		{
			ushort usVersion = 0;
			switch (cmbVer.SelectedIndex)
			{
				case 0:
					usVersion = 13;
					break;
				case 1:
					usVersion = 15;	//v14 is no different than v15, skip 14
					break;
				case 2:
					usVersion = 16;
					break;
			}
			return usVersion;
		}

		/// <summary>
		/// True for the four internal type names; imports from the external format refuse them as
		/// tag types and structure names, and exportRSLogix5KCSV writes them under their public
		/// names.
		/// </summary>
		private bool CheckInternalDTName(string strDTName)
		{
			if (strDTName == "LINT_D" || strDTName == "LINT_TC" 
				|| strDTName == "STRING_LEGACY" || strDTName == "MESSAGE_LEGACY")
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// The inverse of GetVersionValue; any version other than 13, 15 or 16 selects item 0.
		/// </summary>
		private void SetVersionCombo(ushort usValue)
		{
			int nSelect = 0;
			switch (usValue)
			{
				case 13:
					nSelect = 0;
					break;
				case 15:
					nSelect = 1;
					break;
				case 16:
					nSelect = 2;
					break;
			}
			cmbVer.SelectedIndex = nSelect;
		}
		#endregion

		/// <summary>
		/// Set while the version handler runs, so the SetVersionCombo calls inside it, which change
		/// the index again, return at once.
		/// </summary>
		private bool bInChanging = false;
		/// <summary>
		/// Changes the storage's PLC version after confirmation. A choice equal to the current
		/// version does nothing; a higher or lower one needs a Yes, and No puts the combo back. On
		/// Yes the storage takes the new version, the predefined types are rebuilt for it and the
		/// storage adjusts its predefined types from the old version, then filters and list are
		/// refreshed.
		/// </summary>
		private void cmbVer_SelectedIndexChanged(object sender, System.EventArgs e)
		{

      		//*************************
			// PLC Version Modificatoin
			// cause by add/remove datatype
			//*************************

			if (bInChanging)
			{
				return;
			}

			bInChanging = true;
			// usVersionOld is filled only once the change is confirmed.
			ushort usVersionNew = GetVersionValue(), usVersionOld = 0;
			
			// If nothing changed, we don't process
			if (usVersionNew == m_DriverStorage.PLCVersion)
			{
				bInChanging = false;
				return;
			}

			if (usVersionNew > m_DriverStorage.PLCVersion)
			{
				if (System.Windows.Forms.MessageBox.Show(m_RM.GetString("IOI_MSG_SWITCH_TO_HIGH")
									, m_RM.GetString("IOI_TITLE_SWITCH_PLCVERSION"),
									MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
				{
					// Resets the combo to the stored version; the guard stops this from
					// re-entering the handler.
					SetVersionCombo(m_DriverStorage.PLCVersion);
					bInChanging = false;
					return;
				}
			}
			else if (usVersionNew < m_DriverStorage.PLCVersion)
			{
				if (System.Windows.Forms.MessageBox.Show(m_RM.GetString("IOI_MSG_SWITCH_TO_LOW")
									, m_RM.GetString("IOI_TITLE_SWITCH_PLCVERSION"),
									MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
				{
					SetVersionCombo(m_DriverStorage.PLCVersion);
					bInChanging = false;
					return;
				}
			}
			// The old version is kept for AdjustPreDefines.
			usVersionOld = m_DriverStorage.PLCVersion;
			
			m_DriverStorage.PLCVersion = usVersionNew;
			// A static call, built for the new version before the storage adjusts to it.
			DriverStorage.BuildPredefinedDT(usVersionNew);
			m_DriverStorage.AdjustPreDefines(usVersionOld, true);
			UpdateFilters();
			UpdateList();
			btOK.Focus();
			bInChanging = false;
			AdjustAfterSelection();
		}

		private void cmbScope_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateList();
			UpdateStatus();
			AdjustAfterSelection();
		}

		/// <summary>
		/// Sets the list tooltip in tag mode. Over a tag row with the "All" filter it shows the
		/// data type and, for more than one leaf, the size; with a type filter it shows only the
		/// size, and only when greater than 1. Over headers or empty space the text is empty. A
		/// non-empty tooltip for the same row and text is not reassigned.
		/// </summary>
		private void lbEntryList_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			string		strMsg = "";
			ListBoxItem	flt = (ListBoxItem)cboFilter.SelectedItem;
			int			nIndex;
			TagEntry	tag;
			uint		nCount;

			// In data type mode, or with no filter item selected, the tooltip is left as it is.
			if (flt != null && !m_bDataTypeMode)
			{
				nIndex = lbEntryList.IndexFromPoint(e.X, e.Y);

				if (nIndex != -1)
				{
					// The bottom check keeps the blank area under the last row from showing that
					// row's tip.
					Rectangle	rBottomItem = lbEntryList.GetItemRectangle(lbEntryList.Items.Count - 1);
					if (e.Y < rBottomItem.Bottom)
					{
						string key = m_ListTag[nIndex] as string;
						if (key.IndexOf("!!!") == -1)
						{
							tag = m_DriverStorage.GetTag(key);
							nCount = m_DriverStorage.GetTagLeafCount(tag);
							if (flt.Index == FILTER_ALL)
							{
								strMsg = m_RM.GetString("TIP_DATATYPE") + m_DriverStorage.DataTypeName(tag.DataType);
								if (nCount > 1)
								{
									strMsg += "; " + m_RM.GetString("TIP_TAGSIZE") + nCount.ToString();
								}
							}
							else if (nCount > 1)
							{
								strMsg = m_RM.GetString("TIP_TAGSIZE") + nCount.ToString();
							}
						}
					}
				}

				// An empty text is always reassigned, so leaving a tag row clears its tip.
				if (strMsg != "" && strMsg == m_StrToolTip && nIndex == m_ToolTipIndex)
				{
					return;
				}
				m_StrToolTip = strMsg;
				m_ToolTipIndex = nIndex;
				ttTagInformation.SetToolTip(lbEntryList, strMsg);
			}
		}
		#endregion

		/// <summary>
		/// Runs an interactive import: CheckTagCount must pass first, then a file is chosen in an
		/// OpenFileDialog that carries an OFDPanelEx panel for the range and the controller-only
		/// option. After a successful import the storage size is passed to CheckEXTFileSize and the
		/// storage is marked CHANGED.
		/// </summary>
		private void btImport_Click(object sender, System.EventArgs e)
		{
			if (!m_DriverStorage.CheckTagCount())
			{
				return;
			}

			// The panel's Range and ImportControllerOnly are read after the dialog closes.
			OFDPanelEx panel = new OFDPanelEx(true);
			OpenFileDialog dialog = new OpenFileDialog(this, "", "", m_RM.GetString("ImportFileDialog.Filter"), m_RM.GetString("ImportFileDialog.Title"), panel);
			if (!dialog.Show())
			{
				return;
			}
			if (ImportFile(dialog.SelectedPath, panel.Range, panel.ImportControllerOnly))
			{
				// check the import data, expand if necessary
				m_EXTFile.CheckEXTFileSize(m_DriverStorage.Model, m_DriverStorage.CalculateByteLength());
				// Only a successful import marks a change; a failed one may still have altered the
				// storage.
				m_Changed = IOI_CHANGED_VALUE.CHANGED;
			}
		}

		/// <summary>
		/// Writes the external CSV layout that ImportCSV recognises by its version remark. The
		/// remarks hold a date in the invariant culture, the version as "v{PLCVersion}.00" and the
		/// owner and organisation values from the registry, followed by the header row. Only
		/// non-alias tags are written, in storage order, with internal type names turned back into
		/// their public names and array dimensions appended. An IOException shows a message; the
		/// half-written file is left as it is.
		/// </summary>
		private void exportRSLogix5KCSV(string fileName)
		{
			try
			{
				using (StreamWriter sw =new System.IO.StreamWriter (fileName))
				{
					sw.WriteLine ("remark,\"CSV-Import-Export\"");
					// The invariant format keeps the date text independent of the user's culture.
					sw.WriteLine ("remark,\"Date = " + System.DateTime.Now.ToString ("ddd MMM dd HH:mm:ss yyyy", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "\"");
					sw.WriteLine ("remark,\"Version = RSLogix 5000 v" + m_DriverStorage.PLCVersion.ToString () + ".00\"");
					// The owner and organisation lines come from the machine's registry values
					// under the Windows NT key.
					RegistryKey HKLM=Registry.LocalMachine;
					RegistryKey HKLM_MG=HKLM.OpenSubKey ("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
					sw.WriteLine ("remark,\"Owner = " + HKLM_MG.GetValue("RegisteredOwner") + "\"");
					sw.WriteLine ("remark,\"Company = " + HKLM_MG.GetValue("RegisteredOrganization") + "\"");
					// This line and the header follow the remarks; ImportCSV finds its columns
					// from the TYPE header, not from position.
					sw.WriteLine ("0.3");
					sw.WriteLine ("TYPE,SCOPE,NAME,DESCRIPTION,DATATYPE,SPECIFIER,ATTRIBUTES");
					TagEntry tag;
					for (int index = 0, count = m_DriverStorage.TagCount; index < count; index ++)
					{
						tag = m_DriverStorage.GetTag (index);
						// Aliases are left out of this layout.
						if (!tag.IsAlias)
						{
							if (tag.ScopeIndex != 0)
							{
								sw.Write ("TAG," + m_DriverStorage.GetProgramScopeNameByIndex (tag.ScopeIndex) + ",");
							}
							else
							{
								sw.Write ("TAG,,");
							}

							string DTType = m_DriverStorage.DataTypeName (tag.DataType);
							// The reverse of CheckInternalDTName: LINT_D and LINT_TC are written
							// as LINT, and the two LEGACY types without the suffix.
							if (DTType == "LINT_D" || DTType == "LINT_TC")
							{
								DTType = "LINT";
							}
							else if (DTType == "STRING_LEGACY")
							{
								DTType = "STRING";
							}
							else if (DTType == "MESSAGE_LEGACY")
							{
								DTType = "MESSAGE";
							}

							// InfoString appends the tag's array dimensions to the type, giving
							// e.g. "DINT[10]".
							DTType = DTType + tag.ArrayData.InfoString;
							sw.WriteLine (tag.Name + ",\"\",\"" + DTType + "\",\"\",\"\"");
						}
					}
				}
			}
			catch (IOException)
			{
				MessageBox.Show (String.Format (m_RM.GetString ("IOI_CSV_EXPORT_OPEN_ERROR")
					, fileName), m_RM.GetString ("IOI_TITLE_CSV_EXPORT"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Writes the form's own CSV layout: remarks with format 1.00 and the PLC version, ENTRY
		/// rows for every member of each user structure, then TAG and ALIAS rows with scope, name
		/// and type. ImportCSV's own-layout path reads these columns back in the same order, and
		/// structures come before tags so they exist when the tags are imported. Internal type
		/// names are kept as they are.
		/// </summary>
		private void exportProEXCSV(string fileName)
		{
			try
			{
				using (StreamWriter sw = new System.IO.StreamWriter (fileName))
				{
					sw.WriteLine ("remark,\"ROC_ETIP-CSV-Import-Export\"");
					sw.WriteLine ("remark,\"Date = " + System.DateTime.Now.ToString ("ddd MMM dd HH:mm:ss yyyy", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "\"");
					// Format 1.00 stays under the limit of 2 that ImportCSV refuses.
					sw.WriteLine ("remark,\"Version = ROC_ETIP Format v1.00\"");
					sw.WriteLine ("remark,\"PLCVersion = v" + m_DriverStorage.PLCVersion.ToString () + ".00\"");
					RegistryKey HKLM=Registry.LocalMachine;
					RegistryKey HKLM_MG=HKLM.OpenSubKey ("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
					sw.WriteLine ("remark,\"Owner = " + HKLM_MG.GetValue("RegisteredOwner") + "\"");
					sw.WriteLine ("remark,\"Company = " + HKLM_MG.GetValue("RegisteredOrganization") + "\"");

					//DataType part
					sw.WriteLine ("DATATYPE,NAME,MEMBERNAME,MEMBERTYPE");
					DataTypeEntry dt;
					// Starts after the base types and skips predefined ones, so only user
					// structures are written.
					for (int index = (int)m_DriverStorage.BaseTypeCount, count = (int)m_DriverStorage.DataTypeCount; index < count; index ++)
					{
						dt = m_DriverStorage.GetDataType (index);
						if (!m_DriverStorage.IsPredefined (dt.Name))
						{
							foreach (SubEntry subItem in dt.SubItems)
							{
								sw.Write ("ENTRY," + dt.Name + "," + subItem.Name + ",");
								DataTypeEntry dtSub = m_DriverStorage.GetDataType (subItem.DataType);
								// Array members are written as "TYPE[n]", the form ImportDataType
								// compares with.
								if(subItem.ArrayDim > 0)
									sw.WriteLine(dtSub.Name + "[" + subItem.ArrayDim.ToString() + "]");
								else
									sw.WriteLine(dtSub.Name);
							}
						}
					}

					//Tag part
					sw.WriteLine("TYPE,SCOPE,NAME,DATATYPE");
					TagEntry tag;
					string strRowType;
					for (int index = 0, nTagCount = m_DriverStorage.TagCount; index < nTagCount; index ++)
					{
						tag = m_DriverStorage.GetTag (index);
						// Aliases are kept here, marked by the row type, with their data type
						// written out.
						if (tag.IsAlias)
						{
							strRowType = "ALIAS";
						}
						else
						{
							strRowType = "TAG";
						}
						if (tag.ScopeIndex != 0)
						{
							sw.Write (strRowType + "," + m_DriverStorage.GetProgramScopeNameByIndex (tag.ScopeIndex) + ",");
						}
						else
						{
							sw.Write (strRowType + ",,");
						}

						string DTType = m_DriverStorage.DataTypeName (tag.DataType) + tag.ArrayData.InfoString;
						sw.WriteLine (tag.Name + ",\"" + DTType + "\"");
					}
				}
			}
			catch (IOException)
			{
				MessageBox.Show (String.Format (m_RM.GetString ("IOI_CSV_EXPORT_OPEN_ERROR")
					, fileName), m_RM.GetString ("IOI_TITLE_CSV_EXPORT"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Asks for an export file; the first filter writes the external layout and any other
		/// filter writes the own layout.
		/// </summary>
		private void btExport_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog ();
			saveFileDialog.Filter = m_RM.GetString ("ExportFileDialog.Filter");
			saveFileDialog.Title = m_RM.GetString ("ExportFileDialog.Title");
			saveFileDialog.FilterIndex = 1;
			if (saveFileDialog.ShowDialog () != DialogResult.OK)
			{
				return;
			}
			// The filter index chosen in the dialog picks the layout.
			if (saveFileDialog.FilterIndex == 1)
			{
				exportRSLogix5KCSV (saveFileDialog.FileName);
			}
			else
			{
				exportProEXCSV (saveFileDialog.FileName);
			}
		}

		/// <summary>
		/// Gives every row the same height, measured once from the first row asked about using the
		/// bold header font, so header and tag rows line up.
		/// </summary>
		private void lbEntryList_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= lbEntryList.Items.Count)
			{
				return;
			}

			// Measured only once; later calls reuse the cached height.
			if (m_LBItemHeight == -1)
			{
				// First time calculate
				Font font = new Font(lbEntryList.Font, FontStyle.Bold);

				SizeF    size = e.Graphics.MeasureString(lbEntryList.Items[e.Index].ToString(), font);

				// Rounded up so the bold text fits: 15.2 gives 16.
				m_LBItemHeight = (int)System.Math.Ceiling(size.Height);
			}

			e.ItemHeight = m_LBItemHeight;
		}
	}
}
