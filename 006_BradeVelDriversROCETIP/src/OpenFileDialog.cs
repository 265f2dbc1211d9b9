/*
 * Builds and runs a modal file-choice form at run time. The constructor only stores settings, and
 * Show lays out a file row, the caller's optional panel and the OK/Cancel buttons. Show runs the
 * form and records the typed path in SelectedPath only on OK. A kernel32 import for short path
 * names sits beside it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace BradeVel.Drivers.ROC_ETIP
{
	/// <summary>
	/// File open dialog with an extra panel of options (OFDPanelEx) under the file choice. The
	/// file is typed or picked with the standard dialog (Browse); OK needs an existing file.
	/// </summary>
	public class OpenFileDialog
	{
		private Control m_Owner;
		private string m_InitialDir;
		private string m_FileName;
		private string m_Filter;
		private string m_Title;
		private Control m_Panel;
		private string m_SelectedPath;

		public OpenFileDialog(Control owner, string strInitialDir, string strFileName, string strFilter, string strTitle, Control panel)
		{
			m_Owner = owner;
			m_InitialDir = strInitialDir;
			m_FileName = strFileName;
			m_Filter = strFilter;
			m_Title = strTitle;
			m_Panel = panel;
		}

		/// <summary>The chosen file, after Show returned true.</summary>
		public string SelectedPath
		{
			get { return m_SelectedPath; }
		}

		/// <summary>Shows the dialog; true when a file was chosen with OK.</summary>
		public bool Show()
		{
			using (Form form = new Form())
			{
				form.Text = m_Title;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.StartPosition = FormStartPosition.CenterParent;

				Label lbFile = new Label();
				lbFile.Text = "File name:";
				lbFile.SetBounds(8, 12, 70, 20);
				TextBox tbFile = new TextBox();
				tbFile.Text = m_FileName;
				tbFile.SetBounds(80, 10, 300, 20);
				Button btBrowse = new Button();
				btBrowse.Text = "Browse...";
				btBrowse.SetBounds(388, 8, 80, 24);
				btBrowse.Click += delegate
				{
					// Fully qualified because this class's own name hides the WinForms dialog
					// inside the namespace.
					using (System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog())
					{
						ofd.Filter = m_Filter;
						ofd.Title = m_Title;
						ofd.InitialDirectory = m_InitialDir;
						ofd.FileName = tbFile.Text;
						if (ofd.ShowDialog(form) == DialogResult.OK)
							tbFile.Text = ofd.FileName;
					}
				};
				form.Controls.AddRange(new Control[] { lbFile, tbFile, btBrowse });

				// 42 puts the panel below the file row; each later row is pushed down by what sits
				// above it. For a 100-pixel panel, the buttons land at 150 and the client height
				// is 182.
				int nTop = 42;
				if (m_Panel != null)
				{
					m_Panel.Location = new Point(8, nTop);
					form.Controls.Add(m_Panel);
					nTop += m_Panel.Height + 8;
				}

				Button btOK = new Button();
				btOK.Text = "OK";
				btOK.SetBounds(304, nTop, 80, 24);
				// OK has no DialogResult of its own, so a path that does not exist keeps the form
				// open and returns the focus to the box.
				btOK.Click += delegate
				{
					if (File.Exists(tbFile.Text))
						form.DialogResult = DialogResult.OK;
					else
						tbFile.Focus();
				};
				Button btCancel = new Button();
				btCancel.Text = "Cancel";
				btCancel.DialogResult = DialogResult.Cancel;
				btCancel.SetBounds(388, nTop, 80, 24);
				form.Controls.AddRange(new Control[] { btOK, btCancel });
				form.AcceptButton = btOK;
				form.CancelButton = btCancel;
				form.ClientSize = new Size(476, nTop + 32);

				DialogResult result = form.ShowDialog(m_Owner == null ? null : m_Owner.FindForm());
				// The panel belongs to the caller, so it is taken off the form before the using
				// block disposes the form and its child controls.
				if (m_Panel != null)
					form.Controls.Remove(m_Panel);
				if (result != DialogResult.OK)
					return false;
				m_SelectedPath = tbFile.Text;
				return true;
			}
		}
	}

	internal static class NativeMethods
	{
		/// <summary>Short (8.3) form of a path; 0 on failure.</summary>
		[DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, uint cchBuffer);
	}
}
