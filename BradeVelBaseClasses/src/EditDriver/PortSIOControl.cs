/*
 * Builds the base serial port settings page in code and moves its values to and from the [sio]
 * keys of the driver API store. The constructor lays out one row per setting with RadioRow and
 * UpDownRow, which also record each key's summary title and unit, so a summary line reads like
 * "Timeout : 3 sec". DoDataExchange pairs each control with its key: radio buttons store fixed
 * codes, the speed combo stores a four-digit code per item, and the number boxes store their
 * values. The Default button loads host defaults into the controls without storing them.
 */
using System;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// Base serial port page ("guiportsio"): the standard serial settings, stored under [sio] keys:
	/// siotype 1/2/4, speed 0024..1152, length 1/2, parity 1/2/4, stop 1/2, flow 1/2/4, timeout,
	/// retry, txwait, station. Rows top to bottom: type, speed, length, parity, stop bits, flow,
	/// timeout, retry, transmission wait, station; the Default button below them on the right.
	/// </summary>
	public class PortSIOControl : DriverControl
	{
		private ComboBox cbSpeed;
		private NumericUpDown udTimeout;
		private NumericUpDown udRetry;
		private NumericUpDown udTxWait;
		private NumericUpDown udStation;

		public PortSIOControl()
		{
			Size = new System.Drawing.Size(460, 312);
			RadioRow("lbSIOType", "SIO Type", "[sio],siotype", 8, "rdRS232c", "RS-232C", "rdRS422_2", "RS-422 (2 wire)", "rdRS422_4", "RS-422 (4 wire)");
			Place(this, new Label(), "lbSpeed", "Speed", 8, 40, 110, 20);
			cbSpeed = Place(this, new ComboBox(), "cbSpeed", null, 120, 36, 100, 21);
			cbSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSpeed.Items.AddRange(new object[] { "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
			// Index 2 is "9600", shown until a stored speed is loaded.
			cbSpeed.SelectedIndex = 2;
			m_TitleTbl["[sio],speed"] = "Speed";
			RadioRow("lbLength", "Data Length", "[sio],length", 64, "rdLength7", "7 bits", "rdLength8", "8 bits", null, null);
			RadioRow("lbParity", "Parity", "[sio],parity", 92, "rdParityNone", "None", "rdParityEven", "Even", "rdParityOdd", "Odd");
			RadioRow("lbStop", "Stop Bits", "[sio],stop", 120, "rdStop1", "1 bit", "rdStop2", "2 bits", null, null);
			RadioRow("lbFlow", "Flow Control", "[sio],flow", 148, "rdFlowNone", "None", "rdFlowXONXOFF", "XON/XOFF", "rdFlowEr", "ER (DTR)");
			((RadioButton)ControlGet("rdLength7")).Checked = false;
			((RadioButton)ControlGet("rdLength8")).Checked = true;
			udTimeout = UpDownRow("lbTimeout", "Timeout", "[sio],timeout", 176, 1, 127, 3, "lbTimeout1", "sec");
			udRetry = UpDownRow("lbRetry", "Retry", "[sio],retry", 204, 0, 255, 2, null, null);
			udTxWait = UpDownRow("lbTxWait", "Transmission Wait", "[sio],txwait", 232, 0, 255, 0, "lbTxWait1", "ms");
			udStation = UpDownRow("lbStation", "Station No.", "[sio],station", 260, 0, 255, 0, null, null);
			Button bnDefault = Place(this, new Button(), "bnDefault", "Default", 380, 288, 80, 24);
			bnDefault.Click += new EventHandler(bnDefault_Click);
		}

		/// <summary>A title label and up to three radio buttons in a panel of their own; the first is checked.</summary>
		private void RadioRow(string lbName, string title, string key, int y, string rd1, string text1, string rd2, string text2, string rd3, string text3)
		{
			Place(this, new Label(), lbName, title, 8, y + 4, 110, 20);
			// Each row gets its own panel because radio buttons group by container, so checking
			// "Even" parity does not clear the chosen SIO type; "lbParity" gives the panel name
			// "pnParity".
			Panel pn = Place(this, new Panel(), "pn" + lbName.Substring(2), null, 120, y, 340, 24);
			Place(pn, new RadioButton(), rd1, text1, 0, 0, 90, 24).Checked = true;
			Place(pn, new RadioButton(), rd2, text2, 92, 0, 124, 24);
			if (rd3 != null)
			{
				Place(pn, new RadioButton(), rd3, text3, 216, 0, 124, 24);
			}
			m_TitleTbl[key] = title;
		}

		private NumericUpDown UpDownRow(string lbName, string title, string key, int y, int min, int max, int value, string unitName, string unit)
		{
			Place(this, new Label(), lbName, title, 8, y + 4, 110, 20);
			// The box is named after the label, with "lb" swapped for "ud": "lbTimeout" gives
			// "udTimeout".
			NumericUpDown ud = PlaceUpDown(this, "ud" + lbName.Substring(2), 120, y, min, max, value);
			m_TitleTbl[key] = title;
			if (unitName != null)
			{
				Place(this, new Label(), unitName, unit, 196, y + 4, 40, 20);
				// The unit is appended to this key's summary line.
				m_FooterTbl[key] = unit;
			}
			return ud;
		}

		private void bnDefault_Click(object sender, EventArgs e)
		{
			SetDefaultValue();
		}

		public override uint DoDataExchange(bool bSave)
		{
			// On save only the checked button of a group writes the key. On load, a stored code
			// that matches no button leaves the checked one unchanged.
			DDX_Radio(bSave, "rdRS232c", "[sio],siotype", "1");
			DDX_Radio(bSave, "rdRS422_2", "[sio],siotype", "2");
			DDX_Radio(bSave, "rdRS422_4", "[sio],siotype", "4");
			// Codes match combo items by index, so "0096" selects index 2, "9600". An unknown code
			// keeps the current selection.
			DDX_Combo(bSave, cbSpeed, "[sio],speed", new string[] { "0024", "0048", "0096", "0192", "0384", "0576", "1152" });
			DDX_Radio(bSave, "rdLength7", "[sio],length", "1");
			DDX_Radio(bSave, "rdLength8", "[sio],length", "2");
			DDX_Radio(bSave, "rdParityNone", "[sio],parity", "1");
			DDX_Radio(bSave, "rdParityEven", "[sio],parity", "2");
			DDX_Radio(bSave, "rdParityOdd", "[sio],parity", "4");
			DDX_Radio(bSave, "rdStop1", "[sio],stop", "1");
			DDX_Radio(bSave, "rdStop2", "[sio],stop", "2");
			DDX_Radio(bSave, "rdFlowNone", "[sio],flow", "1");
			DDX_Radio(bSave, "rdFlowXONXOFF", "[sio],flow", "2");
			DDX_Radio(bSave, "rdFlowEr", "[sio],flow", "4");
			// A loaded number outside the box's range is clamped, so a stored timeout of 200 shows
			// as 127.
			DDX_Text(bSave, udTimeout, "[sio],timeout");
			DDX_Text(bSave, udRetry, "[sio],retry");
			DDX_Text(bSave, udTxWait, "[sio],txwait");
			DDX_Text(bSave, udStation, "[sio],station");
			return 0;
		}
	}
}
