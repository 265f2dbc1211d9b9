/*
 * Edits a VAR file's variable entries, user data types (structures and arrays) and worksheets in a
 * modal Windows Forms dialog. Initialize must run before the form is shown. It loads the VARFile
 * for a model through the EXT file and clones its entries into m_MyVAREntryList, the working copy
 * that every variable add, remove, modify and import edits. Data types and worksheets are changed
 * directly on m_VARFile. cbListType picks which of four lists the tree shows, and cbWorksheet
 * filters the variables. btOK_Click validates the file name, asks whether to save, and writes the
 * working list through VARFile.SaveVARFile, with m_iFileChanged recording whether anything
 * changed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Text;
using System.IO;

using BradeVel.BaseClasses.Utility;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// Summary description for VAREntryList.
    /// </summary>
    public class VAREntryList : System.Windows.Forms.Form
    {
        #region controls

        /// <summary>
        /// Its DialogResult is left to btOK_Click, which sets OK only after validation and an
        /// optional save have succeeded.
        /// </summary>
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btImport;
        private System.Windows.Forms.OpenFileDialog ImportFileDialog;
        /// <summary>
        /// Each top-level node's Tag holds an int index into the list being drawn: m_MyVAREntryList
        /// for variables, m_stWorkSheetList for worksheets, m_stDataTypeList for data types. Child
        /// nodes of array or structure variables hold -1, so delete, edit and tooltip code skip
        /// them.
        /// </summary>
        private System.Windows.Forms.TreeView tvEntryList;
        /// <summary>
        /// Built in the constructor from the "&lt;namespace&gt;.String" resource of this assembly;
        /// every message box text and title comes from it.
        /// </summary>
        private System.Resources.ResourceManager m_rmString;
        /// <summary>
        /// Its Click is wired to tvEntryList_DoubleClick, so it opens the editor for the selected
        /// node in the current list type.
        /// </summary>
        private System.Windows.Forms.Button btEditVar;
        private System.Windows.Forms.ToolTip ttVarInformation;
        private System.Windows.Forms.Label lbWorkSheet;
        /// <summary>
        /// Item i is worksheet i, matching VAREntry.m_usWorkSheet; the variable tree shows only
        /// entries whose worksheet equals SelectedIndex.
        /// </summary>
        private System.Windows.Forms.ComboBox cbWorksheet;
        private System.Windows.Forms.Button btAdd;
        /// <summary>
        /// SelectedIndex is compared with the four list constants below, and it decides what Add,
        /// Delete, edit and DrawTree act on.
        /// </summary>
        private System.Windows.Forms.ComboBox cbListType;
        private System.Windows.Forms.Label lbListType;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.Label lbVariableDataName;
        /// <summary>
        /// Editable VAR file name. btOK_Click validates it only when it differs from
        /// m_strVARFileName.
        /// </summary>
        private System.Windows.Forms.TextBox tbVarFileName;
        /// <summary>
        /// Enabled only in read-only mode, where it opens the selected item's editor the same way a
        /// double-click does.
        /// </summary>
        private System.Windows.Forms.Button btView;

        #endregion

        #region constants

        /// <summary>
        /// Values of cbListType.SelectedIndex. The designer fills that combo with four items, and
        /// the switches in btAdd_Click, btDelete_Click, tvEntryList_DoubleClick and DrawTree(int)
        /// compare SelectedIndex with these.
        /// </summary>
        private const int VARIABLE_LIST = 0;
        private const int STRUCTURE_LIST = 1;
        private const int ARRAY_LIST = 2;
        private const int WORKSHEET_LIST = 3;

        /// <summary>
        /// Holds the name passed to Initialize and, after a successful save, the trimmed text box
        /// value. btOK_Click compares it with tbVarFileName to detect a rename.
        /// </summary>
        public string m_strVARFileName;

        #endregion

        #region member variables
        // dialog parameters
        public VARFile m_VARFile;
        /// <summary>
        /// Set by Initialize. It loads the VAR file, supplies model file names for the name check,
        /// default addresses for new variables, and converts CSV address strings to device item
        /// bytes.
        /// </summary>
        private EXTFile m_EXTFile;
        /// <summary>
        /// Supplies m_MaxVARCount, the entry limit that AddVAREntry enforces.
        /// </summary>
        private XMLFile m_XMLSettings;
        /// <summary>
        /// Model code passed to VARFile.Initialize, GetDefaultAddress and the VarEdit dialog.
        /// </summary>
        public ushort m_usModel;

        // backup variables
        private int m_VAREntryCount;
        /// <summary>
        /// Working copy of the variable entries. VAREntry is a struct, so the clone in Initialize
        /// holds separate values, and edits here do not reach m_VARFile until btOK_Click saves.
        /// Adds and removes replace the array and keep its length equal to m_VAREntryCount.
        /// </summary>
        private VAREntry[] m_MyVAREntryList;

        // modified value holder
        private Hashtable m_TblVAREntry;

        // import/export variables
        private System.Windows.Forms.SaveFileDialog SaveFileDialog;

        /// <summary>
        /// Import policy for names that already exist. ASK shows ImportConfirm for each clash, and
        /// ticking its apply-to-all box switches the rest of that import to ALL (overwrite) or NONE
        /// (skip). Each CSV or IEC import starts again at ASK.
        /// </summary>
        private enum OVERWRITE_OPTIONS
        {
            OVERWRITE_ASK = 0,
            OVERWRITE_ALL = 1,
            OVERWRITE_NONE = 2
        }

        /// <summary>
        /// Holds an OVERWRITE_OPTIONS value as an int and is compared with casts in ImportVar and
        /// ImportDataType.
        /// </summary>
        private int m_OverWriteMode;
        /// <summary>
        /// Lines of the form "name:reason" gathered during one import and written out by
        /// LogFailedData; each import clears it first.
        /// </summary>
        private ArrayList m_FailedVariablesLog;	// reported imports
        /// <summary>
        /// Failures counted during the current import and shown in the summary; reset at the start
        /// of each import.
        /// </summary>
        private int m_ImportFailCount;
        /// <summary>
        /// Data types that VARFile.AddDataType accepted during an IEC import. It drives the IEC
        /// summary and the change flag.
        /// </summary>
        private int m_ImportDataTypeCount;

        // support rename variable 
        public bool m_bSupportRenameVariable;

        #endregion

        #region constructor/destructor

        /// <summary>
        /// Creates the controls, an empty VARFile and clear import and change state. The EXT and
        /// XML settings stay null until Initialize provides them.
        /// </summary>
        public VAREntryList()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // initialize variables
            m_TblVAREntry = new Hashtable();
            m_EXTFile = null;
            m_XMLSettings = null;
            m_VARFile = new VARFile();

            // read editor strings
            String strAssyName = base.GetType().Namespace;
            // For this class the namespace is BradeVel.Drivers.PRIVATO, so the base name becomes
            // BradeVel.Drivers.PRIVATO.String.
            String strResMgr = String.Format("{0}.String", strAssyName);
            m_rmString = new ResourceManager(strResMgr, Assembly.GetExecutingAssembly());

            // Imports reset this again themselves; this only gives it a defined start.
            m_OverWriteMode = ((int)(OVERWRITE_OPTIONS.OVERWRITE_ASK));
            m_FailedVariablesLog = new ArrayList();
            m_ImportFailCount = 0;
            m_ImportDataTypeCount = 0;

            // Starts in the unchanged state, 0.
            ResetFileChanged();
        }

        /// <summary>
        /// The designer container owns the tooltip created with it, so it is disposed before the
        /// base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns false and leaves the controls untouched if VARFile.Initialize fails. Otherwise
        /// it copies the entries, draws the variable tree and enables or disables editing. With
        /// bEnableEdit false the dialog becomes a viewer: OK is hidden, Cancel becomes Close and
        /// View is enabled. bSupportRenameVariable decides whether SetFileChanged may record a
        /// rename-only state.
        /// </summary>
        public bool Initialize(EXTFile ExtFile, XMLFile XMLSettings, ushort usModel, string strVARFileName, bool bEnableEdit, bool bSupportRenameVariable)
        {
            // initialize variables
            m_EXTFile = ExtFile;
            m_XMLSettings = XMLSettings;
            m_usModel = usModel;

            if (m_VARFile.Initialize(m_EXTFile, m_usModel) == false)
            {
                return false;
            }

            this.tbVarFileName.Text = strVARFileName;
            m_strVARFileName = strVARFileName;

            // Count and array both come from m_VARFile. From here on only this form's add and
            // remove code changes them.
            m_VAREntryCount = m_VARFile.m_VAREntryCount;
            m_MyVAREntryList = new VAREntry[m_VAREntryCount];
            // The clone replaces the array allocated on the line above.
            m_MyVAREntryList = (VAREntry[])m_VARFile.m_VAREntryList.Clone();

            // draw variables treeview
            DrawTree(m_MyVAREntryList);

            // setup edit access
            m_bEnableEdit = bEnableEdit;

            this.btAdd.Enabled = m_bEnableEdit;
            this.btDelete.Enabled = m_bEnableEdit;
            this.btEditVar.Enabled = m_bEnableEdit;
            this.btImport.Enabled = m_bEnableEdit;
            // View starts disabled and is enabled below only in read-only mode.
            this.btView.Enabled = false;

            // setup filename edit
            this.tbVarFileName.Enabled = m_bEnableEdit;

            // In read-only mode OK is both disabled and hidden, so the only way out is Cancel,
            // relabelled with the close text.
            if (m_bEnableEdit == false)
            {
                // setup controls for read-only support
                this.btOK.Enabled = false;
                this.btOK.Visible = false;
                this.btCancel.Text = m_rmString.GetString("VAR_TITLE_CLOSE");
                this.btView.Enabled = true;
            }

            // support rename variable
            m_bSupportRenameVariable = bSupportRenameVariable;

            // The form's Load handler has not run yet, so the worksheet combo is still empty at
            // this point.
            return true;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Path used by the interactive editor: it checks names with a message and redraws the tree
        /// on success.
        /// </summary>
        private void AddVAREntry(VAREntry stVAREntryIn)
        {
            AddVAREntry(stVAREntryIn, false);
        }

        /// <summary>
        /// Appends one entry at the end of m_MyVAREntryList. When bImport is true the upfront name
        /// check and the redraw are skipped, but the copy loop below still refuses a clash. On a
        /// refusal the method returns with m_VAREntryCount and the list unchanged, which is how
        /// ImportVar detects failure. Every successful add ends in SetFileChanged(true).
        /// </summary>
        private void AddVAREntry(VAREntry stVAREntryIn, bool bImport)
        {
            // An entry with an empty name is dropped silently: no message, and no change to the
            // count or the flag.
            if (stVAREntryIn.m_strVarName == "")
            {
                return;
            }

            // DoesVarNameExist matches the same worksheet and the same name ignoring case, so
            // "Speed" clashes with an existing "SPEED" on that worksheet.
            if (!bImport)
            {
                if (DoesVarNameExist(stVAREntryIn) == true)
                {
                    MessageBox.Show(this, m_rmString.GetString("VAR_MSG_SAME_VAR_NAME"), m_rmString.GetString("VAR_TITLE_ADD_VAR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }


            // Saved so that every refusal below can restore the count after it has been raised.
            int VAREntryCountBefore = m_VAREntryCount;

            // Room for one more entry is needed. Example: with a limit of 100 and 100 entries, 1 +
            // 100 > 100, so the add is refused before anything changes.
            int Count = 1;
            // check max variable entries count
            if(Count + m_VAREntryCount > m_XMLSettings.m_MaxVARCount)
            {
                MessageBox.Show(this, m_rmString.GetString("VAR_MSG_VAR_COUNT_OVER"), m_rmString.GetString("VAR_TITLE_ADD_VAR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The new entry is held in a one-element array; its Length is what gets added to the
            // count.
            VAREntry[] AddVAREntryList = new VAREntry[Count];
            AddVAREntryList[0] =  stVAREntryIn;

            // set variables count
            m_VAREntryCount += AddVAREntryList.Length;

            if (m_VAREntryCount > m_XMLSettings.m_MaxVARCount)
            {
				MessageBox.Show(this, m_rmString.GetString("VAR_MSG_VAR_COUNT_OVER"), m_rmString.GetString("VAR_TITLE_ADD_VAR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                m_VAREntryCount = VAREntryCountBefore;
                return;
            }

            // create new variable list
            VAREntry[] tempVAREntryList = new VAREntry[m_VAREntryCount];

            int MyVAREntryListIndex = 0;
            // Copies the old entries slot by slot and checks each for a clash. When i reaches the
            // old length, the new entry goes into that last slot. i then equals m_VAREntryCount,
            // so the inner while copies nothing and the outer loop ends after the swap. Example: 3
            // old entries give count 4; slots 0-2 are copied and slot 3 gets the new entry.
            for (int i = 0; i < m_VAREntryCount; i++)
            {
                if (i < m_MyVAREntryList.Length)
                {
                    // A clash means the same worksheet index and names equal ignoring case. The
                    // count is restored and the old array is kept, since the swap only happens
                    // once the loop reaches the end.
                    if ((m_MyVAREntryList[MyVAREntryListIndex].m_usWorkSheet == AddVAREntryList[0].m_usWorkSheet) &&
                        (string.Compare(m_MyVAREntryList[MyVAREntryListIndex].m_strVarName, AddVAREntryList[0].m_strVarName, true) == 0))
                    {
						MessageBox.Show(this, m_rmString.GetString("VAR_MSG_SAME_VAR_NAME"), m_rmString.GetString("VAR_TITLE_ADD_VAR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        m_VAREntryCount = VAREntryCountBefore;
                        return;
                    }

                    tempVAREntryList[i] = m_MyVAREntryList[MyVAREntryListIndex++];
                }
                else
                {
                    // The post-increment moves i to the next slot; for a single appended entry
                    // that is already the end.
                    tempVAREntryList[i++] = AddVAREntryList[0];
                    while (i < m_VAREntryCount)
                    {
                        tempVAREntryList[i++] = m_MyVAREntryList[MyVAREntryListIndex++];
                    }

                    // set new variable list
                    m_MyVAREntryList = null;

                    m_MyVAREntryList = (VAREntry[])tempVAREntryList.Clone();
                }
            }


            // Imports skip the redraw for each entry; ImportCSVFile draws once after all rows.
            if (!bImport)
            {
                DrawTree(m_MyVAREntryList);
            }
            // The add is passed as rename-only. With rename support on and no full change pending,
            // it records -2 rather than -1.
            SetFileChanged(true);

        }

        /// <summary>
        /// Removes the entry at VAREntryIndex. Entries before it are copied and those after it move
        /// down one slot, so node Tags and any index the caller holds past VAREntryIndex now point
        /// one entry further on. Indices at or beyond m_VAREntryCount are ignored. It redraws the
        /// variable tree and records a full change.
        /// </summary>
        private void RemoveVAREntry(int VAREntryIndex)
        {
            // Ignoring an index that is too large leaves both the count and the list unchanged.
            if (VAREntryIndex >= m_VAREntryCount)
            {
                return;
            }

            // set variables count
            m_VAREntryCount--;

            // create new variable list
            VAREntry[] tempVAREntryList = new VAREntry[m_VAREntryCount];

            // Example: 5 entries, remove index 1. The new count is 4, slot 0 comes from 0, and
            // slots 1-3 come from 2-4.
            int i = 0;
            for (; i < VAREntryIndex; i++)
            {
                tempVAREntryList[i] = m_MyVAREntryList[i];
            }

            for (i = VAREntryIndex; i < m_VAREntryCount; i++)
            {
                tempVAREntryList[i] = m_MyVAREntryList[i + 1];
            }

            // set new variable list
            m_MyVAREntryList = null;

            // The clone replaces the freshly allocated array, so the result is a new array of
            // exactly m_VAREntryCount entries.
            m_MyVAREntryList = new VAREntry[m_VAREntryCount];
            m_MyVAREntryList = (VAREntry[])tempVAREntryList.Clone();

            // draw variables treeview
            DrawTree(m_MyVAREntryList);

            // Records a full change (-1), which later rename-only calls cannot lower back to -2.
            SetFileChanged();
        }

        /// <summary>
        /// Replaces the entry at VAREntryIndex and redraws. No name check is done here. Only the
        /// data type and worksheet are compared: when both are unchanged the change is passed as
        /// rename-only, whatever other fields differ. Data type and array callers pass the entry
        /// back to itself, which counts as rename-only and forces a redraw.
        /// </summary>
        private void ModifyVAREntry(int VAREntryIndex, VAREntry stVAREntryIn)
        {
            // check new entry vs old data type and worksheet
            bool bOnlyRename = false;

            // A changed worksheet or data type makes this a full change (-1).
            if (m_MyVAREntryList[VAREntryIndex].m_usDataType == stVAREntryIn.m_usDataType	&&
                m_MyVAREntryList[VAREntryIndex].m_usWorkSheet == stVAREntryIn.m_usWorkSheet	)
            {
                bOnlyRename = true;
            }
            // change new entry
            m_MyVAREntryList[VAREntryIndex] = stVAREntryIn;
            // The flag is set before the redraw, so a redraw failure cannot leave the flag unset.
            SetFileChanged(bOnlyRename);

            // draw variables treeview
            DrawTree(m_MyVAREntryList);
        }

        #endregion

        #region Windows-generated codes
        /// <summary>
        /// Container for the designer components created with it, here the tooltip; Dispose
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VAREntryList));
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btImport = new System.Windows.Forms.Button();
            this.btAdd = new System.Windows.Forms.Button();
            this.btDelete = new System.Windows.Forms.Button();
            this.btEditVar = new System.Windows.Forms.Button();
            this.ImportFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tvEntryList = new System.Windows.Forms.TreeView();
            this.ttVarInformation = new System.Windows.Forms.ToolTip(this.components);
            this.lbWorkSheet = new System.Windows.Forms.Label();
            this.cbWorksheet = new System.Windows.Forms.ComboBox();
            this.cbListType = new System.Windows.Forms.ComboBox();
            this.lbListType = new System.Windows.Forms.Label();
            this.lbVariableDataName = new System.Windows.Forms.Label();
            this.tbVarFileName = new System.Windows.Forms.TextBox();
            this.btView = new System.Windows.Forms.Button();
            this.SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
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
            this.ttVarInformation.SetToolTip(this.btOK, resources.GetString("btOK.ToolTip"));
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
            this.ttVarInformation.SetToolTip(this.btCancel, resources.GetString("btCancel.ToolTip"));
            this.btCancel.Visible = ((bool)(resources.GetObject("btCancel.Visible")));
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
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
            this.ttVarInformation.SetToolTip(this.btImport, resources.GetString("btImport.ToolTip"));
            this.btImport.Visible = ((bool)(resources.GetObject("btImport.Visible")));
            this.btImport.Click += new System.EventHandler(this.btImport_Click);
            // 
            // btAdd
            // 
            this.btAdd.AccessibleDescription = resources.GetString("btAdd.AccessibleDescription");
            this.btAdd.AccessibleName = resources.GetString("btAdd.AccessibleName");
            this.btAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btAdd.Anchor")));
            this.btAdd.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btAdd.BackgroundImage")));
            this.btAdd.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btAdd.Dock")));
            this.btAdd.Enabled = ((bool)(resources.GetObject("btAdd.Enabled")));
            this.btAdd.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btAdd.FlatStyle")));
            this.btAdd.Font = ((System.Drawing.Font)(resources.GetObject("btAdd.Font")));
            this.btAdd.Image = ((System.Drawing.Image)(resources.GetObject("btAdd.Image")));
            this.btAdd.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btAdd.ImageAlign")));
            this.btAdd.ImageIndex = ((int)(resources.GetObject("btAdd.ImageIndex")));
            this.btAdd.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btAdd.ImeMode")));
            this.btAdd.Location = ((System.Drawing.Point)(resources.GetObject("btAdd.Location")));
            this.btAdd.Name = "btAdd";
            this.btAdd.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btAdd.RightToLeft")));
            this.btAdd.Size = ((System.Drawing.Size)(resources.GetObject("btAdd.Size")));
            this.btAdd.TabIndex = ((int)(resources.GetObject("btAdd.TabIndex")));
            this.btAdd.Text = resources.GetString("btAdd.Text");
            this.btAdd.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btAdd.TextAlign")));
            this.ttVarInformation.SetToolTip(this.btAdd, resources.GetString("btAdd.ToolTip"));
            this.btAdd.Visible = ((bool)(resources.GetObject("btAdd.Visible")));
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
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
            this.ttVarInformation.SetToolTip(this.btDelete, resources.GetString("btDelete.ToolTip"));
            this.btDelete.Visible = ((bool)(resources.GetObject("btDelete.Visible")));
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btEditVar
            // 
            this.btEditVar.AccessibleDescription = resources.GetString("btEditVar.AccessibleDescription");
            this.btEditVar.AccessibleName = resources.GetString("btEditVar.AccessibleName");
            this.btEditVar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btEditVar.Anchor")));
            this.btEditVar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btEditVar.BackgroundImage")));
            this.btEditVar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btEditVar.Dock")));
            this.btEditVar.Enabled = ((bool)(resources.GetObject("btEditVar.Enabled")));
            this.btEditVar.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btEditVar.FlatStyle")));
            this.btEditVar.Font = ((System.Drawing.Font)(resources.GetObject("btEditVar.Font")));
            this.btEditVar.Image = ((System.Drawing.Image)(resources.GetObject("btEditVar.Image")));
            this.btEditVar.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btEditVar.ImageAlign")));
            this.btEditVar.ImageIndex = ((int)(resources.GetObject("btEditVar.ImageIndex")));
            this.btEditVar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btEditVar.ImeMode")));
            this.btEditVar.Location = ((System.Drawing.Point)(resources.GetObject("btEditVar.Location")));
            this.btEditVar.Name = "btEditVar";
            this.btEditVar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btEditVar.RightToLeft")));
            this.btEditVar.Size = ((System.Drawing.Size)(resources.GetObject("btEditVar.Size")));
            this.btEditVar.TabIndex = ((int)(resources.GetObject("btEditVar.TabIndex")));
            this.btEditVar.Text = resources.GetString("btEditVar.Text");
            this.btEditVar.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btEditVar.TextAlign")));
            this.ttVarInformation.SetToolTip(this.btEditVar, resources.GetString("btEditVar.ToolTip"));
            this.btEditVar.Visible = ((bool)(resources.GetObject("btEditVar.Visible")));
            this.btEditVar.Click += new System.EventHandler(this.tvEntryList_DoubleClick);
            // 
            // ImportFileDialog
            // 
            this.ImportFileDialog.Filter = resources.GetString("ImportFileDialog.Filter");
            this.ImportFileDialog.Title = resources.GetString("ImportFileDialog.Title");
            this.ImportFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.ImportFileDialog_FileOk);
            // 
            // tvEntryList
            // 
            this.tvEntryList.AccessibleDescription = resources.GetString("tvEntryList.AccessibleDescription");
            this.tvEntryList.AccessibleName = resources.GetString("tvEntryList.AccessibleName");
            this.tvEntryList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tvEntryList.Anchor")));
            this.tvEntryList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tvEntryList.BackgroundImage")));
            this.tvEntryList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tvEntryList.Dock")));
            this.tvEntryList.Enabled = ((bool)(resources.GetObject("tvEntryList.Enabled")));
            this.tvEntryList.Font = ((System.Drawing.Font)(resources.GetObject("tvEntryList.Font")));
            this.tvEntryList.ImageIndex = ((int)(resources.GetObject("tvEntryList.ImageIndex")));
            this.tvEntryList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tvEntryList.ImeMode")));
            this.tvEntryList.Indent = ((int)(resources.GetObject("tvEntryList.Indent")));
            this.tvEntryList.ItemHeight = ((int)(resources.GetObject("tvEntryList.ItemHeight")));
            this.tvEntryList.Location = ((System.Drawing.Point)(resources.GetObject("tvEntryList.Location")));
            this.tvEntryList.Name = "tvEntryList";
            this.tvEntryList.PathSeparator = ".";
            this.tvEntryList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tvEntryList.RightToLeft")));
            this.tvEntryList.SelectedImageIndex = ((int)(resources.GetObject("tvEntryList.SelectedImageIndex")));
            this.tvEntryList.Size = ((System.Drawing.Size)(resources.GetObject("tvEntryList.Size")));
            this.tvEntryList.TabIndex = ((int)(resources.GetObject("tvEntryList.TabIndex")));
            this.tvEntryList.Text = resources.GetString("tvEntryList.Text");
            this.ttVarInformation.SetToolTip(this.tvEntryList, resources.GetString("tvEntryList.ToolTip"));
            this.tvEntryList.Visible = ((bool)(resources.GetObject("tvEntryList.Visible")));
            this.tvEntryList.DoubleClick += new System.EventHandler(this.tvEntryList_DoubleClick);
            this.tvEntryList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvEntryList_MouseMove);
            this.tvEntryList.MouseLeave += new System.EventHandler(this.tvEntryList_MouseLeave);
            // 
            // lbWorkSheet
            // 
            this.lbWorkSheet.AccessibleDescription = resources.GetString("lbWorkSheet.AccessibleDescription");
            this.lbWorkSheet.AccessibleName = resources.GetString("lbWorkSheet.AccessibleName");
            this.lbWorkSheet.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbWorkSheet.Anchor")));
            this.lbWorkSheet.AutoSize = ((bool)(resources.GetObject("lbWorkSheet.AutoSize")));
            this.lbWorkSheet.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbWorkSheet.Dock")));
            this.lbWorkSheet.Enabled = ((bool)(resources.GetObject("lbWorkSheet.Enabled")));
            this.lbWorkSheet.Font = ((System.Drawing.Font)(resources.GetObject("lbWorkSheet.Font")));
            this.lbWorkSheet.Image = ((System.Drawing.Image)(resources.GetObject("lbWorkSheet.Image")));
            this.lbWorkSheet.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbWorkSheet.ImageAlign")));
            this.lbWorkSheet.ImageIndex = ((int)(resources.GetObject("lbWorkSheet.ImageIndex")));
            this.lbWorkSheet.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbWorkSheet.ImeMode")));
            this.lbWorkSheet.Location = ((System.Drawing.Point)(resources.GetObject("lbWorkSheet.Location")));
            this.lbWorkSheet.Name = "lbWorkSheet";
            this.lbWorkSheet.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbWorkSheet.RightToLeft")));
            this.lbWorkSheet.Size = ((System.Drawing.Size)(resources.GetObject("lbWorkSheet.Size")));
            this.lbWorkSheet.TabIndex = ((int)(resources.GetObject("lbWorkSheet.TabIndex")));
            this.lbWorkSheet.Text = resources.GetString("lbWorkSheet.Text");
            this.lbWorkSheet.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbWorkSheet.TextAlign")));
            this.ttVarInformation.SetToolTip(this.lbWorkSheet, resources.GetString("lbWorkSheet.ToolTip"));
            this.lbWorkSheet.Visible = ((bool)(resources.GetObject("lbWorkSheet.Visible")));
            // 
            // cbWorksheet
            // 
            this.cbWorksheet.AccessibleDescription = resources.GetString("cbWorksheet.AccessibleDescription");
            this.cbWorksheet.AccessibleName = resources.GetString("cbWorksheet.AccessibleName");
            this.cbWorksheet.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbWorksheet.Anchor")));
            this.cbWorksheet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbWorksheet.BackgroundImage")));
            this.cbWorksheet.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbWorksheet.Dock")));
            this.cbWorksheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWorksheet.Enabled = ((bool)(resources.GetObject("cbWorksheet.Enabled")));
            this.cbWorksheet.Font = ((System.Drawing.Font)(resources.GetObject("cbWorksheet.Font")));
            this.cbWorksheet.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbWorksheet.ImeMode")));
            this.cbWorksheet.IntegralHeight = ((bool)(resources.GetObject("cbWorksheet.IntegralHeight")));
            this.cbWorksheet.ItemHeight = ((int)(resources.GetObject("cbWorksheet.ItemHeight")));
            this.cbWorksheet.Location = ((System.Drawing.Point)(resources.GetObject("cbWorksheet.Location")));
            this.cbWorksheet.MaxDropDownItems = ((int)(resources.GetObject("cbWorksheet.MaxDropDownItems")));
            this.cbWorksheet.MaxLength = ((int)(resources.GetObject("cbWorksheet.MaxLength")));
            this.cbWorksheet.Name = "cbWorksheet";
            this.cbWorksheet.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbWorksheet.RightToLeft")));
            this.cbWorksheet.Size = ((System.Drawing.Size)(resources.GetObject("cbWorksheet.Size")));
            this.cbWorksheet.TabIndex = ((int)(resources.GetObject("cbWorksheet.TabIndex")));
            this.cbWorksheet.Text = resources.GetString("cbWorksheet.Text");
            this.ttVarInformation.SetToolTip(this.cbWorksheet, resources.GetString("cbWorksheet.ToolTip"));
            this.cbWorksheet.Visible = ((bool)(resources.GetObject("cbWorksheet.Visible")));
            this.cbWorksheet.SelectedIndexChanged += new System.EventHandler(this.cbWorksheet_SelectedIndexChanged);
            // 
            // cbListType
            // 
            this.cbListType.AccessibleDescription = resources.GetString("cbListType.AccessibleDescription");
            this.cbListType.AccessibleName = resources.GetString("cbListType.AccessibleName");
            this.cbListType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbListType.Anchor")));
            this.cbListType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbListType.BackgroundImage")));
            this.cbListType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbListType.Dock")));
            this.cbListType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbListType.Enabled = ((bool)(resources.GetObject("cbListType.Enabled")));
            this.cbListType.Font = ((System.Drawing.Font)(resources.GetObject("cbListType.Font")));
            this.cbListType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbListType.ImeMode")));
            this.cbListType.IntegralHeight = ((bool)(resources.GetObject("cbListType.IntegralHeight")));
            this.cbListType.ItemHeight = ((int)(resources.GetObject("cbListType.ItemHeight")));
            this.cbListType.Items.AddRange(new object[] {
            resources.GetString("cbListType.Items"),
            resources.GetString("cbListType.Items1"),
            resources.GetString("cbListType.Items2"),
            resources.GetString("cbListType.Items3")});
            this.cbListType.Location = ((System.Drawing.Point)(resources.GetObject("cbListType.Location")));
            this.cbListType.MaxDropDownItems = ((int)(resources.GetObject("cbListType.MaxDropDownItems")));
            this.cbListType.MaxLength = ((int)(resources.GetObject("cbListType.MaxLength")));
            this.cbListType.Name = "cbListType";
            this.cbListType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbListType.RightToLeft")));
            this.cbListType.Size = ((System.Drawing.Size)(resources.GetObject("cbListType.Size")));
            this.cbListType.TabIndex = ((int)(resources.GetObject("cbListType.TabIndex")));
            this.cbListType.Text = resources.GetString("cbListType.Text");
            this.ttVarInformation.SetToolTip(this.cbListType, resources.GetString("cbListType.ToolTip"));
            this.cbListType.Visible = ((bool)(resources.GetObject("cbListType.Visible")));
            this.cbListType.SelectedIndexChanged += new System.EventHandler(this.cbListType_SelectedIndexChanged);
            // 
            // lbListType
            // 
            this.lbListType.AccessibleDescription = resources.GetString("lbListType.AccessibleDescription");
            this.lbListType.AccessibleName = resources.GetString("lbListType.AccessibleName");
            this.lbListType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbListType.Anchor")));
            this.lbListType.AutoSize = ((bool)(resources.GetObject("lbListType.AutoSize")));
            this.lbListType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbListType.Dock")));
            this.lbListType.Enabled = ((bool)(resources.GetObject("lbListType.Enabled")));
            this.lbListType.Font = ((System.Drawing.Font)(resources.GetObject("lbListType.Font")));
            this.lbListType.Image = ((System.Drawing.Image)(resources.GetObject("lbListType.Image")));
            this.lbListType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbListType.ImageAlign")));
            this.lbListType.ImageIndex = ((int)(resources.GetObject("lbListType.ImageIndex")));
            this.lbListType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbListType.ImeMode")));
            this.lbListType.Location = ((System.Drawing.Point)(resources.GetObject("lbListType.Location")));
            this.lbListType.Name = "lbListType";
            this.lbListType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbListType.RightToLeft")));
            this.lbListType.Size = ((System.Drawing.Size)(resources.GetObject("lbListType.Size")));
            this.lbListType.TabIndex = ((int)(resources.GetObject("lbListType.TabIndex")));
            this.lbListType.Text = resources.GetString("lbListType.Text");
            this.lbListType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbListType.TextAlign")));
            this.ttVarInformation.SetToolTip(this.lbListType, resources.GetString("lbListType.ToolTip"));
            this.lbListType.Visible = ((bool)(resources.GetObject("lbListType.Visible")));
            // 
            // lbVariableDataName
            // 
            this.lbVariableDataName.AccessibleDescription = resources.GetString("lbVariableDataName.AccessibleDescription");
            this.lbVariableDataName.AccessibleName = resources.GetString("lbVariableDataName.AccessibleName");
            this.lbVariableDataName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbVariableDataName.Anchor")));
            this.lbVariableDataName.AutoSize = ((bool)(resources.GetObject("lbVariableDataName.AutoSize")));
            this.lbVariableDataName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbVariableDataName.Dock")));
            this.lbVariableDataName.Enabled = ((bool)(resources.GetObject("lbVariableDataName.Enabled")));
            this.lbVariableDataName.Font = ((System.Drawing.Font)(resources.GetObject("lbVariableDataName.Font")));
            this.lbVariableDataName.Image = ((System.Drawing.Image)(resources.GetObject("lbVariableDataName.Image")));
            this.lbVariableDataName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbVariableDataName.ImageAlign")));
            this.lbVariableDataName.ImageIndex = ((int)(resources.GetObject("lbVariableDataName.ImageIndex")));
            this.lbVariableDataName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbVariableDataName.ImeMode")));
            this.lbVariableDataName.Location = ((System.Drawing.Point)(resources.GetObject("lbVariableDataName.Location")));
            this.lbVariableDataName.Name = "lbVariableDataName";
            this.lbVariableDataName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbVariableDataName.RightToLeft")));
            this.lbVariableDataName.Size = ((System.Drawing.Size)(resources.GetObject("lbVariableDataName.Size")));
            this.lbVariableDataName.TabIndex = ((int)(resources.GetObject("lbVariableDataName.TabIndex")));
            this.lbVariableDataName.Text = resources.GetString("lbVariableDataName.Text");
            this.lbVariableDataName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbVariableDataName.TextAlign")));
            this.ttVarInformation.SetToolTip(this.lbVariableDataName, resources.GetString("lbVariableDataName.ToolTip"));
            this.lbVariableDataName.Visible = ((bool)(resources.GetObject("lbVariableDataName.Visible")));
            // 
            // tbVarFileName
            // 
            this.tbVarFileName.AccessibleDescription = resources.GetString("tbVarFileName.AccessibleDescription");
            this.tbVarFileName.AccessibleName = resources.GetString("tbVarFileName.AccessibleName");
            this.tbVarFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbVarFileName.Anchor")));
            this.tbVarFileName.AutoSize = ((bool)(resources.GetObject("tbVarFileName.AutoSize")));
            this.tbVarFileName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbVarFileName.BackgroundImage")));
            this.tbVarFileName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbVarFileName.Dock")));
            this.tbVarFileName.Enabled = ((bool)(resources.GetObject("tbVarFileName.Enabled")));
            this.tbVarFileName.Font = ((System.Drawing.Font)(resources.GetObject("tbVarFileName.Font")));
            this.tbVarFileName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbVarFileName.ImeMode")));
            this.tbVarFileName.Location = ((System.Drawing.Point)(resources.GetObject("tbVarFileName.Location")));
            this.tbVarFileName.MaxLength = ((int)(resources.GetObject("tbVarFileName.MaxLength")));
            this.tbVarFileName.Multiline = ((bool)(resources.GetObject("tbVarFileName.Multiline")));
            this.tbVarFileName.Name = "tbVarFileName";
            this.tbVarFileName.PasswordChar = ((char)(resources.GetObject("tbVarFileName.PasswordChar")));
            this.tbVarFileName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbVarFileName.RightToLeft")));
            this.tbVarFileName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbVarFileName.ScrollBars")));
            this.tbVarFileName.Size = ((System.Drawing.Size)(resources.GetObject("tbVarFileName.Size")));
            this.tbVarFileName.TabIndex = ((int)(resources.GetObject("tbVarFileName.TabIndex")));
            this.tbVarFileName.Text = resources.GetString("tbVarFileName.Text");
            this.tbVarFileName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbVarFileName.TextAlign")));
            this.ttVarInformation.SetToolTip(this.tbVarFileName, resources.GetString("tbVarFileName.ToolTip"));
            this.tbVarFileName.Visible = ((bool)(resources.GetObject("tbVarFileName.Visible")));
            this.tbVarFileName.WordWrap = ((bool)(resources.GetObject("tbVarFileName.WordWrap")));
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
            this.ttVarInformation.SetToolTip(this.btView, resources.GetString("btView.ToolTip"));
            this.btView.Visible = ((bool)(resources.GetObject("btView.Visible")));
            this.btView.Click += new System.EventHandler(this.btView_Click);
            // 
            // SaveFileDialog
            // 
            this.SaveFileDialog.DefaultExt = "log";
            this.SaveFileDialog.FileName = "ImportError";
            this.SaveFileDialog.Filter = resources.GetString("SaveFileDialog.Filter");
            this.SaveFileDialog.Title = resources.GetString("SaveFileDialog.Title");
            // 
            // VAREntryList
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
            this.Controls.Add(this.btView);
            this.Controls.Add(this.tbVarFileName);
            this.Controls.Add(this.lbVariableDataName);
            this.Controls.Add(this.cbListType);
            this.Controls.Add(this.lbListType);
            this.Controls.Add(this.cbWorksheet);
            this.Controls.Add(this.lbWorkSheet);
            this.Controls.Add(this.tvEntryList);
            this.Controls.Add(this.btEditVar);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.btImport);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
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
            this.Name = "VAREntryList";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.ttVarInformation.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.VAREntryList_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region control events


        /// <summary>
        /// Validates a changed file name, asks whether to save if anything changed, and closes with
        /// OK. An invalid or duplicate name, or a failed save, returns without closing, so the user
        /// can correct it or cancel.
        /// </summary>
        private void btOK_Click(object sender, System.EventArgs e)
        {
            // check filename
            if (m_strVARFileName != this.tbVarFileName.Text)
            {
                // A changed name is refused if it has leading or trailing spaces (it differs from
                // its own Trim), is empty, or is longer than VARFile.VAR_FILENAME_MAX. Example: "
                // Data" fails the trim test.
                if ((string.Compare(this.tbVarFileName.Text, this.tbVarFileName.Text.Trim()) != 0)
                    || (this.tbVarFileName.Text.Length == 0)
                    || (this.tbVarFileName.Text.Length > VARFile.VAR_FILENAME_MAX)
                    )
                {
                    MessageBox.Show(this.FindForm(), m_rmString.GetString("VAR_MSG_FILE_NAME_TOO_LONG"), m_rmString.GetString("VAR_TITLE_FILE_NAME_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.tbVarFileName.Focus();
                    this.tbVarFileName.SelectAll();
                    return;
                }

                // check if file name matches an existing file name
                bool bFileNameExists = false;
                string strExtFileName;
                int iModelCode;
                // Checks EXT model slots 1 to 31. Slots with a model code of 0 or less are treated
                // as empty, and any other slot whose file name matches ignoring case blocks the
                // new name.
                for (int i = 1; i < 32; i++)
                {
                    m_EXTFile.GetEXTModelInfo(i, out strExtFileName, out iModelCode);
                    if (iModelCode > 0)
                    {
                        if (strExtFileName.ToUpper() == this.tbVarFileName.Text.ToUpper())
                        {
                            bFileNameExists = true;
                            break;
                        }
                    }
                }
                if (bFileNameExists == true)
                {
                    MessageBox.Show(this.FindForm(), m_rmString.GetString("VAR_MSG_FILE_NAME_EXISTS"), m_rmString.GetString("VAR_TITLE_FILE_NAME_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.tbVarFileName.Focus();
                    this.tbVarFileName.SelectAll();
                    return;
                }
                
                // With rename support on, a name change alone counts as rename-only (-2).
                SetFileChanged(true);
            }

            // Any nonzero state, including rename-only, leads to the save prompt.
            if (this.IsFileChanged() == true)
            {
                // save changes?
                DialogResult dlgResult;
                dlgResult = MessageBox.Show(this, m_rmString.GetString("VAR_MSG_SAVE_CHANGES"), m_rmString.GetString("VAR_TITLE_SAVE"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dlgResult == DialogResult.Yes)
                {
                    // Copies the working entries into a fresh array for SaveVARFile; since
                    // VAREntry is a struct, the saver gets its own entry values.
                    VAREntry[] TmpVAREntryList = new VAREntry[m_MyVAREntryList.Length];
                    // copy back data
                    for (int i = 0; i < TmpVAREntryList.Length; i++)
                    {
                        TmpVAREntryList[i] = m_MyVAREntryList[i];
                    }
                    // A failed write keeps the dialog open with the change flag still set.
                    if (m_VARFile.SaveVARFile(TmpVAREntryList) == false)
                    {
                        // failed to write file
                        return;
                    }

                    // The stored name is the trimmed text, which is what the next rename
                    // comparison uses.
                    m_strVARFileName = this.tbVarFileName.Text.Trim();
                }
                else
                {
                    // Declining the save clears the flag, so callers reading IsFileChanged or
                    // GetFileChanged after OK see nothing to apply.
                    ResetFileChanged();
                }
            }

            // OK is returned both after saving and after declining to save; callers tell them
            // apart through IsFileChanged.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// btCancel has DialogResult Cancel and is the form's CancelButton, so a click closes a
        /// modal dialog with Cancel and no save or prompt.
        /// </summary>
        private void btCancel_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The file is processed in ImportFileDialog_FileOk, which runs when the user accepts a
        /// file in this dialog.
        /// </summary>
        private void btImport_Click(object sender, System.EventArgs e)
        {
            ImportFileDialog.ShowDialog(this);
        }

        /// <summary>
        /// Dispatches on the current list type; any other SelectedIndex value does nothing.
        /// </summary>
        private void btAdd_Click(object sender, System.EventArgs e)
        {
            // create a new variable
            switch (this.cbListType.SelectedIndex)
            {
                case (WORKSHEET_LIST):	// worksheet list
                    btAddWorkSheet_Click();
                    break;

                case (ARRAY_LIST):		// array list
                    btAddArray_Click();
                    break;

                case (STRUCTURE_LIST):	// structure list
                    btAddDataType_Click();
                    break;

                case (VARIABLE_LIST):	// variable list
                    btAddVar_Click();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Needs at least one worksheet and a selected one. It prepares a blank entry of the INT
        /// data type on the selected worksheet, lets VarEdit fill it, and adds it on OK.
        /// </summary>
        private void btAddVar_Click()
        {
            // With no worksheet selected, SelectedIndex is -1, and casting that to the ushort
            // worksheet field would not give a real worksheet.
            if (this.m_VARFile.m_WorkSheetCount == 0 || this.cbWorksheet.SelectedIndex < 0)
            {
                MessageBox.Show(this, this.m_rmString.GetString("VAR_MSG_NO_WORKSHEET_ERROR"), this.m_rmString.GetString("VAR_TITLE_ADD_VAR_ERROR"));
                return;
            }

            // variable editor
            VarEdit DlgVarEntry = new VarEdit(this);

            // default variable info
            DlgVarEntry.m_stVAREntry.m_strVarName = "";
            DlgVarEntry.m_stVAREntry.m_ulVarNameOffset = 0;
            DlgVarEntry.m_stVAREntry.m_usDataType = (ushort)VARFile.DRV_PRIVATO_VAR_DATA_TYPES.PRIVATO_VAR_DATA_TYPE_INT;
            DlgVarEntry.m_stVAREntry.m_usVarNameLength = 0;
            DlgVarEntry.m_stVAREntry.m_strComment = "";
            DlgVarEntry.m_stVAREntry.m_ulCommentOffset = 0;
            DlgVarEntry.m_stVAREntry.m_usCommentLength = 0;
            DlgVarEntry.m_stVAREntry.m_ucBitPosition = 0;
            DlgVarEntry.m_stVAREntry.m_usDeviceCode = 0;
            DlgVarEntry.m_stVAREntry.m_ulAddress = 0;
            // The new variable belongs to the worksheet currently selected in the combo.
            DlgVarEntry.m_stVAREntry.m_usWorkSheet = ((ushort)(this.cbWorksheet.SelectedIndex));

            byte[] addressAsBytes;
            // Bytes 2 and 3 of the default address form a little-endian device type. The cast to
            // byte keeps only its low 8 bits, which is byte 2 alone; for example, bytes 0x05 and
            // 0x01 give 5.
            m_EXTFile.GetDefaultAddress(m_usModel, 2, out addressAsBytes);
            DlgVarEntry.m_stVAREntry.m_ucDeviceType = ((byte)(addressAsBytes[2] + (addressAsBytes[3] << 8)));

            // retrieve data types
            DlgVarEntry.m_strDataTypes = new String[m_VARFile.m_DataTypeCount];
            // Name i is data type i, so the names line up with the m_usDataType index in the
            // entry.
            int i;
            for (i = 0; i < m_VARFile.m_DataTypeCount; i++)
            {
                DlgVarEntry.m_strDataTypes[i] = m_VARFile.m_stDataTypeList[i].m_strName;
            }

            // Read-only mode reaches this only if the Add button is enabled, which Initialize ties
            // to m_bEnableEdit.
            DlgVarEntry.Initialize(m_EXTFile, m_usModel, m_bEnableEdit);

            // run edit box
            DialogResult dlgResult = DlgVarEntry.ShowDialog(this);
            // AddVAREntry refuses duplicates and the entry limit with its own messages, so Cancel
            // and a refusal both leave the list as it was.
            if (dlgResult == DialogResult.OK)
            {
                AddVAREntry(DlgVarEntry.m_stVAREntry);
                DrawTree(VARIABLE_LIST);
            }
        }

        /// <summary>
        /// Opens the structure editor with index -1 for a new type, provided VARFile.DATA_TYPE_MAX
        /// leaves room for one more. The dialog gets m_VARFile and the working entries. When it
        /// reports m_DataTypeModified, every variable of m_DataTypeIndex is passed through
        /// ModifyVAREntry so that the change flag and the tree follow.
        /// </summary>
        private void btAddDataType_Click()
        {
            // check max #
            if (m_VARFile.m_DataTypeCount + 1 > VARFile.DATA_TYPE_MAX)
            {
                return;
            }
            // The dialog works on the shared m_VARFile, so on OK this method only needs to record
            // the change.
            DataType dlg = new DataType();
            dlg.Initialize(m_VARFile, m_MyVAREntryList, m_bEnableEdit);
            dlg.m_DataTypeIndex = -1;

            // run
            DialogResult dlgResult = dlg.ShowDialog(this);
            if (dlgResult == DialogResult.OK)
            {
                SetFileChanged();
            }

            // The modified check runs whatever button closed the dialog, so a type change the
            // dialog reports is never lost to change tracking.
            if (dlg.m_DataTypeModified)
            {
                for (int i = 0; i < m_VAREntryCount; i++)
                {
                    if (m_MyVAREntryList[i].m_usDataType == dlg.m_DataTypeIndex)
                    {
                        // rewrite current variable
                        ModifyVAREntry(i, m_MyVAREntryList[i]);
                    }
                }
            }

            // redraw tree
            DrawTree(STRUCTURE_LIST);
        }

        /// <summary>
        /// Same flow as btAddDataType_Click, using the array editor and redrawing the array list.
        /// </summary>
        private void btAddArray_Click()
        {
            // check max #
            if (m_VARFile.m_DataTypeCount + 1 > VARFile.DATA_TYPE_MAX)
            {
                return;
            }
            // Array here resolves to the array type dialog, not System.Array; the sorting code
            // writes System.Array out in full for that reason.
            Array dlg = new Array();
            dlg.Initialize(m_VARFile, m_MyVAREntryList, m_bEnableEdit);
            dlg.m_DataTypeIndex = -1;

            DialogResult dlgResult = dlg.ShowDialog(this);
            if (dlgResult == DialogResult.OK)
            {
                SetFileChanged();
            }

            // Variables of the edited array type are rewritten so the flag is set and the tree
            // redraws their element nodes.
            if (dlg.m_DataTypeModified)
            {
                for (int i = 0; i < m_VAREntryCount; i++)
                {
                    if (m_MyVAREntryList[i].m_usDataType == dlg.m_DataTypeIndex)
                    {
                        // rewrite current variable
                        ModifyVAREntry(i, m_MyVAREntryList[i]);
                    }
                }
            }

            DrawTree(ARRAY_LIST);
        }

        /// <summary>
        /// Stops silently at VARFile.WORKSHEET_COUNT_MAX, then opens the worksheet dialog with
        /// blank names. A result at or above the old count is a new worksheet and is flagged and
        /// redrawn. A lower index means an identical worksheet already exists, and -1 means invalid
        /// names; neither marks a change. Example: with 3 worksheets, a new one returns 3, while a
        /// copy of worksheet 1 returns 1.
        /// </summary>
        private void btAddWorkSheet_Click()
        {
            // check max #
            if (m_VARFile.m_WorkSheetCount + 1 > VARFile.WORKSHEET_COUNT_MAX)
            {
                return;
            }
            // worksheet dialog
            WorkSheet DlgWorkSheet = new WorkSheet(m_bEnableEdit, m_VARFile.m_stWorkSheetList);

            // reset editor data for add
            DlgWorkSheet.m_stWorkSheet.m_strConfigurationName = "";
            DlgWorkSheet.m_stWorkSheet.m_strResourceName = "";
            DlgWorkSheet.m_stWorkSheet.m_strWorkSheetName = "";

            // run
            DialogResult dlgResult = DlgWorkSheet.ShowDialog(this);
            // On OK the names are checked and added by AddWorkSheet, which also appends the combo
            // item.
            if (dlgResult == DialogResult.OK)
            {
                int oldWorkSheetCnt = m_VARFile.m_WorkSheetCount;
                // Capture of oldWorkSheetCnt before this call is what lets a new index be told
                // apart from an existing one.
                int NewWorkSheetIndex = AddWorkSheet(DlgWorkSheet.m_stWorkSheet.m_strConfigurationName,
                                                        DlgWorkSheet.m_stWorkSheet.m_strResourceName,
                                                        DlgWorkSheet.m_stWorkSheet.m_strWorkSheetName);

                // succesfully added a new worksheet
                if (NewWorkSheetIndex >= oldWorkSheetCnt)
                {
                    SetFileChanged();
                    DrawTree(WORKSHEET_LIST);
                }
            }
        }

        /// <summary>
        /// Returns the index of the worksheet with these three names, adding it if needed, or -1.
        /// The configuration name may be empty; the resource and worksheet names must pass
        /// VARFile.IsValidVarName with VAR_WORKSHEET_NAME_MAX. An exact, case-sensitive match on
        /// all three returns the existing index unchanged. The Add button and CSV import both use
        /// it, so importing can create worksheets.
        /// </summary>
        private int AddWorkSheet(String strConfiguratonName, String strResourceName, String strWorkSheetName)
        {
            // variable name
            if (strConfiguratonName != "" && VARFile.IsValidVarName(strConfiguratonName, VARFile.VAR_WORKSHEET_NAME_MAX) == false)
            {
                return -1;
            }

            // An empty resource or worksheet name is accepted only if IsValidVarName accepts it.
            if (VARFile.IsValidVarName(strResourceName, VARFile.VAR_WORKSHEET_NAME_MAX) == false ||
                    VARFile.IsValidVarName(strWorkSheetName, VARFile.VAR_WORKSHEET_NAME_MAX) == false)
            {
                return -1;
            }

            // synthesize worksheet
            VarWorksheet stNewWorksheet;
            stNewWorksheet.m_strConfigurationName = strConfiguratonName;
            stNewWorksheet.m_strResourceName = strResourceName;
            stNewWorksheet.m_strWorkSheetName = strWorkSheetName;

            int i;
            // Duplicate check: comparisons are ordinal and case-sensitive, so "Res1" and "RES1"
            // are different worksheets.
            if (m_VARFile.m_WorkSheetCount > 0)
            {
                for (i = 0; i < m_VARFile.m_WorkSheetCount; i++)
                {
                    if (stNewWorksheet.m_strConfigurationName == m_VARFile.m_stWorkSheetList[i].m_strConfigurationName &&
                        stNewWorksheet.m_strResourceName == m_VARFile.m_stWorkSheetList[i].m_strResourceName &&
                        stNewWorksheet.m_strWorkSheetName == m_VARFile.m_stWorkSheetList[i].m_strWorkSheetName)
                    {
                        return i;
                    }
                }
            }

            // check max #
            if (m_VARFile.m_WorkSheetCount + 1 > VARFile.WORKSHEET_COUNT_MAX)
            {
                // The limit is checked again here because CSV import reaches AddWorkSheet without
                // going through btAddWorkSheet_Click.
                return -1;
            }

            // new worksheet list
            VarWorksheet[] stTempWorkSheetList = new VarWorksheet[m_VARFile.m_WorkSheetCount + 1];

            // copy worksheets
            if (m_VARFile.m_WorkSheetCount > 0)
            {
                // Existing worksheets keep their indices, so variable m_usWorkSheet values stay
                // valid.
                for (i = 0; i < m_VARFile.m_WorkSheetCount; i++)
                {
                    stTempWorkSheetList[i] = m_VARFile.m_stWorkSheetList[i];
                }
            }

            // add one more
            m_VARFile.m_WorkSheetCount++;
            // Example: with 2 worksheets the count becomes 3 and the new one lands at index 2.
            stTempWorkSheetList[m_VARFile.m_WorkSheetCount - 1] = stNewWorksheet;

            // set worksheet list
            m_VARFile.m_stWorkSheetList = null;
            // Replaces the VARFile's array with a one-larger copy; VarWorksheet is a struct, so
            // the stored entries are values.
            m_VARFile.m_stWorkSheetList = (VarWorksheet[])stTempWorkSheetList.Clone();

			// add to combobox and select the first worksheet
            string displayName;
            // Same dotted text as LoadWorkSheetList and the worksheet tree,
            // "config.resource.sheet" or "resource.sheet", so combo item i stays worksheet i.
            if (stNewWorksheet.m_strConfigurationName != "")
            {
                displayName = stNewWorksheet.m_strConfigurationName + '.' + stNewWorksheet.m_strResourceName + '.' + stNewWorksheet.m_strWorkSheetName;
            }
            else
            {
                displayName = stNewWorksheet.m_strResourceName + '.' + stNewWorksheet.m_strWorkSheetName;
            }
            // Appending keeps the combo in step with the list, since the new worksheet is always
            // the last index.
            this.cbWorksheet.Items.Add(displayName);
            // Selection moves to the first worksheet, not the new one.
            this.cbWorksheet.SelectedIndex = 0;

			// The index of the appended worksheet, which is always the last.
			return (m_VARFile.m_WorkSheetCount - 1);
        }

        /// <summary>
        /// Arrays and structures share btDeleteDataType_Click; the argument only chooses which list
        /// is redrawn afterwards.
        /// </summary>
        private void btDelete_Click(object sender, System.EventArgs e)
        {
            // switch depends on list type
            switch (this.cbListType.SelectedIndex)
            {
                // Other SelectedIndex values fall to the default and delete nothing.
                case (ARRAY_LIST):			// array list
                {
                    btDeleteDataType_Click(ARRAY_LIST);
                    break;
                                        }

                case (STRUCTURE_LIST):		// structure list
                {
                    btDeleteDataType_Click(STRUCTURE_LIST);
                    break;
                                        }

                case (VARIABLE_LIST):		// variables list
                {
                    btDeleteVar_Click();
                    break;
                                        }

                case (WORKSHEET_LIST):		// work sheet list
                {
                    btDeleteWorkSheet_Click();
                    break;
                                        }

                default:
                    break;
            }
        }

        /// <summary>
        /// Deletes the selected variable after a Yes/No confirmation that shows its name. Child
        /// nodes are skipped because their Tag is -1.
        /// </summary>
        private void btDeleteVar_Click()
        {
            // variable check
            TreeNode tp = this.tvEntryList.SelectedNode;
            if (tp == null)
            {
                return;
            }
            // Child nodes carry Tag -1, so members and array elements cannot be deleted on their
            // own.
            if ((int)tp.Tag < 0)
            {
                return;
            }
            // The Tag is the index in m_MyVAREntryList, not the node position, because the tree is
            // sorted by name.
            int selectedIndex = ((int)tp.Tag);

            String strVarName = tp.Text;

            // Before making variable deleted by UI, program should check whether it is able to deleted.
            String strConfirmDelete = this.m_rmString.GetString("VAR_MSG_DELETE_VAR") + strVarName + "\n\n" + this.m_rmString.GetString("VAR_MSG_WARN_PLC_VARIABLE");
            DialogResult dlgResult = MessageBox.Show(this, strConfirmDelete, this.m_rmString.GetString("VAR_TITLE_DELETE_VAR"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (dlgResult == DialogResult.Yes)
            {
                // remove variable
                RemoveVAREntry(selectedIndex);
                // RemoveVAREntry has already set the full-change state, so this call only repeats
                // it.
                SetFileChanged();
            }
        }

        /// <summary>
        /// Deletes a user data type. Tags below m_StandardDataTypesCount are refused, so built-in
        /// types stay. A type still referenced by an array, a structure member or a variable is
        /// refused with a message. After VARFile.DeleteDataType succeeds, later types shift down
        /// one index, so variable type indices above the removed one are lowered to match.
        /// </summary>
        private void btDeleteDataType_Click(int ListType)
        {
            // variable check
            TreeNode tp = this.tvEntryList.SelectedNode;
            if (tp == null)
            {
                return;
            }
            // Standard types occupy the first m_StandardDataTypesCount indices, and the data type
            // trees never draw them.
            if ((int)tp.Tag < m_VARFile.m_StandardDataTypesCount || (int)tp.Tag > m_VARFile.m_DataTypeCount)
            {
                return;
            }
            int selectedIndex = ((int)tp.Tag);
            
            // Deletion is blocked while anything still refers to the type, since removing it would
            // leave that reference pointing at a shifted index.
            if (DataTypeUsed((ushort)selectedIndex) == true)
            {
                MessageBox.Show(this.m_rmString.GetString("VAR_MSG_STRUCTURE_DELETE_NG"), this.m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                return;
            }

            String strDataTypeName = tp.Text;

            // Before making variable deleted by UI, program should check whether it is able to deleted.
            String strConfirmDelete = this.m_rmString.GetString("VAR_MSG_DELETE_STRUCTURE") + strDataTypeName + ".";
            DialogResult dlgResult = MessageBox.Show(this, strConfirmDelete, this.m_rmString.GetString("VAR_TITLE_DELETE_STRUCTURE"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (dlgResult == DialogResult.Yes)
            {
                // remove data type
                if (m_VARFile.DeleteDataType(selectedIndex) == true)
                {
                    // rewrite var list indexing
                    for (int i = 0; i < m_VAREntryCount; i++)
                    {
                        // Example: deleting type 12 turns a variable of type 15 into type 14,
                        // while a variable of type 11 keeps 11.
                        if (m_MyVAREntryList[i].m_usDataType > selectedIndex)
                        {
                            m_MyVAREntryList[i].m_usDataType--;
                        }
                    }
                
                    // Only the working variables are renumbered here; any renumbering inside
                    // m_VARFile is left to DeleteDataType.
                    DrawTree(ListType);
                    SetFileChanged();
                }
            }
        }

        /// <summary>
        /// True if usDataTypeID is the element type of any array type, the type of any member of
        /// any structure type, or the type of any working variable. Types with m_usArraySize != 0
        /// count as arrays and are not checked for members.
        /// </summary>
        private bool DataTypeUsed(ushort usDataTypeID)
        {
            // Scans the full data type array, standard types included.
            foreach (VARDataType stDataType in m_VARFile.m_stDataTypeList)
            {
                if (stDataType.m_usArraySize != 0)			// array
                {
                    if (stDataType.m_usArrayType == usDataTypeID)
                    {
                        return true;
                    }
                }
                else if (stDataType.m_sSubItemsInfo != 0)	// struct
                {
                    foreach (VARSubItem stDataSubType in stDataType.m_stSubItems)
                    {
                        if (stDataSubType.m_usDataType == usDataTypeID)
                        {
                            return true;
                        }
                    }
                }
            }

            // Variables are read from the working copy, so unsaved additions also block deletion.
            foreach (VAREntry entry in m_MyVAREntryList)		// variable
            {
                if (entry.m_usDataType == usDataTypeID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes the selected worksheet after confirmation. If variables use it, a second
        /// confirmation is needed, and those variables are removed first. The list then shrinks by
        /// one, variables on later worksheets are renumbered, the combo is refilled and a full
        /// change is recorded.
        /// </summary>
        private void btDeleteWorkSheet_Click()
        {
            // variable check
            if (m_VARFile.m_WorkSheetCount < 1)
            {
                return;
            }

            TreeNode tp = this.tvEntryList.SelectedNode;
            if (tp == null)
            {
                return;
            }
            // Tag is the worksheet index, which DrawTree(VarWorksheet[]) sets from list order.
            if ((int)tp.Tag < 0 || (int)tp.Tag > m_VARFile.m_WorkSheetCount)
            {
                return;
            }
            int selectedIndex = ((int)tp.Tag);

            String strWorkSheetName = tp.Text;
            String strConfirmDelete = this.m_rmString.GetString("VAR_MSG_DELETE_WORKSHEET") + strWorkSheetName;
            DialogResult dlgResult = MessageBox.Show(this, strConfirmDelete, this.m_rmString.GetString("VAR_TITLE_DELETE_WORKSHEET"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (dlgResult == DialogResult.Yes)
            {
                // check use status
                bool bUsed = false;
                // Worksheet indices in the entries still refer to the old numbering at this point,
                // before the renumbering below.
                foreach (VAREntry entry in m_MyVAREntryList)
                {
                    if (entry.m_usWorkSheet == selectedIndex)
                    {
                        bUsed = true;
                        break;
                    }
                }

                if (bUsed == true)
                {
                    // Answering No here cancels the whole deletion, and the worksheet stays.
                    dlgResult = MessageBox.Show(this, this.m_rmString.GetString("VAR_MSG_DELETE_WORKSHEET2"), this.m_rmString.GetString("VAR_TITLE_DELETE_WORKSHEET"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (dlgResult == DialogResult.No)
                    {
                        // cancel
                        return;
                    }

                    // delete used entries first
                    if (bUsed == true)
                    {
                        // delete entries used by this worksheet
                        for (int i = 0; i < m_VAREntryCount;)
                        {
                            // i only moves on when nothing was removed, because RemoveVAREntry
                            // shifts the next entry into slot i and lowers m_VAREntryCount.
                            // Example: with entries on worksheets [1,1,0] and worksheet 1 deleted,
                            // slot 0 is removed twice, then i advances past the remaining entry.
                            if (m_MyVAREntryList[i].m_usWorkSheet == selectedIndex)
                            {
                                // remove variable
                                RemoveVAREntry(i);
                            }
                            else
                            {
                                i++;
                            }
                        }
                    }
                }

                // worksheet list 
                m_VARFile.m_WorkSheetCount--;
                // The count has already been lowered, so this array has room for the worksheets
                // that remain.
                VarWorksheet[] stTempWorkSheetList = new VarWorksheet[m_VARFile.m_WorkSheetCount];

                // copy list
                for (int i = 0, j = 0; i < m_VARFile.m_WorkSheetCount; i++, j++)
                {
                    // j walks the old list and skips selectedIndex once. Example: 4 worksheets,
                    // delete index 1: i=0 takes 0, i=1 takes 2, i=2 takes 3.
                    if (j == selectedIndex)
                    {
                        j++;
                    }

                    // Worksheets after the deleted one land one index lower, which the renumbering
                    // below mirrors in the entries.
                    stTempWorkSheetList[i] = m_VARFile.m_stWorkSheetList[j];
                }

                // new worksheet list
                m_VARFile.m_stWorkSheetList = null;
                // The VARFile's array is replaced by an exact-size copy.
                m_VARFile.m_stWorkSheetList = (VarWorksheet[])stTempWorkSheetList.Clone();

                // adjust worksheet index
                for (int i = 0; i < m_VAREntryCount; i++)
                {
                    // Keeps each variable on the same worksheet after the shift; for example,
                    // worksheet 3 becomes 2 when worksheet 1 is removed.
                    if (m_MyVAREntryList[i].m_usWorkSheet > selectedIndex)
                    {
                        m_MyVAREntryList[i].m_usWorkSheet--;
                    }
                }

				// Rebuilds the combo from the shortened list and selects the first worksheet, if
				// any are left.
				LoadWorkSheetList();

                // The worksheet tree is redrawn so its Tags match the new indices.
                DrawTree(WORKSHEET_LIST);

                SetFileChanged();
            }
        }

        /// <summary>
        /// In read-only mode this reuses the double-click handler, and the editors open with
        /// m_bEnableEdit false.
        /// </summary>
        private void btView_Click(object sender, System.EventArgs e)
        {
            tvEntryList_DoubleClick(sender, e);
        }

        /// <summary>
        /// Runs when the user accepts a file in the import dialog. A .csv name imports variables
        /// and a .iec name imports type definitions, each reading the full FileName. Any other
        /// extension returns early without a redraw.
        /// </summary>
        private void ImportFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // extract filename
            String strFileName;
            String strFullPathName;
            String strFileExtension;

            // Splits the path at the last directory separator. Example: "C:\data\vars.csv" gives
            // the path "C:\data", the name "vars.csv" and the extension "csv". The extension test
            // ignores case.
            int nOpenFileNameLength = this.ImportFileDialog.FileName.Trim().Length;
            int nFindSeparator = this.ImportFileDialog.FileName.Trim().LastIndexOf(Path.DirectorySeparatorChar);
            strFileName = this.ImportFileDialog.FileName.Trim().Substring(nFindSeparator, nOpenFileNameLength - nFindSeparator);
            strFileName = strFileName.Remove(0, 1);
            strFileName = strFileName.Trim();
            strFullPathName = this.ImportFileDialog.FileName.Trim().Substring(0, nFindSeparator);
            strFileExtension = strFileName.Substring(strFileName.LastIndexOf(".") + 1);
            // The comparison ignores case, so "VARS.CSV" and "vars.csv" both take the CSV path.
            if (string.Compare(strFileExtension, "CSV", true) == 0)
            {
                // import from CSV
                ImportCSVFile(strFileName, strFullPathName);
            }
            else if (string.Compare(strFileExtension, "IEC", true) == 0)
            {
                // import from IEC
                ImportIECFile(this.ImportFileDialog.FileName);
            }
            else
            {
                return; // invalid extension
            }

            // redraw tree
            DrawTree(this.cbListType.SelectedIndex);
        }

        /// <summary>
        /// Reads the file twice with code page 932: once to count non-empty lines and size the
        /// record array, then to parse each line into an EditDriver.CsvRecord. Row 0 must name the
        /// Variable, POU/Worksheet, Datatype, I/O Address and Comment columns; Blocktype is
        /// optional. Later rows go through ImportVar, then a summary is shown and the failure log
        /// may be saved. Any exception, such as an empty file where row 0 does not exist, is shown
        /// as its message.
        /// </summary>
        private void ImportCSVFile(string strCSVFile, string strCSVFilePath)
        {
            int importCountOK = 0;

            int variableColIndex = 0;
            int worksheetColIndex = 0;
            int datatypeColIndex = 0;
            int addressColIndex = 0;
            int commentColIndex = 0;
            int blocktypeColIndex = 0;

            // Ends as the highest index among the header columns found; a data row needs more
            // cells than that.
            int requiredColCount = 0;

            try
            {
                // Only non-empty lines are counted, so the second pass fills exactly this many
                // records.
                StreamReader sr = new StreamReader(ImportFileDialog.FileName, System.Text.Encoding.GetEncoding(932));
                String strTemp;
                // Counts Lines..
                int GetRecordCount = 0;
                while ((strTemp = sr.ReadLine()) != null)
                {
                    if (strTemp.Length != 0)
                    {
                        GetRecordCount++;
                    }
                }
                sr.Close();

                // The array is sized from the first pass; index 0 is the header row.
                EditDriver.CsvRecord[] ArrayOfEditDriver = new EditDriver.CsvRecord[GetRecordCount];
                sr = new StreamReader(ImportFileDialog.FileName, System.Text.Encoding.GetEncoding(932));
                // This will be the index position of EditDriver Array
                int IndexOfEditDriver = 0;
                while ((strTemp = sr.ReadLine()) != null)
                {
                    if (strTemp.Length != 0)
                    {
                        ArrayOfEditDriver[IndexOfEditDriver] = new EditDriver.CsvRecord(strTemp);
                        IndexOfEditDriver++;
                    }
                }
                sr.Close();

                // Flags for each header found; Blocktype alone may be missing.
                bool bVariableFound = false;
                bool bWorksheetFound = false;
                bool bDatatypeFound = false;
                bool bAddressFound = false;
                bool bCommentFound = false;
                bool bBlocktypeFound = false;

                // clear log status
                m_ImportFailCount = 0;
                // The log is cleared before the header checks, so a format error leaves it empty.
                m_FailedVariablesLog.Clear();

                // find out all required columns index
                for (int i = 0; i < ArrayOfEditDriver[0].GetCols(); i++)
                {
                    // Header names must match exactly, case and spacing included.
                    if (ArrayOfEditDriver[0][i] == "Variable")
                    {
                        bVariableFound = true;
                        variableColIndex = i;
                        // Plain assignment works here because columns are scanned in ascending
                        // order, so any index found later is larger. Example: a header
                        // "Comment,Variable,Datatype,POU/Worksheet,I/O Address" gives 4, so rows
                        // need at least 5 cells.
                        requiredColCount = variableColIndex;
                    }
                    else if (ArrayOfEditDriver[0][i] == "POU/Worksheet")
                    {
                        bWorksheetFound = true;
                        worksheetColIndex = i;
                        if (worksheetColIndex > requiredColCount)
                        {
                            requiredColCount = worksheetColIndex;
                        }
                    }
                    else if (ArrayOfEditDriver[0][i] == "Datatype")
                    {
                        bDatatypeFound = true;
                        datatypeColIndex = i;
                        if (datatypeColIndex > requiredColCount)
                        {
                            requiredColCount = datatypeColIndex;
                        }
                    }
                    else if (ArrayOfEditDriver[0][i] == "I/O Address")
                    {
                        bAddressFound = true;
                        addressColIndex = i;
                        if (addressColIndex > requiredColCount)
                        {
                            requiredColCount = addressColIndex;
                        }
                    }
                    else if (ArrayOfEditDriver[0][i] == "Comment")
                    {
                        bCommentFound = true;
                        commentColIndex = i;
                        if (commentColIndex > requiredColCount)
                        {
                            requiredColCount = commentColIndex;
                        }
                    }
                    else if (ArrayOfEditDriver[0][i] == "Blocktype")
                    {
                        bBlocktypeFound = true;
                        blocktypeColIndex = i;
                        if (blocktypeColIndex > requiredColCount)
                        {
                            requiredColCount = blocktypeColIndex;
                        }
                    }
                }

                // Any missing required column stops the import with a format message and no
                // changes.
                if (bVariableFound == false
                    || bWorksheetFound == false
                    || bDatatypeFound == false
                    || bAddressFound == false
                    || bCommentFound == false
                    )
                {
                    // not found required columns
                    MessageBox.Show(this, m_rmString.GetString("VAR_MSG_CSV_FORMAT_ERROR"), m_rmString.GetString("VAR_TITLE_CSV_IMPORT_ERROR"));
                }
                else
                {
                    bool bIsImportComments;
                    DialogResult dlgResult;
                    // No turns comment import off for every row of this file.
                    bIsImportComments = true;
                    dlgResult = MessageBox.Show(this, m_rmString.GetString("VAR_MSG_CSV_IMPORT_COMMENTS"), m_rmString.GetString("VAR_TITLE_CSV_IMPORT_COMMENTS"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (dlgResult == DialogResult.No)
                    {
                        bIsImportComments = false;
                    }

                    // import local variables from CSV file
                    this.SuspendLayout();
                    // The overwrite policy starts at ASK for each file.
                    m_OverWriteMode = ((int)OVERWRITE_OPTIONS.OVERWRITE_ASK);
                    // Starts at 1 to skip the header row.
                    for ( int i= 1; i < ArrayOfEditDriver.Length;i++)
                    {
                        // Rows with too few cells are skipped without a log line or failure count.
                        if (ArrayOfEditDriver[i].GetCols() > requiredColCount)
                        {
                            // Compares only the first 12 characters with "VAR_EXTERNAL", so
                            // "VAR_EXTERNAL_X" rows are skipped as well; skipped rows are not
                            // counted.
                            if (bBlocktypeFound == true && String.Compare(ArrayOfEditDriver[i][blocktypeColIndex], 0, "VAR_EXTERNAL", 0, 12) == 0)
                            {
                                // skip global variables
                            }
                            else
                            {
                                // The first cell must be non-empty, whatever column that is, and
                                // the && keeps ImportVar from running for such rows.
                                if ((ArrayOfEditDriver[i][0] != "") && (ImportVar(bIsImportComments, ArrayOfEditDriver[i][worksheetColIndex], ArrayOfEditDriver[i][variableColIndex], ArrayOfEditDriver[i][datatypeColIndex], ArrayOfEditDriver[i][addressColIndex], ArrayOfEditDriver[i][commentColIndex]) == true))
                                {
                                    importCountOK++;
                                }
                            }
                        }
                    }
                    this.ResumeLayout();

                    // redraw tree
                    DrawTree(this.cbListType.SelectedIndex);

                    // post import log
                    string formatString;
                    // Failures lead to a Yes/No prompt offering to save the log; otherwise a plain
                    // count message is shown.
                    if (m_ImportFailCount > 0)
                    {
                        formatString = importCountOK.ToString() + m_rmString.GetString("VAR_MSG_CSV_IMPORT_COUNT");
                        formatString += "\n";
                        formatString += m_ImportFailCount.ToString() + m_rmString.GetString("VAR_MSG_CSV_IMPORT_FAIL_COUNT");
                        formatString += "\n";
                        formatString += "\n";
                        formatString += m_rmString.GetString("VAR_MSG_CSV_ERROR_LOG");

                        dlgResult = MessageBox.Show(formatString, m_rmString.GetString("VAR_TITLE_CSV_IMPORT_ERROR"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (dlgResult == DialogResult.Yes)
                        {
                            // The OK count is the number of rows ImportVar accepted; failures are
                            // those ImportVar counted.
                            LogFailedData(true, importCountOK, m_ImportFailCount);
                        }
                    }
                    else
                    {
                        if (importCountOK == 0)
                        {
                            formatString = m_rmString.GetString("VAR_MSG_CSV_IMPORT_COUNT_ZERO");
                        }
                        else
                        {
                            formatString = importCountOK.ToString() + m_rmString.GetString("VAR_MSG_CSV_IMPORT_COUNT");
                        }
                        MessageBox.Show(this, formatString, m_rmString.GetString("VAR_TITLE_CSV_IMPORT_COUNT"));
                    }

                    // The flag is only set when at least one row was added or overwritten.
                    if (importCountOK > 0)
                    {
                        SetFileChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the import, but rows already imported stay in the working
                // list.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds one entry from CSV text and adds or overwrites it. Only data type and address
        /// errors are logged and counted. An unresolved worksheet or a declined overwrite just
        /// returns false. True means the entry was added or overwritten.
        /// </summary>
        private bool ImportVar(bool bImportComments, string strWorksheetName, string strVarName, string strDataType, string strAddress, string strComment)
        {
            VAREntry newEntry;

            // newEntry is a struct declared without new, so every field is set before it is used
            // as a whole.
            newEntry.m_strVarName = "";
            newEntry.m_ulVarNameOffset = 0;
            newEntry.m_usVarNameLength = 0;
            newEntry.m_usDeviceCode = 0;
            newEntry.m_usDataType = 0;
            newEntry.m_usVarNameLength = 0;
            newEntry.m_strComment = "";
            newEntry.m_ulCommentOffset = 0;
            newEntry.m_usCommentLength = 0;
            newEntry.m_ulAddress = 0;
            newEntry.m_ucBitPosition = 0;
            newEntry.m_ucDeviceType = 0;
            newEntry.m_usWorkSheet = 0;

            // Resolving the worksheet may add a new worksheet as a side effect, even when this
            // variable fails later.
            int worksheetIndex = GetWorksheetFromCSV(strWorksheetName);
            if (worksheetIndex == -1)
            {
                return false;
            }
            else
            {
                newEntry.m_usWorkSheet = ((ushort)worksheetIndex);
            }

            // Stays -1 unless an existing variable is to be overwritten.
            int currentVariableIndex = -1;
            // Only entries on the same worksheet are compared, and the name comparison is
            // case-sensitive.
            for (int i = 0; i < m_VAREntryCount; i++)
            {
                if (m_MyVAREntryList[i].m_usWorkSheet == newEntry.m_usWorkSheet)
                {
                    string varName = m_MyVAREntryList[i].m_strVarName;
                    if (String.Compare(strVarName, varName) == 0)
                    {
                        // Under ASK, No skips the variable and Yes overwrites it. Ticking
                        // apply-to-all fixes that choice for the rest of the file. Any other
                        // dialog result keeps scanning with no index chosen.
                        if (m_OverWriteMode == ((int)OVERWRITE_OPTIONS.OVERWRITE_ASK))
                        {
                            // ask user confirmation
                            ImportConfirm conDlg = new ImportConfirm();
                            conDlg.lbVarName.Text = strVarName;
                            // The confirm dialog is shown without an owner.
                            DialogResult importResult = conDlg.ShowDialog();
                            if (importResult == DialogResult.No)
                            {
                                if (conDlg.chApplyToAll.Checked == true)
                                {
                                    m_OverWriteMode = ((int)OVERWRITE_OPTIONS.OVERWRITE_NONE);
                                }
                                return false;
                            }
                            else if (importResult == DialogResult.Yes)
                            {
                                if (conDlg.chApplyToAll.Checked == true)
                                {
                                    m_OverWriteMode = ((int)OVERWRITE_OPTIONS.OVERWRITE_ALL);
                                }
                                // The existing slot is remembered and overwritten below after the
                                // new values are checked.
                                currentVariableIndex = i;
                                break;
                            }
                        }
                        else if (m_OverWriteMode == ((int)OVERWRITE_OPTIONS.OVERWRITE_ALL))
                        {
                            currentVariableIndex = i;
                            break;
                        }
                        else if (m_OverWriteMode == ((int)OVERWRITE_OPTIONS.OVERWRITE_NONE))
                        {
                            return false;
                        }
                    }
                }
            }

            newEntry.m_strVarName = strVarName;
            bool bFoundDataType = false;
            // There is no break, so if two types share a name the last one wins; the match is
            // case-sensitive.
            for (int i = 0; i < m_VARFile.m_DataTypeCount; i++)
            {
                if (String.Compare(strDataType, m_VARFile.m_stDataTypeList[i].m_strName) == 0)
                {
                    bFoundDataType = true;
                    newEntry.m_usDataType = ((ushort)i);
                }
            }

            // An unknown type name is logged with the variable name and counted as a failure.
            if (bFoundDataType == false)
            {
                string buf = strVarName + ":" + m_rmString.GetString("VAR_ERROR_LOG_ERROR1");
                m_FailedVariablesLog.Add(buf);
                m_ImportFailCount++;
                return false;
            }

            byte[] DeviceItemBytes;
            // BOOL variables take a different conversion path below.
            bool bCheckIsTypeNameBit = false;
            if (newEntry.m_usDataType == (ushort)VARFile.DRV_PRIVATO_VAR_DATA_TYPES.PRIVATO_VAR_DATA_TYPE_BOOL)
            {
                bCheckIsTypeNameBit = true;
            }
            string regeneratedAddress = strAddress;

            // convert address into length , padded address
            regeneratedAddress = GetAddressFromCSV(strAddress);
            // A null from GetAddressFromCSV means the address text has an unsupported shape.
            if (regeneratedAddress == null)
            {
                string buf = strVarName + ":" + m_rmString.GetString("VAR_ERROR_LOG_ERROR5");
                m_FailedVariablesLog.Add(buf);
                m_ImportFailCount++;
                return false;
            }

            // convert padded address into DeviceItem
            bool bImportCheckError = false;

            // BOOL accepts only the conversion whose last argument is true. Other types accept
            // either conversion, then must have a zero low nibble in byte 0 and must convert back
            // to a string, which also replaces regeneratedAddress.
            if (bCheckIsTypeNameBit == true)
            {
                if (m_EXTFile.StringToDeviceItem(0, regeneratedAddress, out DeviceItemBytes, true) != 0)
                {
                    bImportCheckError = true;
                }
            }
            else
            {
                if (m_EXTFile.StringToDeviceItem(0, regeneratedAddress, out DeviceItemBytes, true) != 0 &&
                    m_EXTFile.StringToDeviceItem(0, regeneratedAddress, out DeviceItemBytes, false) != 0)
                {
                    bImportCheckError = true;
                }
                else if ((DeviceItemBytes[0] & 0x0f) != 0)
                {
                    // The low nibble of byte 0 is the bit position, as split out below, so a
                    // non-BOOL address may not name a bit.
                    bImportCheckError = true;
                }
                else if (m_EXTFile.DeviceItemToString(0, DeviceItemBytes, out regeneratedAddress, false) != 0)
                {
                    bImportCheckError = true;
                }
            }

            // Any conversion error is logged against the variable name and counted.
            if (bImportCheckError == true)
            {
                string buf = strVarName + ":" + m_rmString.GetString("VAR_ERROR_LOG_ERROR4");
                m_FailedVariablesLog.Add(buf);
                m_ImportFailCount++;
                return false;
            }

            // split DeviceItem into DeviceType, Address, BitPosition
            ushort usDeviceType = DeviceItemBytes[2];
            // Bytes 2 and 3 form a little-endian device type, and only its low byte is stored in
            // m_ucDeviceType.
            usDeviceType |= ((ushort)(DeviceItemBytes[3] << 8));
            newEntry.m_ucDeviceType = ((byte)usDeviceType);
            // Bytes 4-7 form a little-endian address. Example: 0x10, 0x00, 0x01, 0x00 give
            // 0x00010010, which is 65552.
            newEntry.m_ulAddress = (((uint)DeviceItemBytes[4]) | (((uint)(DeviceItemBytes[5])) << 8) | (((uint)(DeviceItemBytes[6])) << 16) | (((uint)(DeviceItemBytes[7])) << 24));
            newEntry.m_ucBitPosition = ((byte)(DeviceItemBytes[0] & 0x0f));

            // comments
            if (bImportComments)
            {
                // Comments are cut to 255 characters. With comment import off, the comment stays
                // empty, even when overwriting an entry that had one.
                if (strComment.Length > 255)
                {
                    newEntry.m_strComment = strComment.Substring(0, 255);
                }
                else
                {
                    newEntry.m_strComment = strComment;
                }
            }

            // check variable existence:
            // add/modify the variable in list

            if (currentVariableIndex >= 0)
            {
                // Overwrite replaces the whole entry, comment included, and redraws the tree.
                ModifyVAREntry(currentVariableIndex, newEntry);
            }
            else
            {
                // New entries are appended without a redraw; ImportCSVFile redraws once at the
                // end. A refused add (the name in other letter case, or the limit) keeps the count.
                int nCountBefore = m_VAREntryCount;
                AddVAREntry(newEntry, true);
                return m_VAREntryCount > nCountBefore;
            }
            // Reached only after a successful overwrite.
            return true;
        }

        private string GetAddressFromCSV(string strInAddress)
        {
            String strOutAddress = strInAddress;

            // Fewer than 3 characters cannot hold the '%', area and size letters.
            if (strInAddress.Length < 3 || strInAddress[0] != '%')
            {
                return null;
            }

            if (strInAddress[1] != 'M' && strInAddress[1] != 'I' && strInAddress[1] != 'Q')
            {
                return null;
            }

            // Example: "%QD4" becomes "%QW4".
            if (strInAddress[2] == 'D')
            {
                strOutAddress = strInAddress.Substring(0, 2) + 'W' + strInAddress.Substring(3);
            }
            else if (strInAddress[2] != 'X' && strInAddress[2] != 'W')
            {
                return null;
            }

            // For M addresses the dots are counted in the input. X needs 1 to 3 dots; with exactly
            // 1, "1." is inserted after the prefix. W or D with no dots gets "1." inserted, 1 or 2
            // dots pass, and more are refused. Examples: "%MX10.3" becomes "%MX1.10.3", "%MD20"
            // becomes "%MW1.20", and "%MX10" gives null.
            if (strInAddress[1] == 'M')
            {
                // check address format

                // 1. count dot char
                int dotCount = 0;
                // Counting stops early once a fourth dot is found.
                for (int i = strInAddress.IndexOf('.'); i != -1; i = strInAddress.IndexOf('.', i + 1))
                {
                    dotCount++;
                    if (dotCount > 3)
                    {
                        // bogus!
                        return null;
                    }
                }

                // 2. add missing address digits for variable points
                if (strInAddress[2] == 'X')
                {
                    // Two or three dots already give the full form and pass unchanged.
                    switch (dotCount)
                    {
                        case 1:
                            strOutAddress = strOutAddress.Substring(0, 3) + '1' + '.' + strOutAddress.Substring(3);
                            break;
                        case 0:
                            return null;
                        default:
                            break;
                    }
                }
                else
                {
                    // The inserted "1." keeps any D-to-W change already made, since it works on
                    // strOutAddress.
                    switch (dotCount)
                    {
                        case 0:
                            strOutAddress = strOutAddress.Substring(0, 3) + '1' + '.' + strOutAddress.Substring(3);
                            break;
                        case 1:
                        case 2:
                            break;
                        default:
                            return null;
                    }
                }
            }

            // internal variables
            return strOutAddress;
        }

        /// <summary>
        /// Parses a worksheet path and returns AddWorkSheet's index for it, creating the worksheet
        /// if new, or -1. Accepted forms are "C\config\R\resource\sheet.VB" and
        /// "POE\resource\sheet.VB". Example: "C\Cfg1\R\Res1\Main.VB" gives ("Cfg1", "Res1",
        /// "Main"), and "POE\Res1\Main.VB" gives ("", "Res1", "Main").
        /// </summary>
        private int GetWorksheetFromCSV(string strWorkSheetIn)
        {
            string leftString;
            string worksheetName;

            // Without any backslash the text cannot be one of the two forms.
            int firstBackSlashIndex = strWorkSheetIn.IndexOf('\\');
            if (firstBackSlashIndex == -1)
            {
                return -1;
            }

            leftString = strWorkSheetIn.Substring(0, firstBackSlashIndex);

            string configName;
            // The first segment must be exactly "C" or "POE".
            if (leftString == "C")
            {
                // configuration name
                leftString = strWorkSheetIn.Substring(firstBackSlashIndex + 1);
                firstBackSlashIndex = leftString.IndexOf('\\');
                if (firstBackSlashIndex == -1)
                {
                    return -1;
                }
                configName = leftString.Substring(0, firstBackSlashIndex);
                // The segment after the configuration must start with 'R'.
                if (leftString[firstBackSlashIndex + 1] != 'R')
                {
                    return -1;
                }
                // Skips the backslash, the 'R' and the character after it, which is expected to be
                // the next backslash.
                leftString = leftString.Substring(firstBackSlashIndex + 3);
            }
            else if (leftString == "POE")
            {
                // POE paths have no configuration, and AddWorkSheet allows an empty one.
                configName = "";
                leftString = strWorkSheetIn.Substring(firstBackSlashIndex + 1);
            }
            else
            {
                return -1;
            }

            // The resource name runs up to the next backslash.
            firstBackSlashIndex = leftString.IndexOf('\\');
            if (firstBackSlashIndex == -1)
            {
                return -1;
            }
            string resourceName = leftString.Substring(0, firstBackSlashIndex);
            leftString = leftString.Substring(firstBackSlashIndex + 1);

            // The worksheet name ends at its first dot, so a name containing a dot leaves a
            // remainder that fails the "VB" test.
            firstBackSlashIndex = leftString.IndexOf('.');
            if (firstBackSlashIndex == -1)
            {
                return -1;
            }
            worksheetName = leftString.Substring(0, firstBackSlashIndex);
            leftString = leftString.Substring(firstBackSlashIndex + 1);

            // The extension must be exactly "VB", case included.
            if (leftString != "VB")
            {
                return -1;
            }

            // Names are validated there, so invalid names also give -1.
            return AddWorkSheet(configName, resourceName, worksheetName);
        }

        /// <summary>
        /// Imports IEC type declarations from every block between a trimmed "TYPE" line and an
        /// exact "END_TYPE" line. Each declaration is joined until it ends with ';' and split at
        /// its first ':' into a name and a body. A body starting with STRUCT or ARRAY becomes a
        /// list for ImportDataType; other bodies and lines without ':' are skipped. An exception
        /// inside one declaration sets bCheckError and parsing continues with the next line.
        /// </summary>
        private void ImportIECFile(String strFile)
        {
            StreamReader sr = null;
            try
            {
                // Read with code page 932, like the CSV import.
                sr = new StreamReader(strFile, System.Text.Encoding.GetEncoding(932));
                String buf;
                int i;

                // If no TYPE line is ever seen, the file is reported as a format error.
                bool bAtLeastOneTypeFound = false;

                // clear log status
                m_ImportFailCount = 0;
                m_FailedVariablesLog.Clear();
                // Overwrite confirmation starts at ASK for each file.
                m_OverWriteMode = ((int)OVERWRITE_OPTIONS.OVERWRITE_ASK);

                // Counts accepted types across all TYPE blocks of this file.
                m_ImportDataTypeCount = 0;

                // Set once any declaration throws; it adds a format note to the summary but does
                // not stop the import.
                bool bCheckError = false;
                // Lines outside TYPE blocks are ignored.
                while ((buf = sr.ReadLine()) != null)
                {
                    // skip spaces
                    buf = buf.Trim();

                    // The line is trimmed first, so an indented "TYPE" still opens a block.
                    if (buf == "TYPE")
                    {
                        // mark important/indicator var: TYPE - found
                        bAtLeastOneTypeFound = true;

                        // This test uses the raw line, so "END_TYPE" must have no surrounding
                        // spaces; an END_TYPE line with spaces is read as a declaration instead.
                        while ((buf = sr.ReadLine()) != "END_TYPE")
                        {
                            // check EOF: must have ENDTYPE!
                            if (buf == null)
                            {
                                break;
                            }
                            // Each declaration has its own try, so one bad declaration does not
                            // end the block.
                            try
                            {
                                // check empty
                                if (buf.Trim().Length == 0)
                                {
                                    continue;
                                }

                                // 1. insure line ends with ";"
                                buf = InsureLineEndsWith(sr, buf, ';');
                                // Example: "Point : STRUCT" joined with the next line "x : INT;"
                                // gives "Point : STRUCTx : INT;".
                                buf = buf.Trim();

                                // 2. scan for ":" char
                                if ((i = buf.IndexOf(':')) == -1)
                                {
                                    // 3. continue to next sorrounding while loop
                                    continue;
                                }
                                else
                                {
                                    // Element 0 is the type name; structures then add name/type
                                    // pairs, arrays add lower bound, upper bound and element type.
                                    ArrayList strDataTypeList = new ArrayList();

                                    // The type name is the text before the first ':'.
                                    String strDataTypeName = buf.Substring(0, i);
                                    strDataTypeName = strDataTypeName.Trim();
                                    buf = buf.Substring(i + 1);
                                    buf = buf.Trim();

                                    // The list starts with the type name, which ImportDataType
                                    // matches against existing types.
                                    strDataTypeList.Add(strDataTypeName);

                                    // 3. if next data contains "STRUCT"
                                    // 		STRUCT-ELEMENT-TYPE
                                    if ((i = buf.IndexOf("STRUCT", 0, Math.Min(6, buf.Length))) != -1)
                                    {
                                        // mark error
                                        bool bEndStructMissing = false;

                                        // find next structure elements until "END_STRUCT"
                                        buf = buf.Substring(i + 6);
                                        // STRUCT must start within the first 6 characters of the
                                        // body; the text after it is the first member line.
                                        buf = buf.Trim();
                                        // Reads members until a line containing END_STRUCT.
                                        // Example: "x : INT;", "y : REAL;", "END_STRUCT;" after
                                        // "Point" give ["Point","x","INT","y","REAL"].
                                        while (buf.IndexOf("END_STRUCT") == -1)
                                        {
                                            // add data type description to the list by parsing
                                            // - variable name, type anme
                                            if ((i = buf.IndexOf(':')) == -1)
                                            {
                                                // bEndStructMissing set true means no END_STRUCT was
                                                // reached, either at a line with no ':' or at end of
                                                // file, and the structure is logged as failed.
                                                bEndStructMissing = true;
                                                break;
                                            }

                                            // Member name before ':' and type after it, minus the
                                            // trailing ';'.
                                            String strStructElementName = buf.Substring(0, i);
                                            strStructElementName = strStructElementName.Trim();
                                            // remove ':' char
                                            i++;
                                            // Length - 1 - i drops the last character, the ';'
                                            // that InsureLineEndsWith ensures.
                                            String strStructTypeName = buf.Substring(i, buf.Length - 1 - i);
                                            strStructTypeName = strStructTypeName.Trim();

                                            // add
                                            strDataTypeList.Add(strStructElementName);
                                            strDataTypeList.Add(strStructTypeName);

                                            // next line
                                            buf = sr.ReadLine();
                                            // Only zero-length lines are skipped here; a line of
                                            // spaces is processed as a member line.
                                            while (buf != null && buf.Length == 0)
                                            {
                                                buf = sr.ReadLine();
                                            }
                                            // End of file inside a structure marks the whole
                                            // structure as failed.
                                            if (buf == null)
                                            {
                                                bEndStructMissing = true;
                                                break;
                                            }
                                            // insure ';' char match
                                            buf = InsureLineEndsWith(sr, buf, ';');
                                        }

                                        // 3.1 read elements until "END_STRUCT" - done -
                                        if (bEndStructMissing == false)
                                        {
                                            // ImportDataType logs its own reason, so only the
                                            // count is raised here.
                                            if (ImportDataType(false, strDataTypeList) == false)
                                            {
                                                m_ImportFailCount++;
                                            }
                                        }
                                        else
                                        {
                                            // A structure without END_STRUCT, or with a member
                                            // line lacking ':', is logged once under its type
                                            // name.
                                            String failMsg = strDataTypeName + ":" + m_rmString.GetString("VAR_ERROR_LOG_ERROR2");
                                            m_FailedVariablesLog.Add(failMsg);
                                            m_ImportFailCount++;
                                        }
                                    }
                                    else if ((i = buf.IndexOf("ARRAY", 0, Math.Min(5, buf.Length))) != -1)
                                    {
                                        // 3.2 if next data contains "ARRAY"
                                        // 		ARRAY-TYPE-DECL

                                        bool bParseError = false;

                                        // Skips the five letters of ARRAY; the rest should read
                                        // "[low..high] OF type;".
                                        buf = buf.Substring(i + 5);
                                        buf = buf.Trim();

                                        // array definition
                                        String strArrayRangeLower = "0";
                                        // The lower bound defaults to "0" but is always replaced
                                        // on a successful parse.
                                        String strArrayRangeHigher = "";
                                        String strArrayType = "";
                                        // The first "OF" in the rest of the line splits the bounds
                                        // from the element type.
                                        if ((i = buf.IndexOf("OF")) != -1)
                                        {
                                            // Text before OF, e.g. "[0..9]", holds the bounds.
                                            strArrayRangeHigher = buf.Substring(0, i);
                                            strArrayRangeHigher = strArrayRangeHigher.Trim();
                                            // skip "OF" -2 chars
                                            i += 2;
                                            // Element type runs from after OF to before the final
                                            // ';'. Example: "[0..9] OF INT;" gives "INT".
                                            strArrayType = buf.Substring(i, buf.Length - 1 - i);
                                            strArrayType = strArrayType.Trim();

                                            // Bounds need "..", an opening '[' and a closing ']';
                                            // a missing piece is logged as a parse error.
                                            if ((i = strArrayRangeHigher.IndexOf("..")) == -1)
                                            {
                                                bParseError = true;
                                            }
                                            else
                                            {
                                                // Example: "[0..9]" splits into "[0" and "9]".
                                                strArrayRangeLower = strArrayRangeHigher.Substring(0, i);
                                                strArrayRangeHigher = strArrayRangeHigher.Substring(i + 2);

                                                if ((i = strArrayRangeLower.IndexOf('[')) == -1)
                                                {
                                                    bParseError = true;
                                                }
                                                else
                                                {
                                                    strArrayRangeLower = strArrayRangeLower.Substring(i + 1);
                                                    // int.Parse normalises the bound, so "[ 00" gives
                                                    // "0"; text that is not a number throws and lands in
                                                    // the catch below.
                                                    strArrayRangeLower = int.Parse(strArrayRangeLower).ToString();

                                                    if ((i = strArrayRangeHigher.IndexOf(']')) == -1)
                                                    {
                                                        bParseError = true;
                                                    }
                                                    else
                                                    {
                                                        // Upper bound example: "9]" gives "9".
                                                        strArrayRangeHigher = int.Parse(strArrayRangeHigher.Substring(0, i)).ToString();
                                                    }
                                                }
                                            }

                                        }
                                        else
                                        {
                                            bParseError = true;
                                        }
                                        // A parse failure is logged under the type name and
                                        // counted.
                                        if (bParseError == true)
                                        {
                                            // no parameter found
                                            String failMsg = strDataTypeName + ":" + m_rmString.GetString("VAR_ERROR_LOG_ERROR2");
                                            m_FailedVariablesLog.Add(failMsg);
                                            m_ImportFailCount++;
                                        }
                                        else
                                        {
                                            // add array definition

                                            strDataTypeList.Add(strArrayRangeLower);
                                            // Example: "Arr : ARRAY [0..9] OF INT;" yields
                                            // ["Arr","0","9","INT"].
                                            strDataTypeList.Add(strArrayRangeHigher);
                                            strDataTypeList.Add(strArrayType);

                                            // import data
                                            if (ImportDataType(true, strDataTypeList) == false)
                                            {
                                                m_ImportFailCount++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Bodies that are neither STRUCT nor ARRAY are skipped
                                        // without logging.
                                        continue;
                                    }
                                }
                            }
                            catch
                            {
                                // The exception is not logged against a type name; only the format
                                // note in the summary reflects it.
                                bCheckError = true;
                            }
                        }
                    }
                }

                // A file with no TYPE line at all changes nothing and shows a format error.
                if (bAtLeastOneTypeFound == false)
                {
                    MessageBox.Show(this, m_rmString.GetString("VAR_MSG_IEC_FORMAT_ERROR"), m_rmString.GetString("VAR_TITLE_IEC_IMPORT_ERROR"));
                }
                else
                {
                    // Declarations that threw add a format note before the normal summary.
                    if (bCheckError == true)
                    {
                        // error found
                        MessageBox.Show(this, m_rmString.GetString("VAR_MSG_IEC_FORMAT_ERROR") +
                            m_rmString.GetString("VAR_ERROR_IEC_FORMAT"), m_rmString.GetString("VAR_TITLE_IEC_IMPORT_ERROR"));
                    }

                    string formatString;
                    if (m_ImportFailCount > 0)
                    {
                        // Failures lead to a Yes/No prompt offering to save the log, as for CSV.
                        formatString = m_ImportDataTypeCount.ToString() + m_rmString.GetString("VAR_MSG_IEC_IMPORT_COUNT");
                        formatString += "\n";
                        formatString += m_ImportFailCount.ToString() + m_rmString.GetString("VAR_MSG_IEC_IMPORT_FAIL_COUNT");
                        formatString += "\n";
                        formatString += "\n";
                        formatString += m_rmString.GetString("VAR_MSG_CSV_ERROR_LOG");

                        DialogResult dlgResult = MessageBox.Show(formatString, m_rmString.GetString("VAR_TITLE_IEC_IMPORT_ERROR"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (dlgResult == DialogResult.Yes)
                        {
                            // Passes false so the log uses the IEC wording.
                            LogFailedData(false, m_ImportDataTypeCount, m_ImportFailCount);
                        }
                    }
                    else
                    {
                        if (m_ImportDataTypeCount == 0)
                        {
                            formatString = m_rmString.GetString("VAR_MSG_IEC_IMPORT_COUNT_ZERO");
                        }
                        else
                        {
                            formatString = m_ImportDataTypeCount.ToString() + m_rmString.GetString("VAR_MSG_IEC_IMPORT_COUNT");
                        }
                        MessageBox.Show(this, formatString, m_rmString.GetString("VAR_TITLE_IEC_IMPORT_COUNT"));
                    }
                }

                // cleanup
                sr.Close();
                // The change flag is set only if at least one type was accepted.
                if (m_ImportDataTypeCount > 0)
                {
                    SetFileChanged();
                }
            }
            catch (Exception e)
            {
                // Any exception outside a single declaration, such as an unreadable file, ends the
                // import with its message.
                MessageBox.Show(e.Message);
            }
            finally
            {
                // an exception after opening (e.g. the log cannot be written) still closes the file
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// Adds or replaces one data type from a parsed list. Index 0 is the name; arrays follow
        /// with lower bound, upper bound and element type, structures with name/type pairs. An
        /// existing type with the same name is replaced only if no variable or other type uses it
        /// and the overwrite policy allows. A declined overwrite returns true without counting.
        /// Success is counted in m_ImportDataTypeCount.
        /// </summary>
        private bool ImportDataType(bool bIsArray, ArrayList alDataType)
        {
            // Too short a list fails without a log line, and the caller counts it.
            if (bIsArray == true && alDataType.Count < 4)
            {
                return false;
            }
            if (alDataType.Count < 3)
            {
                return false;
            }
            // AddDataType takes a string array, so the ArrayList is copied into one.
            string[] strDataType = new string[alDataType.Count];

            // transfer data to local array
            int i;
            for (i = 0; i < alDataType.Count; i++)
            {
                strDataType[i] = (string)(alDataType[i]);
            }

            // find data type index - structure name - index 0
            bool bFoundType = false;
            int iDataType = 0;
            // Exact, case-sensitive name match against all current types.
            for (i = 0; i < m_VARFile.m_DataTypeCount; i++)
            {
                // Only the first match is used, because of the break.
                if (strDataType[0] == m_VARFile.m_stDataTypeList[i].m_strName)
                {
                    // if exist:
                    // 1. if variables are using, error: NOP(no-operation)
                    // 3. solve postponed dependency later
                    // 4. ask overwrite if there is no dependecy
                    // 5. override existing one
                    bFoundType = true;
                    iDataType = i;
                    break;
                }
            }


            // A new name goes straight to AddDataType with no confirmation.
            if (bFoundType == true)
            {
                // check usage by variable
                for (i = 0; i < m_MyVAREntryList.Length; i++)
                {
                    // A type that any working variable uses is never replaced, whatever the
                    // overwrite policy.
                    if (m_MyVAREntryList[i].m_usDataType == iDataType)
                    {
                        // failed
                        String strMsg = strDataType[0] + ":" + m_rmString.GetString("VAR_ERROR_LOG_ERROR3");
                        m_FailedVariablesLog.Add(strMsg);
                        return false;
                    }
                }

                // check usage by other data types
                bool bFoundUsage = false;
                // Checks every other type: array types by element type, structure types by each
                // member type.
                for (i = 0; bFoundUsage == false && i < m_VARFile.m_DataTypeCount; i++)
                {
                    if (iDataType != i)
                    {
                        // 1. skip itself to avoid double check
                        // 2. check array
                        if (m_VARFile.m_stDataTypeList[i].m_usArraySize != 0)
                        {
                            // Array types are only checked for their element type.
                            if (m_VARFile.m_stDataTypeList[i].m_usArrayType != iDataType)
                            {
                                continue;
                            }
                            else
                            {
                                bFoundUsage = true;
                                break;
                            }
                        }
                        else
                        {
                            // 3. check structure
                            for (int j = 0; j < m_VARFile.m_stDataTypeList[i].m_sSubItemsInfo; j++)
                            {
                                // Any structure member of this type blocks the replacement.
                                if (m_VARFile.m_stDataTypeList[i].m_stSubItems[j].m_usDataType == iDataType)
                                {
                                    bFoundUsage = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Use by another type blocks the replacement, logged under the type name.
                if (bFoundUsage == true)
                {
                    // failed
                    String strMsg = strDataType[0] + ":" + m_rmString.GetString("VAR_ERROR_LOG_USED_DATA");
                    m_FailedVariablesLog.Add(strMsg);
                    return false;
                }

                // ask user confirmation
                if (m_OverWriteMode == ((int)OVERWRITE_OPTIONS.OVERWRITE_NONE))
                {
                    // skip this structure
                    return true;
                }
                else if (m_OverWriteMode == ((int)OVERWRITE_OPTIONS.OVERWRITE_ASK))
                {
                    // ask user confirmation
                    ImportConfirm conDlg = new ImportConfirm();
                    // Under ASK the confirm dialog shows the IEC overwrite warning. No skips the
                    // type, Yes replaces it, and ticking apply-to-all fixes that choice for the
                    // rest of the file. Under NONE the type is skipped at once.
                    conDlg.lbVarName.Text = strDataType[0];
                    conDlg.lbCSVImportWarning.Text = m_rmString.GetString("VAR_MSG_IEC_IMPORT_OVERWRITE");
                    DialogResult importResult = conDlg.ShowDialog();
                    if (importResult == DialogResult.No)
                    {
                        // skip this structure
                        if (conDlg.chApplyToAll.Checked == true)
                        {
                            m_OverWriteMode = ((int)OVERWRITE_OPTIONS.OVERWRITE_NONE);
                        }
                        // A skipped type counts neither as imported nor as failed.
                        return (true);
                    }
                    else if (importResult == DialogResult.Yes)
                    {
                        if (conDlg.chApplyToAll.Checked == true)
                        {
                            m_OverWriteMode = ((int)OVERWRITE_OPTIONS.OVERWRITE_ALL);
                        }
                    }
                }
            }

            // import into data type list
            bool bDataTypeModified;
            int iIndex;
            String strErrMsg;
            // Only the result and strErrMsg are used here; a refusal from VARFile becomes the log
            // line.
            if (m_VARFile.AddDataType(bIsArray, strDataType, out bDataTypeModified, out iIndex, false, out strErrMsg) == true)
            {
                // increase imported data type counter
                m_ImportDataTypeCount++;
                return true;
            }
            else
            {
                // failed
                String strMsg = strDataType[0] + ":" + strErrMsg;
                m_FailedVariablesLog.Add(strMsg);
                return false;
            }
        }

        /// <summary>
        /// Returns curLine joined with the following trimmed lines until the result ends with
        /// endMark. Lines are joined with no separator, e.g. "a : STRUCT" + "x : INT;" gives "a :
        /// STRUCTx : INT;". A line whose only endMark is its last character is returned unchanged.
        /// </summary>
        private String InsureLineEndsWith(StreamReader sr, String curLine, char endMark)
        {
            // The test uses the first endMark in the line.
            if (curLine.IndexOf(endMark) != curLine.Length - 1)
            {
                // concantenate next line
                while ((curLine = curLine + sr.ReadLine().Trim()) != null)
                {
                    // The loop ends as soon as the joined text ends with endMark.
                    if (curLine.LastIndexOf(endMark) == curLine.Length - 1)
                    {
                        break;
                    }
                }
            }
            // Lines read here are consumed from sr, so the caller continues after the joined text.
            return curLine;
        }

        /// <summary>
        /// Reads and discards lines from sr until a trimmed line ends with endMark. It returns at
        /// once when curLine already ends with its first endMark. Nothing read is returned to the
        /// caller.
        /// </summary>
        private void ReadUntillLineEndsWith(StreamReader sr, String curLine, char endMark)
        {
            // Only the position of the first endMark in curLine is tested.
            if (curLine.IndexOf(endMark) != curLine.Length - 1)
            {
                // concantenate next line
                while ((curLine = sr.ReadLine().Trim()) != null)
                {
                    if (curLine.LastIndexOf(endMark) == curLine.Length - 1)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Offers a save dialog preset to the import file's path without its extension, e.g.
        /// "C:\data\vars.csv" gives "C:\data\vars". The file holds the import file name, a blank
        /// line, OK and failed counts in CSV or IEC wording, a header line, then each logged
        /// failure, written with code page 932. Cancelling writes nothing.
        /// </summary>
        private void LogFailedData(bool bIsCSVFile, int ImportCountOK, int ImportCountNG)
        {
            // extract filename
            SaveFileDialog.FileName = ImportFileDialog.FileName.Substring(0, ImportFileDialog.FileName.LastIndexOf('.'));
            // The import file always has a dot here, since only .csv or .iec names reach the
            // imports.
            if (SaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // create file
                StreamWriter wr = new StreamWriter(SaveFileDialog.FileName, false, System.Text.Encoding.GetEncoding(932));
                // The first line names the file the failures came from.
                wr.WriteLine(ImportFileDialog.FileName);
                wr.WriteLine("");
                string statusLine;

                // CSV and IEC use different count and header strings.
                if (bIsCSVFile == true)
                {
                    statusLine = ImportCountOK.ToString() + m_rmString.GetString("VAR_MSG_CSV_IMPORT_COUNT");
                    wr.WriteLine(statusLine);
                    statusLine = ImportCountNG.ToString() + m_rmString.GetString("VAR_MSG_CSV_IMPORT_FAIL_COUNT");
                    wr.WriteLine(statusLine);
                    wr.WriteLine("");
                    statusLine = m_rmString.GetString("VAR_ERROR_LOG_FAIL_COUNT");
                }
                else
                {
                    statusLine = ImportCountOK.ToString() + m_rmString.GetString("VAR_MSG_IEC_IMPORT_COUNT");
                    wr.WriteLine(statusLine);
                    statusLine = ImportCountNG.ToString() + m_rmString.GetString("VAR_MSG_IEC_IMPORT_FAIL_COUNT");
                    wr.WriteLine(statusLine);
                    wr.WriteLine("");
                    statusLine = m_rmString.GetString("VAR_ERROR_LOG_FAIL_COUNT_ST");
                }

                // The header line precedes the list of "name:reason" lines.
                wr.WriteLine(statusLine);

                // dump failed data list

                if (m_FailedVariablesLog.Count > 0)
                {
                    // One line per logged failure, in the order they were recorded.
                    for (int i = 0; i < m_FailedVariablesLog.Count; i++)
                    {
                        wr.WriteLine((string)(m_FailedVariablesLog[i]));
                    }
                }

                // close file
                wr.Close();
            }
        }

        #endregion

        #region private tree control methods
        /// <summary>
        /// Redraws the tree for a list type between BeginUpdate and EndUpdate, so nodes are added
        /// without repainting each time. An unknown ListType leaves the tree as it was.
        /// </summary>
        private void DrawTree(int ListType)
        {
            // suspend layout
            tvEntryList.BeginUpdate();

            // switch depends on list type
            switch (ListType)
            {
                case (WORKSHEET_LIST):
                    DrawTree(m_VARFile.m_stWorkSheetList);
                    break;

                case (ARRAY_LIST):
                    DrawTree(m_VARFile.m_stDataTypeList, true);
                    break;

                case (STRUCTURE_LIST):
                    DrawTree(m_VARFile.m_stDataTypeList, false);
                    break;

                case (VARIABLE_LIST):
                    DrawTree(m_MyVAREntryList);
                    break;

                default:
                    break;
            }

            // resume layout
            tvEntryList.EndUpdate();

        }

        /// <summary>
        /// Shows only entries on the worksheet selected in cbWorksheet, sorted by name ignoring
        /// case. Each node's Tag keeps the entry's index in stVAREntryList, so edits and deletes
        /// reach the right slot despite the sort. Array and structure variables get child nodes
        /// built recursively from m_stDataTypeList. With no worksheet selected (-1), no ushort
        /// worksheet matches and the tree stays empty.
        /// </summary>
        private void DrawTree(VAREntry[] stVAREntryList)
        {
            tvEntryList.Nodes.Clear();

            // clear value tip - if any
            if (ttVarInformation.GetToolTip(tvEntryList) != "")
            {
                ttVarInformation.SetToolTip(tvEntryList, "");
            }

            // An empty list clears the tree and adds nothing.
            if (stVAREntryList.Length == 0)
            {
                return;
            }

            // Sized for every entry, though only the first currentItemsCount slots get filled.
            VAREntryForSort[] VAREntryForSortList = new VAREntryForSort[stVAREntryList.Length];

            // extract all items for the current worksheet and store variable names for sorting.
            int currentItemsCount = 0;
            // Collects the matching entries with their original indices, in list order.
            for (int i = 0; i < stVAREntryList.Length; i++)
            {
                if (stVAREntryList[i].m_usWorkSheet == this.cbWorksheet.SelectedIndex)
                {
                    VAREntryForSortList[currentItemsCount].m_strVarName = stVAREntryList[i].m_strVarName;
                    VAREntryForSortList[currentItemsCount].m_iIndex = i;
                    VAREntryForSortList[currentItemsCount].m_usDataType = stVAREntryList[i].m_usDataType;

                    currentItemsCount++;
                }
            }

            // No entries on this worksheet leaves the tree cleared.
            if (currentItemsCount == 0)
            {
                return;
            }

            // An exact-size copy keeps the unused default slots out of the sort.
            VAREntryForSort[] SortedVAREntryForSortList = new VAREntryForSort[currentItemsCount];
            System.Array.Copy(VAREntryForSortList, SortedVAREntryForSortList, currentItemsCount);

            // sort
            VAREntryComparer myComparer = new VAREntryComparer();
            // Array.Sort is not stable, so names equal ignoring case can appear in either order.
            System.Array.Sort(SortedVAREntryForSortList, myComparer);

            // draw tree
            for (int i = 0; i < currentItemsCount; i++)
            {
                // Node text is the variable name and the Tag is the index set just after.
                TreeNode node = tvEntryList.Nodes.Add(SortedVAREntryForSortList[i].m_strVarName);

                // store index
                node.Tag = SortedVAREntryForSortList[i].m_iIndex;

                // Array types are checked before structures, the same order the child node
                // builders use.
                if (m_VARFile.m_stDataTypeList[stVAREntryList[SortedVAREntryForSortList[i].m_iIndex].m_usDataType].m_usArraySize > 0)
                {
                    AddArrayItemsToNode(node, m_VARFile.m_stDataTypeList[stVAREntryList[SortedVAREntryForSortList[i].m_iIndex].m_usDataType]);
                }
                else if (m_VARFile.m_stDataTypeList[stVAREntryList[SortedVAREntryForSortList[i].m_iIndex].m_usDataType].m_sSubItemsInfo > 0)
                {
                    AddSubItemsToNode(node, m_VARFile.m_stDataTypeList[stVAREntryList[SortedVAREntryForSortList[i].m_iIndex].m_usDataType].m_stSubItems);
                }
            }
        }

        /// <summary>
        /// One node per worksheet in list order, with Tag set to its index and text in the same
        /// dotted form as the combo.
        /// </summary>
        private void DrawTree(VarWorksheet[] st_WorksheetList)
        {
            tvEntryList.Nodes.Clear();

            // clear value tip - if any
            if (ttVarInformation.GetToolTip(tvEntryList) != "")
            {
                ttVarInformation.SetToolTip(tvEntryList, "");
            }

            if (st_WorksheetList.Length == 0)
            {
                return;
            }

            // draw tree
            for (int i = 0; i < st_WorksheetList.Length; i++)
            {
                // The configuration part and its dot are left out when the configuration name is
                // empty.
                string displayName = "";
                if (st_WorksheetList[i].m_strConfigurationName != "")
                {
                    displayName = st_WorksheetList[i].m_strConfigurationName + '.';
                }
                displayName = displayName + st_WorksheetList[i].m_strResourceName + '.' + st_WorksheetList[i].m_strWorkSheetName;

                // Nodes follow list order, so position and Tag agree here.
                TreeNode node = tvEntryList.Nodes.Add(displayName);

                // store index
                node.Tag = i;
            }
        }

        /// <summary>
        /// Lists only user types, from index m_StandardDataTypesCount up. bArray true shows types
        /// with m_usArraySize != 0, false shows those with 0. Tag is the absolute data type index.
        /// Example: with 10 standard types and 3 more where index 11 is an array, the array view
        /// shows 11 and the structure view shows 10 and 12.
        /// </summary>
        private void DrawTree(VARDataType[] st_DataTypeList, bool bArray)
        {
            tvEntryList.Nodes.Clear();

            // clear value tip - if any
            if (ttVarInformation.GetToolTip(tvEntryList) != "")
            {
                ttVarInformation.SetToolTip(tvEntryList, "");
            }

            // With no user types, the tree stays cleared.
            if (st_DataTypeList.Length <= m_VARFile.m_StandardDataTypesCount)
            {
                return;
            }

            // draw tree
            for (int i = m_VARFile.m_StandardDataTypesCount; i < st_DataTypeList.Length; i++)
            {
                // Every user type is either an array or a structure by this test, so each appears
                // in exactly one of the two views.
                if ((st_DataTypeList[i].m_usArraySize == 0 && bArray == false) || (st_DataTypeList[i].m_usArraySize != 0 && bArray == true))
                {
                    TreeNode node = tvEntryList.Nodes.Add(st_DataTypeList[i].m_strName);

                    // store index
                    node.Tag = i;
                }
            }
        }

        /// <summary>
        /// Adds one child node per structure member with Tag -1, so delete, edit and tooltip code
        /// skip it. Members whose type is an array or a structure are expanded recursively, so the
        /// depth follows the nesting of types.
        /// </summary>
        private void AddSubItemsToNode(TreeNode trParentNode, VARSubItem[] stSubItemList)
        {
            foreach (VARSubItem item in stSubItemList)
            {
                TreeNode node = new TreeNode(item.m_strName);
                trParentNode.Nodes.Add(node);

                // store index
                node.Tag = -1;

                // The member's type index picks its definition from m_stDataTypeList, checking
                // array before structure.
                if (m_VARFile.m_stDataTypeList[item.m_usDataType].m_usArraySize > 0)
                {
                    AddArrayItemsToNode(node, m_VARFile.m_stDataTypeList[item.m_usDataType]);
                }
                else if (m_VARFile.m_stDataTypeList[item.m_usDataType].m_sSubItemsInfo > 0)
                {
                    AddSubItemsToNode(node, m_VARFile.m_stDataTypeList[item.m_usDataType].m_stSubItems);
                }
            }
        }

        /// <summary>
        /// Adds m_usArraySize child nodes, labelled with their position offset by the type's
        /// m_sSubItemsInfo value. Each element is expanded by the element type m_usArrayType.
        /// Example: size 3 with m_sSubItemsInfo 1 gives [1], [2], [3].
        /// </summary>
        private void AddArrayItemsToNode(TreeNode trParentNode, VARDataType stDataType)
        {
            for (int i = 0; i < stDataType.m_usArraySize; i++)
            {
                // Labels start at the offset, so the first child is not always [0].
                string displayName = "[" + (i + stDataType.m_sSubItemsInfo).ToString() + "]";
                TreeNode node = new TreeNode(displayName);
                trParentNode.Nodes.Add(node);

                // store index
                node.Tag = -1;

                // Every element gets the same subtree, built from the element type.
                if (m_VARFile.m_stDataTypeList[stDataType.m_usArrayType].m_usArraySize > 0)
                {
                    AddArrayItemsToNode(node, m_VARFile.m_stDataTypeList[stDataType.m_usArrayType]);
                }
                else if (m_VARFile.m_stDataTypeList[stDataType.m_usArrayType].m_sSubItemsInfo > 0)
                {
                    AddSubItemsToNode(node, m_VARFile.m_stDataTypeList[stDataType.m_usArrayType].m_stSubItems);
                }
            }
        }

        /// <summary>
        /// Also runs for btEditVar and btView clicks. It opens the editor that fits the current
        /// list type for the selected node; with no selection nothing happens.
        /// </summary>
        private void tvEntryList_DoubleClick(object sender, System.EventArgs e)
        {
            TreeNode tp = this.tvEntryList.SelectedNode;
            if (tp == null)
            {
                return;
            }

            // switch depends on list type
            switch (this.cbListType.SelectedIndex)
            {
                case (VARIABLE_LIST):	// variable
                    {
                        EditVariable(tp);
                        break;
                    }

                case (WORKSHEET_LIST):	// worksheet
                    {
                        EditWorksheet(tp);
                        break;
                    }

                case (ARRAY_LIST):		// array list
                    {
                        EditArray(tp);
                        break;
                    }

                case (STRUCTURE_LIST):	// structure list
                    {
                        EditDataType(tp);
                        break;
                    }

                default:
                    break;
            }
        }

        /// <summary>
        /// Child nodes with a negative Tag are ignored. VAREntry is a struct, so VarEdit gets a
        /// copy of the entry, and the working list only changes on OK through ModifyVAREntry.
        /// m_bEnableEdit decides whether the editor allows changes.
        /// </summary>
        private void EditVariable(TreeNode trSelectedNode)
        {
            // check tag - index
            if ((int)trSelectedNode.Tag < 0 || (int)trSelectedNode.Tag > m_MyVAREntryList.Length)
            {
                return;
            }
            int SelectedIndex = ((int)trSelectedNode.Tag);

            // call the editor
            VarEdit DlgVarEntry = new VarEdit(this);
            // A copy of the working entry; Cancel leaves the original untouched.
            DlgVarEntry.m_stVAREntry = m_MyVAREntryList[SelectedIndex];

            // retrieve data type names
            DlgVarEntry.m_strDataTypes = new String[m_VARFile.m_DataTypeCount];
            int i;
            for (i = 0; i < m_VARFile.m_DataTypeCount; i++)
            {
                DlgVarEntry.m_strDataTypes[i] = m_VARFile.m_stDataTypeList[i].m_strName;
            }
            DlgVarEntry.Initialize(m_EXTFile, m_usModel, m_bEnableEdit);

            // run edit box
            DialogResult dlgResult = DlgVarEntry.ShowDialog(this);
            // ModifyVAREntry decides between rename-only and a full change from the data type and
            // worksheet.
            if (dlgResult == DialogResult.OK)
            {
                // save back modified variable from VAR edit box
                ModifyVAREntry(SelectedIndex, DlgVarEntry.m_stVAREntry);
            }
        }

        /// <summary>
        /// On OK the worksheet is written back in place in m_VARFile.m_stWorkSheetList, recorded as
        /// rename-only, and the worksheet tree is redrawn. The combo text is rebuilt later by
        /// LoadWorkSheetList, for example when the list type changes.
        /// </summary>
        private void EditWorksheet(TreeNode trSelectedNode)
        {
            // check tag - index
            if ((int)trSelectedNode.Tag < 0 || (int)trSelectedNode.Tag > m_VARFile.m_WorkSheetCount)
            {
                return;
            }
            int SelectedIndex = ((int)trSelectedNode.Tag);

            // call worksheet editor
            WorkSheet DlgWorkSheet = new WorkSheet(m_bEnableEdit, m_VARFile.m_stWorkSheetList);

            // VarWorksheet is a struct, so the dialog edits a copy until OK writes it back.
            DlgWorkSheet.m_stWorkSheet = m_VARFile.m_stWorkSheetList[SelectedIndex];
            // The index lets the dialog tell this worksheet apart within the list it was given.
            DlgWorkSheet.m_iIndexInList = SelectedIndex;

            // run editor box
            DialogResult dlgResult = DlgWorkSheet.ShowDialog(this);
            if (dlgResult == DialogResult.OK)
            {
                // save back modified worksheet from editor box
                m_VARFile.m_stWorkSheetList[SelectedIndex] = DlgWorkSheet.m_stWorkSheet;

                // Indices do not change here, so the edit is passed as rename-only.
                SetFileChanged(true);
                DrawTree(WORKSHEET_LIST);
            }
        }

        /// <summary>
        /// Uses the same range rule as delete, so standard types cannot be opened. The structure
        /// dialog works on m_VARFile. When it reports m_DataTypeModified, the variables of that
        /// type go through ModifyVAREntry and the structure list is redrawn.
        /// </summary>
        private void EditDataType(TreeNode trSelectedNode)
        {
            // check tag - index
            if ((int)trSelectedNode.Tag < m_VARFile.m_StandardDataTypesCount || (int)trSelectedNode.Tag > m_VARFile.m_DataTypeCount)
            {
                return;
            }

            int SelectedIndex = ((int)trSelectedNode.Tag);

            // call data type editor
            DataType DlgDataType = new DataType();
            DlgDataType.Initialize(m_VARFile, m_MyVAREntryList, m_bEnableEdit);
            DlgDataType.m_DataTypeIndex = SelectedIndex;

            // run
            DialogResult dlgResult = DlgDataType.ShowDialog(this);
            if (dlgResult == DialogResult.OK)
            {
                SetFileChanged();
            }

            // Rewriting each variable of the type sets the change flag and redraws its member
            // nodes.
            if (DlgDataType.m_DataTypeModified)
            {
                for (int i = 0; i < m_VAREntryCount; i++)
                {
                    if (m_MyVAREntryList[i].m_usDataType == DlgDataType.m_DataTypeIndex)
                    {
                        // rewrite current variable
                        ModifyVAREntry(i, m_MyVAREntryList[i]);
                    }
                }

                // redraw tree
                DrawTree(STRUCTURE_LIST);
            }
        }

        /// <summary>
        /// Same flow as EditDataType, using the array dialog and redrawing the array list.
        /// </summary>
        private void EditArray(TreeNode trSelectedNode)
        {
            // check tag - index
            if ((int)trSelectedNode.Tag < m_VARFile.m_StandardDataTypesCount || (int)trSelectedNode.Tag > m_VARFile.m_DataTypeCount)
            {
                return;
            }

            int SelectedIndex = ((int)trSelectedNode.Tag);

            // call data type editor
            Array DlgDataType = new Array();
            DlgDataType.Initialize(m_VARFile, m_MyVAREntryList, m_bEnableEdit);
            DlgDataType.m_DataTypeIndex = SelectedIndex;

            // run
            DialogResult dlgResult = DlgDataType.ShowDialog(this);
            if (dlgResult == DialogResult.OK)
            {
                SetFileChanged();
            }

            // Variables of the changed array type are rewritten so their element nodes are
            // rebuilt.
            if (DlgDataType.m_DataTypeModified)
            {
                for (int i = 0; i < m_VAREntryCount; i++)
                {
                    if (m_MyVAREntryList[i].m_usDataType == DlgDataType.m_DataTypeIndex)
                    {
                        ModifyVAREntry(i, m_MyVAREntryList[i]);
                    }
                }

                // redraw tree
                DrawTree(ARRAY_LIST);
            }
        }

        #endregion

        #region treeview mouse-hovering events
        /// <summary>
        /// In the variable list, the tooltip shows the hovered variable's data type name, plus its
        /// comment on a second line if it has one. Child nodes, empty space and the other lists
        /// clear it. SetToolTip is only called when the text changes, since MouseMove fires
        /// continuously.
        /// </summary>
        private void tvEntryList_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            string strHoveredTip;

            if (this.cbListType.SelectedIndex == VARIABLE_LIST)
            {
                TreeNode trNodeAt;
                if ((trNodeAt = tvEntryList.GetNodeAt(e.X, e.Y)) != null)
                {
                    // The Tag is the index into m_MyVAREntryList, or -1 for child nodes.
                    int iVarIndex = ((int)trNodeAt.Tag);

                    // check tag - index
                    if (iVarIndex < 0 || iVarIndex > m_MyVAREntryList.Length)
                    {
                        // Child nodes give an empty tip.
                        strHoveredTip = "";
                    }
                    else
                    {
                        // The tip starts with the name of the variable's data type.
                        strHoveredTip = m_VARFile.m_stDataTypeList[m_MyVAREntryList[iVarIndex].m_usDataType].m_strName;

                        // add comment
                        if (m_MyVAREntryList[iVarIndex].m_strComment != null && m_MyVAREntryList[iVarIndex].m_strComment.Length >0 )
                        {
                            strHoveredTip = strHoveredTip + "\n" + m_MyVAREntryList[iVarIndex].m_strComment;
                        }

                    }
                }
                else
                {
                    strHoveredTip = "";
                }
            }
            else
            {
                strHoveredTip = "";
            }

            // Comparing first avoids resetting the tooltip on every mouse movement.
            if (ttVarInformation.GetToolTip(tvEntryList) != strHoveredTip)
            {
                ttVarInformation.SetToolTip(tvEntryList, strHoveredTip);
            }
        }
        #endregion

        #region treeview sorting
        // tree sorting
        private struct VAREntryForSort
        {
            /// <summary>
            /// m_iIndex is the entry's position in the drawn array and becomes the node Tag after
            /// sorting.
            /// </summary>
            public string m_strVarName;
            public int m_iIndex;
            public ushort m_usDataType;
        }

        /// <summary>
        /// Orders by variable name with a case-insensitive, culture-aware comparison, the same case
        /// rule AddVAREntry uses for clashes.
        /// </summary>
        private class VAREntryComparer : IComparer
        {
            public int Compare(object o1, object o2)
            {
                VAREntryForSort stFirst = (VAREntryForSort)o1;
                VAREntryForSort stSecond = (VAREntryForSort)o2;

                // The boxed struct values are unboxed before comparing.
                return string.Compare(stFirst.m_strVarName, stSecond.m_strVarName, true);
            }
        }
        #endregion

        #region misc. events

        /// <summary>
        /// Clears the tip so it does not stay up after the mouse leaves the tree.
        /// </summary>
        private void tvEntryList_MouseLeave(object sender, System.EventArgs e)
        {
            if (ttVarInformation.GetToolTip(tvEntryList) != "")
            {
                ttVarInformation.SetToolTip(tvEntryList, "");
            }
        }

        /// <summary>
        /// True when any working entry on the same worksheet has the same name ignoring case.
        /// Example: "Speed" on worksheet 0 matches "SPEED" on worksheet 0, but not on worksheet 1.
        /// </summary>
        public bool DoesVarNameExist(VAREntry stVAREntryIn)
        {
            foreach (VAREntry item in m_MyVAREntryList)
            {
                // Both the worksheet index and the case-insensitive name must match.
                if (stVAREntryIn.m_usWorkSheet == item.m_usWorkSheet && string.Compare(stVAREntryIn.m_strVarName, item.m_strVarName, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region form window init/update events
        /// <summary>
        /// Fills the worksheet combo first, so that selecting VARIABLE_LIST, which raises
        /// cbListType_SelectedIndexChanged, draws the variables of worksheet 0.
        /// </summary>
        private void VAREntryList_Load(object sender, System.EventArgs e)
        {
            LoadWorkSheetList();
            // Setting the index raises the list-type handler, which draws the tree and reloads the
            // worksheet combo.
            this.cbListType.SelectedIndex = VARIABLE_LIST;
        }

        /// <summary>
        /// Rebuilds the combo from m_stWorkSheetList, item i being worksheet i, and selects the
        /// first one. With no worksheets the combo stays empty with nothing selected.
        /// </summary>
        private void LoadWorkSheetList()
        {
            // Clearing drops the selection to -1, so selecting 0 below counts as a change and
            // redraws through cbWorksheet_SelectedIndexChanged.
            cbWorksheet.Items.Clear();
            if (m_VARFile.m_WorkSheetCount > 0)
            {
                string displayName;
                foreach (VarWorksheet item in m_VARFile.m_stWorkSheetList)
                {
                    if (item.m_strConfigurationName != "")
                    {
                        displayName = item.m_strConfigurationName + '.' + item.m_strResourceName + '.' + item.m_strWorkSheetName;
                    }
                    else
                    {
                        displayName = item.m_strResourceName + '.' + item.m_strWorkSheetName;
                    }
                    this.cbWorksheet.Items.Add(displayName);
                }

                // The previous worksheet selection is not kept; it always returns to the first.
                this.cbWorksheet.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The worksheet filter only applies to variables, so the combo is disabled for the other
        /// lists.
        /// </summary>
        private void cbListType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only the variable list is filtered by worksheet.
            if (this.cbListType.SelectedIndex == VARIABLE_LIST)
            {
                this.cbWorksheet.Enabled = true;
            }
            else
            {
                this.cbWorksheet.Enabled = false;
            }
            
            DrawTree(this.cbListType.SelectedIndex);

			// Reloading after the draw resets the selection to worksheet 0, which triggers a
			// second redraw for the variable list.
			LoadWorkSheetList();            
        }

        /// <summary>
        /// Any worksheet change redraws the current list; only the variable list depends on it.
        /// </summary>
        private void cbWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            DrawTree(this.cbListType.SelectedIndex);
        }

        #endregion

        #region file status control
        /// <summary>
        /// Set by Initialize. False puts the dialog in read-only mode and is passed on to every
        /// editor dialog.
        /// </summary>
        private bool m_bEnableEdit = true;
        /// <summary>
        /// Only SetFileChanged and ResetFileChanged write it.
        /// </summary>
        private int m_iFileChanged;
        #endregion

        /// <summary>
        /// Records a full change, -1.
        /// </summary>
        private void SetFileChanged()
        {
            SetFileChanged(false);
        }

        /// <summary>
        /// Records -2 (rename-only) only when rename support is on and no full change is pending;
        /// otherwise it records -1. So -1 is never lowered: rename then delete gives -1, and delete
        /// then rename stays -1.
        /// </summary>
        private void SetFileChanged(bool bOnlyRename)
        {
            // Both flags must be true and the state must not already be a full change.
            if (true == bOnlyRename && true == m_bSupportRenameVariable && m_iFileChanged != (-1))
            {
                m_iFileChanged = (-2);
                return;
            }

            // Any other case counts as a full change.
            m_iFileChanged = (-1);
        }

        /// <summary>
        /// Sets the unchanged state, 0; used at construction and when the user declines to save.
        /// </summary>
        private void ResetFileChanged()
        {
            m_iFileChanged = 0;
        }

        /// <summary>
        /// Any nonzero state counts as changed, so a rename-only state also triggers the save
        /// prompt.
        /// </summary>
        public bool IsFileChanged()
        {
            // Only the unchanged state, 0, returns false.
            if (m_iFileChanged == 0)
            {
                return false;
            }

            return true;
        }

        // -2: renamed only, -1: changed, 0: unchanged
        public int GetFileChanged()
        {
            return m_iFileChanged;
        }
    }
}
