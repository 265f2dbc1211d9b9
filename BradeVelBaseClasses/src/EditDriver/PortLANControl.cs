using System;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// Base LAN port page ("guiportlan"), stored under [lan] keys myport, timeout, retry, txwait.
	/// Rows top to bottom: my port (udMyPort, its range after it in label3), timeout (label9, udTimeout), retry
	/// (label10, udRetry), line turn-around delay (label7, udTxWait, unit label4); the Default
	/// button below them on the right.
	/// </summary>
	public class PortLANControl : DriverControl
	{
		private NumericUpDown udMyPort;
		private NumericUpDown udTimeout;
		private NumericUpDown udRetry;
		private NumericUpDown udTxWait;

		public PortLANControl()
		{
			Size = new System.Drawing.Size(380, 144);
			udMyPort = UpDownRow("lbMyPort", "My Port", "[lan],myport", 8, "udMyPort", 0, 65535, 8000);
			Place(this, new Label(), "label3", "(0-65535)", 236, 12, 80, 20);
			udTimeout = UpDownRow("label9", "Timeout (sec)", "[lan],timeout", 36, "udTimeout", 1, 127, 3);
			udRetry = UpDownRow("label10", "Retry", "[lan],retry", 64, "udRetry", 0, 255, 2);
			udTxWait = UpDownRow("label7", "Line Turn Around Delay", "[lan],txwait", 92, "udTxWait", 0, 255, 0);
			Place(this, new Label(), "label4", "ms", 236, 96, 40, 20);
			m_FooterTbl["[lan],txwait"] = "ms";
			Button bnDefault = Place(this, new Button(), "bnDefault", "Default", 300, 120, 80, 24);
			bnDefault.Click += new EventHandler(bnDefault_Click);
		}

		private NumericUpDown UpDownRow(string lbName, string title, string key, int y, string udName, int min, int max, int value)
		{
			Place(this, new Label(), lbName, title, 8, y + 4, 150, 20);
			m_TitleTbl[key] = title;
			return PlaceUpDown(this, udName, 160, y, min, max, value);
		}

		private void bnDefault_Click(object sender, EventArgs e)
		{
			SetDefaultValue();
		}

		public override uint DoDataExchange(bool bSave)
		{
			DDX_Text(bSave, udMyPort, "[lan],myport");
			DDX_Text(bSave, udTimeout, "[lan],timeout");
			DDX_Text(bSave, udRetry, "[lan],retry");
			DDX_Text(bSave, udTxWait, "[lan],txwait");
			return 0;
		}
	}
}
