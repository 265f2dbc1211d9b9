/*
 * Array editor on top of DataTypeDialog. The base supplies the name row and the OK handling. This
 * class adds the bound and element-type fields, fills them from an existing array type and returns
 * them as the four strings AddDataType takes.
 */
using System.Collections;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// Edits an array type (see DataTypeDialog): its name, lower and upper bound and element
    /// type, stored as {name, min, max, type}.
    /// </summary>
    public class Array : DataTypeDialog
    {
        private System.Windows.Forms.TextBox tbMin;
        private System.Windows.Forms.TextBox tbMax;
        private System.Windows.Forms.ComboBox cbDataType;

        public Array()
            : base("Array", 168, true)
        {
            this.tbMin = new TextBox();
            this.tbMin.Text = "0";
            this.tbMax = new TextBox();
            this.cbDataType = new ComboBox();
            this.cbDataType.DropDownStyle = ComboBoxStyle.DropDownList;
            // Rows sit 28 apart under the Name row at 12. With a client height of 168, OK and
            // Cancel land at 132, below the last row.
            DialogLayout.AddRow(this, "Lower bound:", this.tbMin, 40, 84);
            DialogLayout.AddRow(this, "Upper bound:", this.tbMax, 68, 84);
            DialogLayout.AddRow(this, "Element type:", this.cbDataType, 96, 84);

            AddOKCancel();
            this.AcceptButton = this.btOK;
        }

        protected override IList TypeNames
        {
            // The combo is filled in type-list order, so a combo index equals a data type index,
            // which ShowDataType relies on.
            get { return this.cbDataType.Items; }
        }

        protected override void SetReadOnly()
        {
            this.tbMin.ReadOnly = true;
            this.tbMax.ReadOnly = true;
            this.cbDataType.Enabled = false;
        }

        protected override void ShowDataType(VARDataType stDataType)
        {
            // arrays keep the lower bound in m_sSubItemsInfo
            this.tbMin.Text = stDataType.m_sSubItemsInfo.ToString();
            // The stored size counts elements, so the upper bound is the lower bound plus the size
            // minus one: lower 1 and size 10 show 10.
            this.tbMax.Text = (stDataType.m_sSubItemsInfo + stDataType.m_usArraySize - 1).ToString();
            this.cbDataType.SelectedIndex = stDataType.m_usArrayType;
        }

        protected override string[] GetDataType()
        {
            return new string[] { this.tbName.Text.Trim(), this.tbMin.Text.Trim(), this.tbMax.Text.Trim(),
                this.cbDataType.SelectedItem == null ? "" : (string)this.cbDataType.SelectedItem };
        }
    }
}
