using System;
using System.Drawing;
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

            this.tbName = new TextBox();
            this.tbMin = new TextBox();
            this.tbMin.Text = "0";
            this.tbMax = new TextBox();
            this.cbDataType = new ComboBox();
            this.cbDataType.DropDownStyle = ComboBoxStyle.DropDownList;
            AddRow("Name:", this.tbName, 12);
            AddRow("Lower bound:", this.tbMin, 40);
            AddRow("Upper bound:", this.tbMax, 68);
            AddRow("Element type:", this.cbDataType, 96);

            this.btOK = new System.Windows.Forms.Button();
            this.btOK.Location = new Point(200, 132);
            this.btOK.Size = new Size(80, 24);
            this.btOK.Text = "OK";
            this.btOK.Click += new EventHandler(this.btOK_Click);

            this.btCancel = new System.Windows.Forms.Button();
            this.btCancel.Location = new Point(288, 132);
            this.btCancel.Size = new Size(80, 24);
            this.btCancel.Text = "Cancel";
            this.btCancel.DialogResult = DialogResult.Cancel;

            this.Controls.AddRange(new Control[] { this.btOK, this.btCancel });
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(380, 168);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Array";
        }

        private void AddRow(string strLabel, Control ctl, int y)
        {
            Label lb = new Label();
            lb.Location = new Point(12, y + 2);
            lb.Size = new Size(84, 20);
            lb.Text = strLabel;
            ctl.Location = new Point(100, y);
            ctl.Size = new Size(268, 21);
            this.Controls.Add(lb);
            this.Controls.Add(ctl);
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
                this.btOK.Visible = false;
                this.btCancel.Text = m_rmString.GetString("VAR_TITLE_CLOSE");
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

            bool bModified;
            int iIndex;
            bool bResult;
            if (m_DataTypeIndex < 0)
            {
                // a new array: AddDataType asks before overwriting another type of this name
                bResult = m_VARFile.AddDataType(true, strDataType, out bModified, out iIndex);
            }
            else
            {
                string strError;
                bResult = m_VARFile.AddDataType(true, strDataType, out bModified, out iIndex, false, out strError);
                if (!bResult)
                {
                    MessageBox.Show(this, strError, m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                }
            }
            if (!bResult)
            {
                return;
            }

            m_DataTypeIndex = iIndex;
            m_DataTypeModified = bModified;
            this.DialogResult = DialogResult.OK;
        }
    }
}
