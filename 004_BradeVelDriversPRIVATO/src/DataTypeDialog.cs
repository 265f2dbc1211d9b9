using System;
using System.Collections;
using System.Resources;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// What the structure (DataType) and array (Array) dialogs share: a named type edited
    /// through VARFile.AddDataType, which checks it. The caller sets m_DataTypeIndex (-1 for a
    /// new type) after Initialize; on OK m_DataTypeIndex is the type's index and
    /// m_DataTypeModified tells that the type list changed. An existing type keeps its name.
    /// A subclass adds its rows below Name, then OK and Cancel (AddOKCancel).
    /// </summary>
    public abstract class DataTypeDialog : System.Windows.Forms.Form
    {
        public int m_DataTypeIndex = -1;
        public bool m_DataTypeModified;

        protected VARFile m_VARFile;
        private ResourceManager m_rmString;
        private bool m_bArray;

        protected System.Windows.Forms.TextBox tbName;
        protected System.Windows.Forms.Button btOK;
        protected System.Windows.Forms.Button btCancel;

        protected DataTypeDialog(string strTitle, int iHeight, bool bArray)
        {
            m_rmString = new ResourceManager(String.Format("{0}.String", GetType().Namespace), GetType().Assembly);
            DialogLayout.InitDialog(this, strTitle, 380, iHeight);
            m_bArray = bArray;

            this.tbName = new TextBox();
            DialogLayout.AddRow(this, "Name:", this.tbName, 12, 84);
        }

        protected void AddOKCancel()
        {
            DialogLayout.AddOKCancel(this, new EventHandler(this.btOK_Click), out this.btOK, out this.btCancel);
        }

        /// <summary>The list that offers the data types (for members or elements).</summary>
        protected abstract IList TypeNames { get; }

        /// <summary>Makes the fields besides the name read-only.</summary>
        protected abstract void SetReadOnly();

        /// <summary>Shows the type edited in the fields besides the name.</summary>
        protected abstract void ShowDataType(VARDataType stDataType);

        /// <summary>The type as VARFile.AddDataType takes it, its name first.</summary>
        protected abstract string[] GetDataType();

        /// <summary>
        /// Without bEnableEdit the type is only shown.
        /// </summary>
        public void Initialize(VARFile VarFile, VAREntry[] VAREntryList, bool bEnableEdit)
        {
            m_VARFile = VarFile;
            for (int i = 0; i < m_VARFile.m_DataTypeCount; i++)
            {
                this.TypeNames.Add(m_VARFile.m_stDataTypeList[i].m_strName);
            }

            if (!bEnableEdit)
            {
                this.tbName.ReadOnly = true;
                SetReadOnly();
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
                ShowDataType(stDataType);
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Stores the type through VARFile.AddDataType and closes; on a refusal the dialog stays
        /// open.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            string[] strDataType = GetDataType();
            bool bTypesModified;
            int iIndex;
            bool bResult;
            if (m_DataTypeIndex < 0)
            {
                // a new type: AddDataType asks before overwriting another type of this name
                bResult = m_VARFile.AddDataType(m_bArray, strDataType, out bTypesModified, out iIndex);
            }
            else
            {
                string strError;
                bResult = m_VARFile.AddDataType(m_bArray, strDataType, out bTypesModified, out iIndex, false, out strError);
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
            m_DataTypeModified = bTypesModified;
            this.DialogResult = DialogResult.OK;
        }
    }
}
