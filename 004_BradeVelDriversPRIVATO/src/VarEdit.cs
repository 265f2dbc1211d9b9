/*
 * Dialog that edits one variable record. Initialize fills the fields from m_stVAREntry, the
 * owner's worksheet list and m_strDataTypes, and turns the stored device item into address text.
 * btOK_Click checks the name, then uniqueness, then the address, and writes m_stVAREntry only when
 * all three pass. A refusal keeps the dialog open with focus on the field at fault. Combo
 * positions are used directly as worksheet and data type indexes, so both combos must keep the
 * order of the file's lists.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// Edits one variable: name, worksheet, data type, device address and comment. The caller
    /// fills m_stVAREntry and m_strDataTypes (type names by index), then calls Initialize and
    /// ShowDialog; on OK m_stVAREntry holds the edited variable. The name must pass
    /// VARFile.IsValidVarName and be new in its worksheet (VAREntryList.DoesVarNameExist). The
    /// address is shown and parsed through the EXT file's device codec: a bit address for BOOL,
    /// a word address for the other types.
    /// </summary>
    public class VarEdit : System.Windows.Forms.Form
    {
        public VAREntry m_stVAREntry;
        public string[] m_strDataTypes;

        /// <summary>
        /// Gives access to the VARFile's worksheet list and to the name lookup used on OK.
        /// </summary>
        private VAREntryList m_Owner;
        private EXTFile m_EXTFile;
        private ushort m_usModel;
        private ResourceManager m_rmString;

        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.ComboBox cbWorksheet;
        private System.Windows.Forms.ComboBox cbDataType;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.TextBox tbComment;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;

        public VarEdit(VAREntryList owner)
        {
            m_Owner = owner;
            m_rmString = new ResourceManager(String.Format("{0}.String", GetType().Namespace), GetType().Assembly);
            DialogLayout.InitDialog(this, "Variable", 380, 196);

            this.tbName = new TextBox();
            this.cbWorksheet = new ComboBox();
            this.cbWorksheet.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbDataType = new ComboBox();
            this.cbDataType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tbAddress = new TextBox();
            this.tbComment = new TextBox();
            this.tbComment.MaxLength = 255;
            DialogLayout.AddRow(this, "Name:", this.tbName, 12, 84);
            DialogLayout.AddRow(this, "Worksheet:", this.cbWorksheet, 40, 84);
            DialogLayout.AddRow(this, "Data type:", this.cbDataType, 68, 84);
            DialogLayout.AddRow(this, "Address:", this.tbAddress, 96, 84);
            DialogLayout.AddRow(this, "Comment:", this.tbComment, 124, 84);

            DialogLayout.AddOKCancel(this, new EventHandler(this.btOK_Click), out this.btOK, out this.btCancel);
            this.AcceptButton = this.btOK;
        }

        /// <summary>
        /// Shows m_stVAREntry; without bEnableEdit everything is read-only and OK is hidden.
        /// </summary>
        public void Initialize(EXTFile ExtFile, ushort usModel, bool bEnableEdit)
        {
            m_EXTFile = ExtFile;
            m_usModel = usModel;

            this.tbName.Text = m_stVAREntry.m_strVarName;
            this.tbComment.Text = m_stVAREntry.m_strComment;

            foreach (VarWorksheet stWorkSheet in m_Owner.m_VARFile.m_stWorkSheetList)
            {
                if (stWorkSheet.m_strConfigurationName != "")
                {
                    // Example: configuration C1, resource R1 and worksheet W1 give C1.R1.W1; with
                    // no configuration the item is R1.W1. Items follow list order, so an item's
                    // index is the worksheet index.
                    this.cbWorksheet.Items.Add(stWorkSheet.m_strConfigurationName + '.' + stWorkSheet.m_strResourceName + '.' + stWorkSheet.m_strWorkSheetName);
                }
                else
                {
                    this.cbWorksheet.Items.Add(stWorkSheet.m_strResourceName + '.' + stWorkSheet.m_strWorkSheetName);
                }
            }
            // An index past the end of either list leaves the combo with nothing selected instead
            // of throwing.
            if (m_stVAREntry.m_usWorkSheet < this.cbWorksheet.Items.Count)
            {
                this.cbWorksheet.SelectedIndex = m_stVAREntry.m_usWorkSheet;
            }

            this.cbDataType.Items.AddRange(m_strDataTypes);
            if (m_stVAREntry.m_usDataType < this.cbDataType.Items.Count)
            {
                this.cbDataType.SelectedIndex = m_stVAREntry.m_usDataType;
            }

            // device item: byte 0 bit, byte 1 set for a bit address, bytes 2-3 device type,
            // bytes 4-7 address
            byte[] item = new byte[8];
            // Only byte 2 of the device type field is set; byte 3 stays 0. The BOOL flag here and
            // the last argument below both select bit addressing.
            item[0] = m_stVAREntry.m_ucBitPosition;
            item[1] = (byte)(m_stVAREntry.m_usDataType == (ushort)VARFile.DRV_PRIVATO_VAR_DATA_TYPES.PRIVATO_VAR_DATA_TYPE_BOOL ? 1 : 0);
            item[2] = m_stVAREntry.m_ucDeviceType;
            // The address goes in at offset 4 in machine byte order; btOK_Click reads it back from
            // the same offset with BitConverter.ToUInt32.
            BitConverter.GetBytes(m_stVAREntry.m_ulAddress).CopyTo(item, 4);
            string strAddress;
            // A nonzero result means the codec could not render the item, and the address box then
            // stays empty.
            if (m_EXTFile.DeviceItemToString(m_usModel, item, out strAddress, m_stVAREntry.m_usDataType == (ushort)VARFile.DRV_PRIVATO_VAR_DATA_TYPES.PRIVATO_VAR_DATA_TYPE_BOOL) == 0)
            {
                this.tbAddress.Text = strAddress;
            }

            if (!bEnableEdit)
            {
                this.tbName.ReadOnly = true;
                this.cbWorksheet.Enabled = false;
                this.cbDataType.Enabled = false;
                this.tbAddress.ReadOnly = true;
                this.tbComment.ReadOnly = true;
                DialogLayout.ShowOnly(this.btOK, this.btCancel, m_rmString);
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            string strName = this.tbName.Text.Trim();
            // The name is trimmed before both the check and the store, so surrounding spaces never
            // reach the entry.
            if (!VARFile.IsValidVarName(strName))
            {
                MessageBox.Show(this, m_rmString.GetString("VAR_MSG_ILLEGAL_VAR_NAME"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tbName.Focus();
                return;
            }

            VAREntry stEntry = m_stVAREntry;
            stEntry.m_strVarName = strName;
            // Combo positions become indexes directly, matching the order in which Initialize
            // filled the combos.
            stEntry.m_usWorkSheet = (ushort)this.cbWorksheet.SelectedIndex;
            stEntry.m_usDataType = (ushort)this.cbDataType.SelectedIndex;

            // a new name (or another worksheet) must not be taken yet
            if ((string.Compare(strName, m_stVAREntry.m_strVarName, true) != 0 || stEntry.m_usWorkSheet != m_stVAREntry.m_usWorkSheet)
                && m_Owner.DoesVarNameExist(stEntry))
            {
                MessageBox.Show(this, m_rmString.GetString("VAR_MSG_SAME_VAR_NAME"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tbName.Focus();
                return;
            }

            byte[] item;
            // The address is parsed with the type just chosen, so switching to or from BOOL
            // changes between bit and word parsing. A nonzero result refuses OK.
            if (m_EXTFile.StringToDeviceItem(m_usModel, this.tbAddress.Text.Trim(), out item, stEntry.m_usDataType == (ushort)VARFile.DRV_PRIVATO_VAR_DATA_TYPES.PRIVATO_VAR_DATA_TYPE_BOOL) != 0)
            {
                MessageBox.Show(this, "The address is not valid for this data type.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tbAddress.Focus();
                return;
            }
            // Only the low four bits are kept as the bit position: 0x1A stores 10.
            stEntry.m_ucBitPosition = (byte)(item[0] & 0x0f);
            stEntry.m_ucDeviceType = item[2];
            stEntry.m_ulAddress = BitConverter.ToUInt32(item, 4);
            // The comment is stored untrimmed, unlike the name and the address.
            stEntry.m_strComment = this.tbComment.Text;

            // The result is written back only here, after every check has passed.
            m_stVAREntry = stEntry;
            this.DialogResult = DialogResult.OK;
        }
    }
}
