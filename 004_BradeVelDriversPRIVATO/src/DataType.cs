/*
 * Structure editor on top of DataTypeDialog. The base supplies the name row and the OK handling.
 * This class shows the members in a two-column grid whose type column offers the file's data
 * types, and flattens the rows into name and type pairs for AddDataType.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// Edits a structure (see DataTypeDialog): its name and its members (name and data type);
    /// AddDataType also checks the recursion and size.
    /// </summary>
    public class DataType : DataTypeDialog
    {
        private System.Windows.Forms.DataGridView dgMembers;
        private System.Windows.Forms.DataGridViewComboBoxColumn colType;

        public DataType()
            : base("Structure", 312, false)
        {
            this.dgMembers = new DataGridView();
            this.dgMembers.Location = new Point(12, 44);
            this.dgMembers.Size = new Size(356, 220);
            this.dgMembers.RowHeadersWidth = 24;
            // GetDataType reads cells by position, so the member name must stay in column 0 and
            // the type in column 1.
            this.dgMembers.Columns.Add("colName", "Member");
            this.dgMembers.Columns[0].Width = 170;
            this.colType = new DataGridViewComboBoxColumn();
            this.colType.Name = "colType";
            this.colType.HeaderText = "Data type";
            this.colType.Width = 150;
            this.dgMembers.Columns.Add(this.colType);
            this.Controls.Add(this.dgMembers);

            AddOKCancel();
        }

        protected override IList TypeNames
        {
            get { return this.colType.Items; }
        }

        protected override void SetReadOnly()
        {
            this.dgMembers.ReadOnly = true;
            this.dgMembers.AllowUserToAddRows = false;
            this.dgMembers.AllowUserToDeleteRows = false;
        }

        protected override void ShowDataType(VARDataType stDataType)
        {
            foreach (VARSubItem item in stDataType.m_stSubItems)
            {
                // Types are looked up by index in m_VARFile, which Initialize sets, so Initialize
                // must run before the form loads.
                this.dgMembers.Rows.Add(item.m_strName, m_VARFile.m_stDataTypeList[item.m_usDataType].m_strName);
            }
        }

        /// <summary>
        /// {name, member1, type1, member2, type2, ...}; rows without a member name are left out.
        /// </summary>
        protected override string[] GetDataType()
        {
            // Commits a cell that is still being edited; without this, a value typed just before
            // OK would be left out.
            this.dgMembers.EndEdit();

            ArrayList alDef = new ArrayList();
            alDef.Add(this.tbName.Text.Trim());
            foreach (DataGridViewRow row in this.dgMembers.Rows)
            {
                // Skips the grid's new-row placeholder and rows without a name: rows (a, INT),
                // (blank, BOOL) and (b, no type) give {name, a, INT, b, ""}.
                if (row.IsNewRow || row.Cells[0].Value == null || row.Cells[0].Value.ToString().Trim() == "")
                {
                    continue;
                }
                alDef.Add(row.Cells[0].Value.ToString().Trim());
                alDef.Add(row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString());
            }
            return (string[])alDef.ToArray(typeof(string));
        }
    }
}
