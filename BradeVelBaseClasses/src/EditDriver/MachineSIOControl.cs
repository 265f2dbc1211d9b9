using System;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// Base serial machine (node) page ("guimachinesio"), stored under [node] keys: pcno (station
	/// number, udStation), format 0 SUM / 1 code (rbSum, rbCode), staff 1-8 (stations on the line,
	/// rbStation1-8), "pump,pump_dtr" 2 when the pump port DTR/ER control is on (cbPumpDTR).
	/// </summary>
	public class MachineSIOControl : DriverControl
	{
		public MachineSIOControl()
		{
			Size = new System.Drawing.Size(380, 150);
			Place(this, new Label(), "lbStation", "Station No.", 8, 12, 110, 20);
			PlaceUpDown(this, "udStation", 120, 8, 0, 63, 0);
			Place(this, new Label(), "lbFormat", "Format", 8, 40, 110, 20);
			Panel pnFormat = Place(this, new Panel(), "pnFormat", null, 120, 36, 250, 24);
			Place(pnFormat, new RadioButton(), "rbSum", "SUM", 0, 0, 80, 24).Checked = true;
			Place(pnFormat, new RadioButton(), "rbCode", "Code", 84, 0, 80, 24);
			Place(this, new Label(), "lbStations", "Stations", 8, 68, 110, 20);
			Panel pnStations = Place(this, new Panel(), "pnStations", null, 120, 64, 250, 48);
			for (int i = 1; i <= 8; i++)
			{
				Place(pnStations, new RadioButton(), "rbStation" + i, i.ToString(), ((i - 1) % 4) * 60, ((i - 1) / 4) * 24, 56, 24).Checked = (i == 1);
			}
			Place(this, new CheckBox(), "cbPumpDTR", "Pump port DTR/ER control", 8, 116, 250, 24);
			m_TitleTbl["[node],pcno"] = "Station No.";
			m_TitleTbl["[node],format"] = "Format";
			m_TitleTbl["[node],staff"] = "Stations";
		}

		/// <summary>A checked box stores value, an unchecked one "0".</summary>
		protected void DDX_CheckPump(bool bSave, string ctrlName, string key, string value)
		{
			CheckBox ctrl = (CheckBox)ControlGet(ctrlName);
			if (bSave)
			{
				m_api[key] = ctrl.Checked ? value : "0";
				return;
			}
			object obj = m_api[key];
			if (obj != null)
			{
				ctrl.Checked = (Convert.ToString(obj) == value);
			}
			if (m_IsSummary && ctrl.Visible)
			{
				AddSummary(ctrl.Text, ctrl.Checked ? "ON" : "OFF");
			}
		}

		public override uint DoDataExchange(bool bSave)
		{
			DDX_Text(bSave, "udStation", "[node],pcno", "0", "0", "63");
			DDX_Radio(bSave, "rbSum", "[node],format", "0");
			DDX_Radio(bSave, "rbCode", "[node],format", "1");
			for (int i = 1; i <= 8; i++)
			{
				DDX_Radio(bSave, "rbStation" + i, "[node],staff", i.ToString());
			}
			DDX_CheckPump(bSave, "cbPumpDTR", "[node],pump,pump_dtr", "2");
			return 0;
		}
	}
}
