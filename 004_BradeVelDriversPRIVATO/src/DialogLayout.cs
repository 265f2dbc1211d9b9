using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// What the dialogs built in code (VarEdit, DataType, Array, WorkSheet, ImportConfirm) are
    /// made of: a fixed dialog, rows of a label and its field, and buttons 80 wide at the bottom
    /// right. A field runs from beside its label to 12 short of the right edge, so the dialog
    /// gets its size first.
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>
        /// Makes form a fixed dialog of the given client size, centred on its owner and not in
        /// the task bar.
        /// </summary>
        public static void InitDialog(Form form, string strTitle, int iWidth, int iHeight)
        {
            form.ClientSize = new Size(iWidth, iHeight);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = strTitle;
        }

        /// <summary>
        /// Adds the label strLabel, iLabelWidth wide, at the left of the row at y and ctl beside it.
        /// </summary>
        public static void AddRow(Form form, string strLabel, Control ctl, int y, int iLabelWidth)
        {
            Label lb = new Label();
            lb.Location = new Point(12, y + 2);
            lb.Size = new Size(iLabelWidth, 20);
            lb.Text = strLabel;
            ctl.Location = new Point(iLabelWidth + 16, y);
            ctl.Size = new Size(form.ClientSize.Width - iLabelWidth - 28, 21);
            form.Controls.Add(lb);
            form.Controls.Add(ctl);
        }

        public static Button NewButton(string strText, int x, int y)
        {
            Button bt = new Button();
            bt.Location = new Point(x, y);
            bt.Size = new Size(80, 24);
            bt.Text = strText;
            return bt;
        }

        /// <summary>
        /// Adds OK, which calls onOK, and Cancel, which closes the dialog as Escape does, at the
        /// bottom right.
        /// </summary>
        public static void AddOKCancel(Form form, EventHandler onOK, out Button btOK, out Button btCancel)
        {
            int y = form.ClientSize.Height - 36;
            btOK = NewButton("OK", form.ClientSize.Width - 180, y);
            btOK.Click += onOK;
            btCancel = NewButton("Cancel", form.ClientSize.Width - 92, y);
            btCancel.DialogResult = DialogResult.Cancel;
            form.Controls.Add(btOK);
            form.Controls.Add(btCancel);
            form.CancelButton = btCancel;
        }

        /// <summary>
        /// A dialog opened only to show its item keeps one button, Cancel, named Close.
        /// </summary>
        public static void ShowOnly(Button btOK, Button btCancel, ResourceManager rmString)
        {
            btOK.Visible = false;
            btCancel.Text = rmString.GetString("VAR_TITLE_CLOSE");
        }
    }
}
