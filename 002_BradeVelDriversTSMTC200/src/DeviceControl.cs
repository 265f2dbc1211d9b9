/*
 * Provides the device-selection control for the bit, word and system device groups.
 * ControlInitialize fills the device-type combo and the m_Tbl table with the letters allowed for
 * the group and model. DoDataExchange then moves an address between the controls and the
 * "dev,address" API value. ControlInitialize has to run first, because DoDataExchange fails at
 * once while m_Tbl is empty. Addresses are checked and normalized by a round trip through the
 * API's string and device-item conversions. A stored address that is missing or cannot be shown is
 * replaced by the model's default.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.TSMTC200
{
	/// <summary>
	/// ビットデバイス設定用コントロールクラスです。
	/// </summary>
	public class DeviceControl : BradeVel.BaseClasses.EditDriver.DeviceControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox EditAddress;
		private System.Windows.Forms.ComboBox ComboDeviceType;
		private System.Windows.Forms.Button BtnW;

		/// <summary>
		/// 初期化
		/// </summary>
		public DeviceControl()
		{
			InitializeComponent();

			// m_Tbl maps the 16-bit device code held in bytes 2 and 3 of a device item to the
			// letter shown in the combo; the get path of DoDataExchange uses it to split a stored
			// address into letter and number.
			m_Tbl = new Hashtable();

			this.EditAddress			= (System.Windows.Forms.TextBox)this.ControlGet( "EditAddress" );
			this.ComboDeviceType	= (System.Windows.Forms.ComboBox)this.ControlGet( "ComboDeviceType" );
			// The button registered under the name "BtnSep" is kept as BtnW so that the word group
			// can relabel it.
			this.BtnW							= ( System.Windows.Forms.Button )this.ControlGet( "BtnSep" );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コード エディタでこのメソッドの内容
		/// を変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeviceControl));
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DeviceControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
		}
		#endregion

		/// <summary>
		/// モデル、グループで分岐させる
		/// </summary>
		/// <param name="strGroup"> グループ </param>
		/// <param name="usModel"> モデル </param>
		/// <param name="strAddress"> アドレス </param>
		public override void ControlInitialize( string strGroup, ushort usModel, string strAddress )
		{
			// An unknown group adds nothing, which leaves m_Tbl empty and makes every later
			// DoDataExchange return 0xffffffff.
			switch( strGroup )
			{
				case "guidsystemdevice" :
				{
					this.ComboDeviceType.Items.Add( "D" );
					this.m_Tbl[0] = "D";
					this.ComboDeviceType.Items.Add( "B" );
					this.m_Tbl[1] = "B";

					// With model 0 the system group offers only D and B.
					if( usModel != 0 )	//FJ,MJ, UPVは不可
					{
						this.ComboDeviceType.Items.Add( "U" );
						this.m_Tbl[4] = "U";
						this.ComboDeviceType.Items.Add( "M" );
						this.m_Tbl[5] = "M";
						this.ComboDeviceType.Items.Add( "Q" );
						this.m_Tbl[6] = "Q";
					}
					break;
				}

				case "guibitdevice" :
				case "guiworddevice" :
				{
					// The bit and word groups share one letter list; the only difference is the
					// button text "W" for the word group.
					SetSeparator( "." );

					if(  strGroup == "guiworddevice" )
					{
						this.BtnW.Text = "W";
					}
				
					//コンボ設定
					this.ComboDeviceType.Items.Add( "X" );
					this.m_Tbl[128] = "X";
					this.ComboDeviceType.Items.Add( "Y" );
					this.m_Tbl[130] = "Y";
					this.ComboDeviceType.Items.Add( "R" );
					this.m_Tbl[132] = "R";
					this.ComboDeviceType.Items.Add( "G" );
					this.m_Tbl[133] = "G";
					this.ComboDeviceType.Items.Add( "H" );
					this.m_Tbl[134] = "H";
					this.ComboDeviceType.Items.Add( "A" );
					this.m_Tbl[137] = "A";
					this.ComboDeviceType.Items.Add( "L" );
					this.m_Tbl[138] = "L";
					this.ComboDeviceType.Items.Add( "S" );
					this.m_Tbl[139] = "S";
					this.ComboDeviceType.Items.Add( "E" );
					this.m_Tbl[140] = "E";
					this.ComboDeviceType.Items.Add( "T" );
					this.m_Tbl[141] = "T";
					this.ComboDeviceType.Items.Add( "C" );
					this.m_Tbl[142] = "C";
					this.ComboDeviceType.Items.Add( "D" );
					this.m_Tbl[0] = "D";
					this.ComboDeviceType.Items.Add( "B" );
					this.m_Tbl[1] = "B";
					this.ComboDeviceType.Items.Add( "P" );
					this.m_Tbl[2] = "P";
					this.ComboDeviceType.Items.Add( "V" );
					this.m_Tbl[3] = "V";

					// With model 0 the bit and word groups lose I, O, J, K, U, M and Q, so those
					// codes are absent from m_Tbl and addresses using them cannot be shown in the
					// controls.
					if( usModel != 0 )	//FJ,MJ, UPVは不可
					{
						this.ComboDeviceType.Items.Add( "I" );
						this.m_Tbl[129] = "I";
						this.ComboDeviceType.Items.Add( "O" );
						this.m_Tbl[131] = "O";
						this.ComboDeviceType.Items.Add( "J" );
						this.m_Tbl[135] = "J";
						this.ComboDeviceType.Items.Add( "K" );
						this.m_Tbl[136] = "K";
						this.ComboDeviceType.Items.Add( "U" );
						this.m_Tbl[4] = "U";
						this.ComboDeviceType.Items.Add( "M" );
						this.m_Tbl[5] = "M";
						this.ComboDeviceType.Items.Add( "Q" );
						this.m_Tbl[6] = "Q";
					}
					break;
				}

				default :
					break;
			}
		}


		/// <summary>
		/// ダイアログ データ エクスチェンジ
		/// </summary>
		/// <param name="bSave"> true : 保存、false : 取得 </param>
		public override uint DoDataExchange( bool bSave )
		{
			// Returns 0 on success and 0xffffffff on any failure, including a table that
			// ControlInitialize never filled.
			if( this.m_Tbl.Count == 0 )
				return 0xffffffff;

			object obj;
			ushort modelKind;
			string strDevice;

			byte[] abyDeviceItem = null;
			bool bBit;

			try
			{
				//モデル取得
				obj = this.m_api["dev,model"];
				// A value that cannot be converted to ushort throws and ends in the catch, so the
				// exchange fails.
				modelKind = Convert.ToUInt16( obj );

				//プロトコルモード取得
				obj = this.m_api["[node].pcno"];
				Convert.ToUInt16( obj );
								
				if( bSave == true )
				{
					// シンタックスチェック
					if( this.ComboDeviceType.SelectedIndex == -1 || this.EditAddress.Text.Length <= 0 )
						return 0xffffffff;
				
					// The address is the combo letter followed by the typed number, e.g. "D" and
					// "100" give "D100"; it must be at most 32 characters and must survive
					// conversion to a device item and back.
					strDevice = this.ComboDeviceType.Text + this.EditAddress.Text;

					// Only the bit group converts in bit mode; the word and system groups pass
					// false.
					bBit = false;
					if( this.Group == "guibitdevice" )
						bBit = true;

					// 文字列をデバイス配列に変換
					if( strDevice.Length <= 32 && this.m_api.StringToDeviceItem( modelKind, strDevice, ref abyDeviceItem, bBit ) == (byte)TypeDefine.DEVICEERR.NONE &&
						this.m_api.DeviceItemToString( modelKind, abyDeviceItem, ref strDevice, bBit ) == (byte)TypeDefine.DEVICEERR.NONE )
					{
						// デバイスとシステムデバイスが合致していればTrueを引き渡す
						if( this.Group != "guidsystemdevice" || this.m_api.IsSystemDeviceItem( abyDeviceItem ) == true )
						{
							// The string stored is the one regenerated from the device item, so it
							// is the API's normalized spelling rather than the raw input; the
							// system group also requires the item to be a system device.
							this.m_api["dev,address"] = strDevice;
							return 0;
						}
					}
					
					// On any validation failure the address text is selected and focused, and the
					// method falls through to return 0xffffffff.
					this.EditAddress.SelectAll();
					this.EditAddress.Focus();
				}
				else	// 取得
				{
					strDevice = (string)this.m_api["dev,address"];

					bBit = false;
					if( this.Group == "guibitdevice" )
						bBit = true;

					byte		byDevice;
					ushort	usDevice;
					string	strKind;

					// 表記変換してコンボに設定
					if( strDevice != null && this.m_api.StringToDeviceItem( modelKind, strDevice, ref abyDeviceItem, bBit ) == (byte)TypeDefine.DEVICEERR.NONE )
					{
						// デバイスとシステムデバイスが合致していればTrueを引き渡す
						if( this.Group != "guidsystemdevice" || this.m_api.IsSystemDeviceItem( abyDeviceItem ) == true )
						{
							// Regenerates the stored string in normalized form before it is split
							// into letter and number.
							this.m_api.DeviceItemToString( modelKind, abyDeviceItem, ref strDevice, bBit );
				
							// The device code is little-endian, e.g. byte 2 = 5 and byte 3 = 0
							// give 5, which the table maps to "M" when that letter was added.
							usDevice = (ushort)( abyDeviceItem[2] | ( abyDeviceItem[3] << 8 ) );
							strKind = (string)this.m_Tbl[(int)usDevice];

							if( strKind != null && strKind != "" )
							{
								this.ComboDeviceType.Text	= strKind;
								// The number part is whatever follows the letter, e.g. "M100" with
								// kind "M" leaves "100".
								this.EditAddress.Text		= strDevice.Substring( strKind.Length );
								return 0;
							}
						}
					}

					// The default request kind is 0 for the system group, 1 for the bit group and
					// 2 for the word group.
					if( this.Group == "guidsystemdevice" )
						byDevice = 0x00;
					else if( this.Group == "guibitdevice" )
						byDevice = 0x01;
					else
						byDevice = 0x02;

					// どちらでもなかった
					// デフォルトを取得する
					if( this.m_api.GetDefaultAddress( modelKind, byDevice, ref abyDeviceItem ) == (byte)TypeDefine.DEVICEERR.NONE &&
						this.m_api.DeviceItemToString( modelKind, abyDeviceItem, ref strDevice, bBit ) == (byte)TypeDefine.DEVICEERR.NONE )
					{
						this.m_api["dev,address"] = strDevice;
						// The default is stored and the get path runs again so that the controls
						// show it; if no default can be produced, the method returns failure.
						return DoDataExchange( bSave );
					}
				}
			}
			catch
			{
				// Any exception, such as a stored address that is not a string, is reported as
				// 0xffffffff instead of being thrown.
				return 0xffffffff;
			}

			return 0xffffffff;
		}
	}
}
