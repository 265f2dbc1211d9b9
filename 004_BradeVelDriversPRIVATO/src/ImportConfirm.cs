using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// Asks whether an imported item may overwrite an existing one of the same name. ShowDialog
    /// returns Yes (overwrite) or No (skip); chApplyToAll makes the answer hold for the rest of
    /// the import. lbVarName shows the name, lbCSVImportWarning the question.
    /// </summary>
    public class ImportConfirm : System.Windows.Forms.Form
    {
        public System.Windows.Forms.Label lbVarName;
        public System.Windows.Forms.Label lbCSVImportWarning;
        public System.Windows.Forms.CheckBox chApplyToAll;
        private System.Windows.Forms.Button btYes;
        private System.Windows.Forms.Button btNo;

        public ImportConfirm()
        {
            this.lbVarName = new System.Windows.Forms.Label();
            this.lbCSVImportWarning = new System.Windows.Forms.Label();
            this.chApplyToAll = new System.Windows.Forms.CheckBox();

            this.lbVarName.Location = new Point(12, 12);
            this.lbVarName.Size = new Size(336, 20);
            this.lbVarName.Font = new Font(this.Font, FontStyle.Bold);

            this.lbCSVImportWarning.Location = new Point(12, 36);
            this.lbCSVImportWarning.Size = new Size(336, 36);
            this.lbCSVImportWarning.Text = "A variable with this name already exists in the worksheet. Overwrite it?";

            this.chApplyToAll.Location = new Point(12, 76);
            this.chApplyToAll.Size = new Size(336, 24);
            this.chApplyToAll.Text = "Apply to all";

            this.btYes = DialogLayout.NewButton("Yes", 180, 108);
            this.btYes.DialogResult = DialogResult.Yes;

            this.btNo = DialogLayout.NewButton("No", 268, 108);
            this.btNo.DialogResult = DialogResult.No;

            // room below the buttons: Mono takes a caption off a form without control box
            this.ClientSize = new Size(360, 168);
            this.Controls.AddRange(new Control[] { this.lbVarName, this.lbCSVImportWarning, this.chApplyToAll, this.btYes, this.btNo });
            this.AcceptButton = this.btYes;
            this.CancelButton = this.btNo;
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Import";
        }
    }
}
