using System;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// Base LAN machine (node) page ("guimachinelan"): the node's IP address, [node],IPAddress.
	/// </summary>
	internal class MachineLANControl : DriverControl
	{
		private IPControl ipControl;

		public MachineLANControl()
		{
			Size = new System.Drawing.Size(300, 40);
			Place(this, new Label(), "lbIPAddress", "IP Address", 8, 12, 110, 20);
			ipControl = Place(this, new IPControl(), "ipControl", null, 120, 8, 150, 22);
			m_TitleTbl["[node],IPAddress"] = "IP Address";
		}

		public override uint DoDataExchange(bool bSave)
		{
			DDX_Text(bSave, ipControl, "[node],IPAddress");
			return 0;
		}
	}
}
