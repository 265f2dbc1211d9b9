// SignalName: the signal picker that the Details button of a device page opens.
//
// It reads the SDF file (signal definition file) of the selected inverter model, whose path
// the page puts in DeviceControl.path (folder named by the String resource SDFDir, beside the
// driver assembly). An SDF file is plain UTF-8 text, one signal a line:
//
//     <address>,<signal name>
//
// <address> is written as the page's address box takes it, without a device-type prefix: a
// word signal is a register number ("0001"), a bit signal a register number, a dot and a bit
// number ("0001.0"). Empty lines and lines starting with '#' are skipped.
// The picker lists the bit signals on a bit page (BitFlag) and the word signals otherwise,
// the address shown with the page's device type (strDeviceType) unless that is "...".
// OK puts the chosen signal's address into the page's EditAddress.
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.Drivers.GARNEREX_INVS {
	public class SignalName : Form {
		private DeviceControl m_Owner;
		private ListView lvSignal;
		private Button bnOK;
		private Button bnCancel;

		public SignalName(DeviceControl owner) {
			m_Owner = owner;

			Text = "Signal name";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(400, 300);

			lvSignal = new ListView();
			lvSignal.Name = "lvSignal";
			lvSignal.View = View.Details;
			lvSignal.FullRowSelect = true;
			lvSignal.MultiSelect = false;
			lvSignal.HideSelection = false;
			lvSignal.Location = new Point(8, 8);
			lvSignal.Size = new Size(384, 248);
			lvSignal.Columns.Add("Address", 100, HorizontalAlignment.Left);
			lvSignal.Columns.Add("Signal", 260, HorizontalAlignment.Left);
			lvSignal.DoubleClick += new EventHandler(bnOK_Click);

			bnOK = new Button();
			bnOK.Name = "bnOK";
			bnOK.Text = "OK";
			bnOK.Location = new Point(232, 266);
			bnOK.Size = new Size(75, 24);
			bnOK.Click += new EventHandler(bnOK_Click);

			bnCancel = new Button();
			bnCancel.Name = "bnCancel";
			bnCancel.Text = "Cancel";
			bnCancel.Location = new Point(317, 266);
			bnCancel.Size = new Size(75, 24);
			bnCancel.DialogResult = DialogResult.Cancel;

			Controls.Add(lvSignal);
			Controls.Add(bnOK);
			Controls.Add(bnCancel);
			AcceptButton = bnOK;
			CancelButton = bnCancel;

			string prefix = m_Owner.strDeviceType == "..." ? "" : m_Owner.strDeviceType;
			foreach(string line in File.ReadAllLines(m_Owner.path)) {
				string text = line.Trim();
				int comma = text.IndexOf(',');
				if(text.Length == 0 || text[0] == '#' || comma <= 0)
					continue;
				string address = text.Substring(0, comma).Trim();
				if((address.IndexOf('.') >= 0) != m_Owner.BitFlag)
					continue;
				ListViewItem item = new ListViewItem(new string[] { prefix + address, text.Substring(comma + 1).Trim() });
				item.Tag = address;
				lvSignal.Items.Add(item);
			}
		}

		private void bnOK_Click(object sender, EventArgs e) {
			if(lvSignal.SelectedItems.Count == 0)
				return;
			m_Owner.EditAddress.Text = (string)lvSignal.SelectedItems[0].Tag;
			DialogResult = DialogResult.OK;
		}
	}
}
