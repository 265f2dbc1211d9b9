/*
 * Edits one device address through a prefix combo box and an address text box, for the bit, word
 * or system device group of a driver. ControlInitialize fills the combo and the m_Tbl lookup for
 * the group. DoDataExchange then moves the address between the controls and m_api's "dev,address"
 * entry. The details button reformats the address and opens a SignalName dialog for a per-model
 * file. DoDataExchange parses bit or word addresses by Group, and the button does so by BitFlag.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Resources;
using System.Reflection;
using System.IO;

namespace BradeVel.Drivers.GARNEREX_INVS {
	public class DeviceControl : BradeVel.BaseClasses.EditDriver.DeviceControl {
		public System.Windows.Forms.TextBox EditAddress;
		private System.Windows.Forms.Button bnDetails;
		private System.Windows.Forms.ComboBox ComboDeviceType;
		private System.ComponentModel.IContainer components = null;
		public string path;
		/// <summary>
		/// Set by ControlInitialize (true only for "guibitdevice") and read by the details button
		/// when parsing and when choosing the reset address.
		/// </summary>
		public bool BitFlag;
		public string strDeviceType;
		private ResourceManager m_resxString;

		/// <summary>
		/// The controls are fetched by name with ControlGet rather than created in
		/// InitializeComponent. So these fields hold whatever ControlGet returns for "EditAddress"
		/// and "ComboDeviceType".
		/// </summary>
		public DeviceControl() {
			// この呼び出しは、デザイナで必要です。
			InitializeComponent();
			
			// Devcie Typeのコンボボックスに登録するデータ
			m_Tbl = new Hashtable();

			// コントロールを取る
			EditAddress = (TextBox)ControlGet("EditAddress");
			ComboDeviceType = (ComboBox)ControlGet("ComboDeviceType");

			// Holds the driver's "String" resources, which give the file directory and the warning
			// texts shown by the details button.
			m_resxString = new ResourceManager("BradeVel.Drivers.GARNEREX_INVS.String", Assembly.GetExecutingAssembly());
		}
		
		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Indent コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。 
		/// </summary> 
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeviceControl));
			this.bnDetails = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// bnDetails
			// 
			this.bnDetails.AccessibleDescription = resources.GetString("bnDetails.AccessibleDescription");
			this.bnDetails.AccessibleName = resources.GetString("bnDetails.AccessibleName");
			this.bnDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnDetails.Anchor")));
			this.bnDetails.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnDetails.BackgroundImage")));
			this.bnDetails.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnDetails.Dock")));
			this.bnDetails.Enabled = ((bool)(resources.GetObject("bnDetails.Enabled")));
			this.bnDetails.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnDetails.FlatStyle")));
			this.bnDetails.Font = ((System.Drawing.Font)(resources.GetObject("bnDetails.Font")));
			this.bnDetails.Image = ((System.Drawing.Image)(resources.GetObject("bnDetails.Image")));
			this.bnDetails.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDetails.ImageAlign")));
			this.bnDetails.ImageIndex = ((int)(resources.GetObject("bnDetails.ImageIndex")));
			this.bnDetails.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnDetails.ImeMode")));
			this.bnDetails.Location = ((System.Drawing.Point)(resources.GetObject("bnDetails.Location")));
			this.bnDetails.Name = "bnDetails";
			this.bnDetails.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnDetails.RightToLeft")));
			this.bnDetails.Size = ((System.Drawing.Size)(resources.GetObject("bnDetails.Size")));
			this.bnDetails.TabIndex = ((int)(resources.GetObject("bnDetails.TabIndex")));
			this.bnDetails.Text = resources.GetString("bnDetails.Text");
			this.bnDetails.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDetails.TextAlign")));
			this.bnDetails.Visible = ((bool)(resources.GetObject("bnDetails.Visible")));
			this.bnDetails.Click += new System.EventHandler(this.bnDetails_Click);
			// 
			// DeviceControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.bnDetails);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DeviceControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Controls.SetChildIndex(this.bnDetails, 0);
			this.ResumeLayout(false);

		}
		#endregion 

		// このグループを始めて選択した時に呼ばれるプロシジャー
		// 別のイニシャライズが呼ばれた時にやり直しになる。
		public override void ControlInitialize(string strGroup, ushort usModel, string strAddress){
			// Device type をコンボボックスに登録
			ComboBox cb = (ComboBox)ControlGet("ComboDeviceType");

			// Each case adds a combo entry and a key in m_Tbl under the device number that the
			// load path reads from bytes 2 and 3. An unknown group adds nothing, so m_Tbl stays
			// empty and DoDataExchange reports failure.
			switch(strGroup){
				case "guidsystemdevice":
					BitFlag = false;
					cb.Items.Add("...");
					m_Tbl[0] = "...";
					break;
				case "guibitdevice":
					BitFlag = true;
					SetSeparator(".");
					cb.Items.Add("...");
					m_Tbl[0] = "...";
					cb.Items.Add("BR");
					m_Tbl[0x0080] = "BR";
					break;
				case "guiworddevice":
					BitFlag = false;
					cb.Items.Add("...");
					m_Tbl[0] = "...";
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Returns 0 on success and 0xffffffff on any failure. bSave true writes the controls into
		/// "dev,address", and false fills the controls from it.
		/// </summary>
		public override uint DoDataExchange(bool bSave){
			// Do nothing if Device type table is empty
			if(m_Tbl.Count == 0){
				// This also covers a group that ControlInitialize did not recognise.
				return 0xffffffff;
			}

			try{
				ushort usModel = Convert.ToUInt16(m_api["dev,model"]);
				if(bSave){
					string strAddress;
					// Save data to address record
					// If no Device type or string length is 0, error
					if(ComboDeviceType.SelectedIndex == -1
							|| EditAddress.Text.Length <= 0)
						return 0xffffffff;
			
					// With "..." the text box holds the whole address; any other entry is a prefix
					// joined to it, e.g. "BR" and "12" give "BR12".
					if(ComboDeviceType.Text == "...")
						strAddress = EditAddress.Text;
					else
						strAddress = ComboDeviceType.Text + EditAddress.Text;
					// Adjust
					bool bBitDevice = false;
					if(this.Group == "guibitdevice")
						bBitDevice = true;
					byte[] abDeviceItem = null;
					// Addresses over 32 characters are refused. Otherwise the address is parsed
					// and printed back, so the stored string is the normalized form and not the
					// typed text.
					if(strAddress.Length > 32 ||
							m_api.StringToDeviceItem(usModel, strAddress, ref abDeviceItem, bBitDevice) != 0 ||
							m_api.DeviceItemToString(usModel, abDeviceItem, ref strAddress, bBitDevice) != 0){
						EditAddress.SelectAll();
						EditAddress.Focus();
						return 0xffffffff;
					}

					// A system device group also requires the parsed item to be a system device
					// item.
					if(this.Group == "guidsystemdevice" && !m_api.IsSystemDeviceItem(abDeviceItem)){
						EditAddress.SelectAll();
						EditAddress.Focus();
						return 0xffffffff;
					}

					m_api["dev,address"] = strAddress;
					return 0;
				}
				else {
					// Load data from address record
					string strAddress = (string)m_api["dev,address"];
					bool bBitDevice = false;
					if(this.Group == "guibitdevice")
						bBitDevice = true;
					byte[] abDeviceItem = null;
					if(strAddress != null && m_api.StringToDeviceItem(usModel, strAddress, ref abDeviceItem, bBitDevice) == 0
							&& (this.Group != "guidsystemdevice" || m_api.IsSystemDeviceItem(abDeviceItem))){
						m_api.DeviceItemToString(usModel, abDeviceItem, ref strAddress, bBitDevice);
						// Bytes 2 and 3 form a little-endian number. For example, 0x80 and 0x00
						// give 0x0080, which in the bit group finds "BR" in m_Tbl.
						ushort usNumber = abDeviceItem[2];
						usNumber |= (ushort)(abDeviceItem[3] << 8);
						string strDeviceType = (string)m_Tbl[(int)usNumber];
						// The text box receives the normalized address without the prefix, e.g.
						// "BR12" minus two characters gives "12". A number missing from m_Tbl
						// falls through to the default.
						if(strDeviceType != null && strDeviceType != ""){
							ComboDeviceType.Text = strDeviceType;
							// (specified address)
							if(strDeviceType == "...")
								EditAddress.Text = strAddress;
							else
								EditAddress.Text = strAddress.Substring(strDeviceType.Length);
							return 0;
						}
					}

					// Set default value
					byte nType;
					// The group picks the default type passed to GetDefaultAddress: system 0, bit
					// 1, word 2.
					if(this.Group == "guidsystemdevice")
						nType = 0;
					else if(this.Group == "guibitdevice")
						nType = 1;
					else
						nType = 2;
					// A default equal to what is already stored is not stored again. This stops
					// the recursion, and the method ends in the error return.
					if(m_api.GetDefaultAddress(usModel, nType, ref abDeviceItem) == 0
							&& m_api.DeviceItemToString(usModel, abDeviceItem, ref strAddress, bBitDevice) == 0
							&& strAddress != (string)m_api["dev,address"]){
						m_api["dev,address"] = strAddress;
						// Recurses once with the default address now stored, so the load path
						// above fills the controls; a default that the load path refuses is
						// already stored then, and ends in the error below.
						return DoDataExchange(bSave);
					}
				}
			}
			catch{
				// Any exception, such as a model value that Convert cannot turn into ushort, is
				// reported as failure.
				return 0xffffffff;
			}
			return 0xffffffff;
		}

		private void bnDetails_Click(object sender, System.EventArgs e) {
			ushort usModel = Convert.ToUInt16(m_api["dev,model"]);

			byte[] abDeviceItem = null;
			string strAddress = null;

			// When UpdateData reports nonzero, the address is reset to a fixed first address with
			// a bit part (".0") only for bit devices.
			if(UpdateData(true) != 0) {
				if(BitFlag) {
					EditAddress.Text = "0001.0";
				}
				else {
					EditAddress.Text = "0001";
				}
			}
			else {
				// Otherwise the address is normalized the same way as on save, and the text box is
				// changed only if both conversions succeed.
				if (ComboDeviceType.Text == "...") {
					if(m_api.StringToDeviceItem(usModel, EditAddress.Text, ref abDeviceItem, BitFlag) == 0
						&& m_api.DeviceItemToString(usModel, abDeviceItem, ref strAddress, BitFlag) == 0){
						EditAddress.Text = strAddress;
					}
				}
				else {
					if(m_api.StringToDeviceItem(usModel, ComboDeviceType.Text + EditAddress.Text, ref abDeviceItem, BitFlag) == 0
						&& m_api.DeviceItemToString(usModel, abDeviceItem, ref strAddress, BitFlag) == 0){
						// The first two characters of the normalized string are dropped, which
						// matches the length of the "BR" prefix.
						EditAddress.Text = strAddress.Substring(2);
					}
				}
			}

			strDeviceType = ComboDeviceType.Text;

			string sdfPath = string.Empty;

			string[] sdf = { 
				"Varispeed F7.sdf", 
				"Varispeed G7.sdf",
				"VS mini J7.sdf",
				"VS mini V7.sdf",
				"Varispeed F7S.sdf",
				"Varispeed L7.sdf",
				"Varispeed AC.sdf",
				"V1000.sdf",
				"J1000.sdf",
			};

			// The model number indexes the file table. A model of 9 or more leaves sdfPath empty,
			// so the path names only the directory, File.Exists fails and the warning is shown.
			if(usModel < sdf.Length) {
				sdfPath = sdf[usModel];
			}

			Assembly assy = Assembly.GetAssembly(this.GetType());

			// The path is the assembly's directory, a separator, the "SDFDir" resource string, and
			// then the file name.
			path = string.Format("{0}{1}" , Path.GetDirectoryName(assy.Location), Path.DirectorySeparatorChar);

			path = path + m_resxString.GetString("SDFDir") + sdfPath;

			if(!File.Exists(path))  {
				MessageBox.Show(this, m_resxString.GetString("NotExists"),
					m_resxString.GetString("TitleWarn"), MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return;
			}

			// path, strDeviceType and BitFlag are all set before the dialog opens. The dialog is
			// modal and disposed once it closes.
			SignalName signalName = new SignalName(this);
			signalName.ShowDialog();
			signalName.Dispose();
		}
	}
}
