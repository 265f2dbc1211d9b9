using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// Edits a structure: its name and its members (name and data type), through
    /// VARFile.AddDataType, which checks the names, types, recursion and size. The caller sets
    /// m_DataTypeIndex (-1 for a new structure) after Initialize; on OK m_DataTypeIndex is the
    /// structure's index and m_DataTypeModified tells that the type list changed. An existing
    /// structure keeps its name.
    /// </summary>
    public class DataType : System.Windows.Forms.Form
    {
        public int m_DataTypeIndex = -1;
        public bool m_DataTypeModified;

        private VARFile m_VARFile;
        private ResourceManager m_rmString;

        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.DataGridView dgMembers;
        private System.Windows.Forms.DataGridViewComboBoxColumn colType;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;

        public DataType()
        {
            m_rmString = new ResourceManager(String.Format("{0}.String", GetType().Namespace), GetType().Assembly);
            DialogLayout.InitDialog(this, "Structure", 380, 312);

            this.tbName = new TextBox();
            DialogLayout.AddRow(this, "Name:", this.tbName, 12, 84);

            this.dgMembers = new DataGridView();
            this.dgMembers.Location = new Point(12, 44);
            this.dgMembers.Size = new Size(356, 220);
            this.dgMembers.RowHeadersWidth = 24;
            this.dgMembers.Columns.Add("colName", "Member");
            this.dgMembers.Columns[0].Width = 170;
            this.colType = new DataGridViewComboBoxColumn();
            this.colType.Name = "colType";
            this.colType.HeaderText = "Data type";
            this.colType.Width = 150;
            this.dgMembers.Columns.Add(this.colType);
            this.Controls.Add(this.dgMembers);

            DialogLayout.AddOKCancel(this, new EventHandler(this.btOK_Click), out this.btOK, out this.btCancel);
        }

        /// <summary>
        /// Without bEnableEdit the structure is only shown.
        /// </summary>
        public void Initialize(VARFile VarFile, VAREntry[] VAREntryList, bool bEnableEdit)
        {
            m_VARFile = VarFile;
            for (int i = 0; i < m_VARFile.m_DataTypeCount; i++)
            {
                this.colType.Items.Add(m_VARFile.m_stDataTypeList[i].m_strName);
            }

            if (!bEnableEdit)
            {
                this.tbName.ReadOnly = true;
                this.dgMembers.ReadOnly = true;
                this.dgMembers.AllowUserToAddRows = false;
                this.dgMembers.AllowUserToDeleteRows = false;
                DialogLayout.ShowOnly(this.btOK, this.btCancel, m_rmString);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (m_DataTypeIndex >= 0)
            {
                VARDataType stDataType = m_VARFile.m_stDataTypeList[m_DataTypeIndex];
                this.tbName.Text = stDataType.m_strName;
                this.tbName.ReadOnly = true;
                foreach (VARSubItem item in stDataType.m_stSubItems)
                {
                    this.dgMembers.Rows.Add(item.m_strName, m_VARFile.m_stDataTypeList[item.m_usDataType].m_strName);
                }
            }
            base.OnLoad(e);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            this.dgMembers.EndEdit();

            // {name, member1, type1, member2, type2, ...}; rows without a member name are left out
            ArrayList alDef = new ArrayList();
            alDef.Add(this.tbName.Text.Trim());
            foreach (DataGridViewRow row in this.dgMembers.Rows)
            {
                if (row.IsNewRow || row.Cells[0].Value == null || row.Cells[0].Value.ToString().Trim() == "")
                {
                    continue;
                }
                alDef.Add(row.Cells[0].Value.ToString().Trim());
                alDef.Add(row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString());
            }
            string[] strDataType = (string[])alDef.ToArray(typeof(string));
            Store(this, m_VARFile, false, strDataType, ref m_DataTypeIndex, ref m_DataTypeModified, m_rmString);
        }

        /// <summary>
        /// OK of the structure (and, with bArray, the array) dialog: stores strDataType through
        /// VARFile.AddDataType and closes dlg; on a refusal dlg stays open. iDataTypeIndex is the
        /// type edited, -1 for a new one; on OK it is the stored type's index and bModified tells
        /// that the type list changed.
        /// </summary>
        internal static void Store(Form dlg, VARFile VarFile, bool bArray, string[] strDataType, ref int iDataTypeIndex, ref bool bModified, ResourceManager rmString)
        {
            bool bTypesModified;
            int iIndex;
            bool bResult;
            if (iDataTypeIndex < 0)
            {
                // a new type: AddDataType asks before overwriting another type of this name
                bResult = VarFile.AddDataType(bArray, strDataType, out bTypesModified, out iIndex);
            }
            else
            {
                string strError;
                bResult = VarFile.AddDataType(bArray, strDataType, out bTypesModified, out iIndex, false, out strError);
                if (!bResult)
                {
                    MessageBox.Show(dlg, strError, rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                }
            }
            if (!bResult)
            {
                return;
            }

            iDataTypeIndex = iIndex;
            bModified = bTypesModified;
            dlg.DialogResult = DialogResult.OK;
        }
    }
}
