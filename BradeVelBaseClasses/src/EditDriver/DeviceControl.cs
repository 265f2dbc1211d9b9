using System;
using System.Collections;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// Base of the device pages ("guibitdevice", "guiworddevice", "guidsystemdevice"): a device
	/// type combo (ComboDeviceType), the address text (EditAddress) and a separator button
	/// (BtnSep, shown once SetSeparator gives it a text; a click types that text into the address).
	/// The derived ControlInitialize fills the combo and m_Tbl (device code from bytes 2-3 of a
	/// device item to its combo text; "..." for an address typed without prefix) once, before the
	/// first load. The address is kept in m_api["dev,address"], the model in m_api["dev,model"].
	/// </summary>
	public class DeviceControl : DriverControl
	{
		protected Hashtable m_Tbl;

		private ComboBox ComboDeviceType;
		private TextBox EditAddress;
		private Button BtnSep;

		public DeviceControl()
		{
			ComboDeviceType = Place(this, new ComboBox(), "ComboDeviceType", null, 8, 8, 80, 21);
			ComboDeviceType.DropDownStyle = ComboBoxStyle.DropDownList;
			EditAddress = Place(this, new TextBox(), "EditAddress", null, 96, 8, 160, 20);
			BtnSep = Place(this, new Button(), "BtnSep", null, 264, 7, 32, 23);
			BtnSep.Visible = false;
			BtnSep.Click += new EventHandler(BtnSep_Click);
		}

		public virtual void ControlInitialize(string strGroup, ushort usModel, string strAddress)
		{
		}

		protected void SetSeparator(string sep)
		{
			BtnSep.Text = sep;
			BtnSep.Visible = true;
		}

		private void BtnSep_Click(object sender, EventArgs e)
		{
			EditAddress.SelectedText = BtnSep.Text;
			EditAddress.Focus();
		}

		internal override void FirstLoad()
		{
			ControlInitialize(Group, Convert.ToUInt16(m_api["dev,model"]), (string)m_api["dev,address"]);
			base.FirstLoad();
		}

		/// <summary>
		/// Load: shows m_api["dev,address"], its device type selected in the combo. Save: the
		/// combo's prefix and the typed address, checked and put in canonical form by the API.
		/// </summary>
		public override uint DoDataExchange(bool bSave)
		{
			ushort usModel = Convert.ToUInt16(m_api["dev,model"]);
			bool bBit = (Group == "guibitdevice");
			byte[] dev = null;
			string strAddress;
			if (bSave)
			{
				strAddress = (ComboDeviceType.Text == "...") ? EditAddress.Text : ComboDeviceType.Text + EditAddress.Text;
				if (m_api.StringToDeviceItem(usModel, strAddress, ref dev, bBit) != 0 ||
					m_api.DeviceItemToString(usModel, dev, ref strAddress, bBit) != 0)
				{
					EditAddress.SelectAll();
					EditAddress.Focus();
					return uint.MaxValue;
				}
				m_api["dev,address"] = strAddress;
				return 0;
			}
			strAddress = Convert.ToString(m_api["dev,address"]);
			string strType = null;
			if (m_Tbl != null && m_api.StringToDeviceItem(usModel, strAddress, ref dev, bBit) == 0)
			{
				strType = m_Tbl[dev[2] | (dev[3] << 8)] as string;
			}
			if (strType != null)
			{
				ComboDeviceType.Text = strType;
			}
			EditAddress.Text = (strType == null || strType == "...") ? strAddress : strAddress.Substring(strType.Length);
			return 0;
		}
	}
}
