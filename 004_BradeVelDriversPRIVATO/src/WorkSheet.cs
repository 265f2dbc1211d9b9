/*
 * Worksheet editor. The constructor builds the three name rows and, in view-only mode, locks them.
 * OnLoad copies m_stWorkSheet into the rows. btOK_Click trims and validates the names, checks the
 * list for a duplicate, and only then stores them and closes with OK.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// Edits one worksheet: configuration (optional), resource and worksheet names, each a valid
    /// name of at most VARFile.VAR_WORKSHEET_NAME_MAX bytes. The caller sets m_stWorkSheet (and
    /// m_iIndexInList when editing) before ShowDialog and reads m_stWorkSheet back on OK. A name
    /// triple already held by another worksheet of the list is refused.
    /// </summary>
    public class WorkSheet : System.Windows.Forms.Form
    {
        public VarWorksheet m_stWorkSheet;
        /// <summary>
        /// Position of the edited worksheet in the list, so it is not reported as its own
        /// duplicate; -1 for a new worksheet compares it against all.
        /// </summary>
        public int m_iIndexInList = -1;

        /// <summary>
        /// The other worksheets to compare against. This may be null, which turns the duplicate
        /// check off.
        /// </summary>
        private VarWorksheet[] m_stWorkSheetList;
        private ResourceManager m_rmString;

        private System.Windows.Forms.TextBox tbConfiguration;
        private System.Windows.Forms.TextBox tbResource;
        private System.Windows.Forms.TextBox tbWorkSheet;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;

        /// <summary>
        /// bEnableEdit is applied in the constructor, so view-only mode is fixed when the dialog is
        /// created.
        /// </summary>
        public WorkSheet(bool bEnableEdit, VarWorksheet[] stWorkSheetList)
        {
            m_stWorkSheetList = stWorkSheetList;
            m_rmString = new ResourceManager(String.Format("{0}.String", GetType().Namespace), GetType().Assembly);
            // A width of 356 with labels 100 wide leaves fields 228 wide (356 − 100 − 28).
            DialogLayout.InitDialog(this, "Worksheet", 356, 140);

            this.tbConfiguration = new TextBox();
            this.tbResource = new TextBox();
            this.tbWorkSheet = new TextBox();
            DialogLayout.AddRow(this, "Configuration:", this.tbConfiguration, 12, 100);
            DialogLayout.AddRow(this, "Resource:", this.tbResource, 40, 100);
            DialogLayout.AddRow(this, "Worksheet:", this.tbWorkSheet, 68, 100);

            DialogLayout.AddOKCancel(this, new EventHandler(this.btOK_Click), out this.btOK, out this.btCancel);
            this.AcceptButton = this.btOK;

            // read-only: view the names, close with Cancel
            if (!bEnableEdit)
            {
                this.tbConfiguration.ReadOnly = true;
                this.tbResource.ReadOnly = true;
                this.tbWorkSheet.ReadOnly = true;
                DialogLayout.ShowOnly(this.btOK, this.btCancel, m_rmString);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The rows are filled here rather than in the constructor because the caller sets
            // m_stWorkSheet after construction.
            this.tbConfiguration.Text = m_stWorkSheet.m_strConfigurationName;
            this.tbResource.Text = m_stWorkSheet.m_strResourceName;
            this.tbWorkSheet.Text = m_stWorkSheet.m_strWorkSheetName;
            base.OnLoad(e);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            string strConfiguration = this.tbConfiguration.Text.Trim();
            string strResource = this.tbResource.Text.Trim();
            string strWorkSheet = this.tbWorkSheet.Text.Trim();

            // An empty configuration is accepted without a check. Resource and worksheet are
            // always passed to IsValidVarName with the worksheet length limit.
            if ((strConfiguration != "" && !VARFile.IsValidVarName(strConfiguration, VARFile.VAR_WORKSHEET_NAME_MAX)) ||
                !VARFile.IsValidVarName(strResource, VARFile.VAR_WORKSHEET_NAME_MAX) ||
                !VARFile.IsValidVarName(strWorkSheet, VARFile.VAR_WORKSHEET_NAME_MAX))
            {
                MessageBox.Show(this, m_rmString.GetString("VAR_MSG_ILLEGAL_VAR_NAME"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (m_stWorkSheetList != null)
            {
                for (int i = 0; i < m_stWorkSheetList.Length; i++)
                {
                    // Names are compared exactly after trimming, case included: R1.W1 and r1.W1 do
                    // not count as the same worksheet.
                    if (i != m_iIndexInList &&
                        m_stWorkSheetList[i].m_strConfigurationName == strConfiguration &&
                        m_stWorkSheetList[i].m_strResourceName == strResource &&
                        m_stWorkSheetList[i].m_strWorkSheetName == strWorkSheet)
                    {
                        MessageBox.Show(this, "This worksheet already exists.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }

            // m_stWorkSheet is written only after both checks have passed.
            m_stWorkSheet.m_strConfigurationName = strConfiguration;
            m_stWorkSheet.m_strResourceName = strResource;
            m_stWorkSheet.m_strWorkSheetName = strWorkSheet;
            this.DialogResult = DialogResult.OK;
        }
    }
}
