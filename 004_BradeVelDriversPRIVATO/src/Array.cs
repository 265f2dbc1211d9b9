using System;
using System.Resources;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// Edits an array type: its name, lower and upper bound and element type, through
    /// VARFile.AddDataType ({name, min, max, type}), which checks them. The caller sets
    /// m_DataTypeIndex (-1 for a new array) after Initialize; on OK m_DataTypeIndex is the
    /// array's index and m_DataTypeModified tells that the type list changed. An existing array
    /// keeps its name.
    /// </summary>
    public class Array : System.Windows.Forms.Form
    {
        public int m_DataTypeIndex = -1;
        public bool m_DataTypeModified;

        private VARFile m_VARFile;
        private ResourceManager m_rmString;

        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.TextBox tbMin;
        private System.Windows.Forms.TextBox tbMax;
        private System.Windows.Forms.ComboBox cbDataType;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;

        public Array()
        {
            m_rmString = new ResourceManager(String.Format("{0}.String", GetType().Namespace), GetType().Assembly);
            DialogLayout.InitDialog(this, "Array", 380, 168);

            this.tbName = new TextBox();
            this.tbMin = new TextBox();
            this.tbMin.Text = "0";
            this.tbMax = new TextBox();
            this.cbDataType = new ComboBox();
            this.cbDataType.DropDownStyle = ComboBoxStyle.DropDownList;
            DialogLayout.AddRow(this, "Name:", this.tbName, 12, 84);
            DialogLayout.AddRow(this, "Lower bound:", this.tbMin, 40, 84);
            DialogLayout.AddRow(this, "Upper bound:", this.tbMax, 68, 84);
            DialogLayout.AddRow(this, "Element type:", this.cbDataType, 96, 84);

            DialogLayout.AddOKCancel(this, new EventHandler(this.btOK_Click), out this.btOK, out this.btCancel);
            this.AcceptButton = this.btOK;
        }

        /// <summary>
        /// Without bEnableEdit the array is only shown.
        /// </summary>
        public void Initialize(VARFile VarFile, VAREntry[] VAREntryList, bool bEnableEdit)
        {
            m_VARFile = VarFile;
            for (int i = 0; i < m_VARFile.m_DataTypeCount; i++)
            {
                this.cbDataType.Items.Add(m_VARFile.m_stDataTypeList[i].m_strName);
            }

            if (!bEnableEdit)
            {
                this.tbName.ReadOnly = true;
                this.tbMin.ReadOnly = true;
                this.tbMax.ReadOnly = true;
                this.cbDataType.Enabled = false;
                DialogLayout.ShowOnly(this.btOK, this.btCancel, m_rmString);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (m_DataTypeIndex >= 0)
            {
                // arrays keep the lower bound in m_sSubItemsInfo
                VARDataType stDataType = m_VARFile.m_stDataTypeList[m_DataTypeIndex];
                this.tbName.Text = stDataType.m_strName;
                this.tbName.ReadOnly = true;
                this.tbMin.Text = stDataType.m_sSubItemsInfo.ToString();
                this.tbMax.Text = (stDataType.m_sSubItemsInfo + stDataType.m_usArraySize - 1).ToString();
                this.cbDataType.SelectedIndex = stDataType.m_usArrayType;
            }
            base.OnLoad(e);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            string[] strDataType = new string[] { this.tbName.Text.Trim(), this.tbMin.Text.Trim(), this.tbMax.Text.Trim(),
                this.cbDataType.SelectedItem == null ? "" : (string)this.cbDataType.SelectedItem };
            DataType.Store(this, m_VARFile, true, strDataType, ref m_DataTypeIndex, ref m_DataTypeModified, m_rmString);
        }
    }
}
