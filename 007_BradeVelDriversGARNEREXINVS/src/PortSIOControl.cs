/*
 * Adapts the base serial-port editor for this driver by narrowing the baud choices, disabling or
 * hiding unused controls, and mapping each control to a [sio] key in DoDataExchange. The three
 * numeric fields are checked before each exchange. Text that is non-numeric, four or more
 * characters long, or out of range is replaced by the last accepted value. Each call then records
 * that value from the control.
 */
namespace BradeVel.Drivers.GARNEREX_INVS
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;


	/// <summary>
	/// PortSIOControl の概要の説明です。
	/// </summary>
	public class PortSIOControl : BradeVel.BaseClasses.EditDriver.PortSIOControl
	{
		//変更前の値登録用
		private decimal decTimeoutOldVal	=3;
		/// <summary>
		/// These three fields hold the last accepted values and start at 3, 2 and 0. DoDataExchange
		/// restores a field from them when its text fails the checks.
		/// </summary>
		private decimal decRetryOldVal		=2;
		private decimal decTxWaitOldVal		=0;

		private System.ComponentModel.IContainer components = null;

		public PortSIOControl() : base() 
		{
			InitializeComponent();
			// The order of these items must match the code list in DoDataExchange, where index 2
			// ("9600") is stored as "0096".
			ComboBox cbSpeed = (ComboBox)ControlGet("cbSpeed");
			cbSpeed.Items.Clear();
			cbSpeed.Items.AddRange( new object[] { "2400", "4800", "9600", "19200", "38400", "57600", "115200"} );

			//以下のコントロールは使わない
			ControlEnable("rdLength7",		false);
			ControlEnable("rdFlowXONXOFF",	false);

			ControlShow("lbStation", false);
			ControlShow("udStation", false);
			Button bnDefault = (Button)ControlGet("bnDefault");
			// This moves the default button to the bottom-right corner using the size loaded in
			// InitializeComponent, so it must run after that call.
			bnDefault.Location = new Point( this.Size.Width-bnDefault.Size.Width
								, this.Size.Height-bnDefault.Size.Height );
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PortSIOControl));
			// 
			// PortSIOControl
			// 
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
			this.Name = "PortSIOControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));

		}
		#endregion
		//----------------------------------------------------
		//	データの	交換
		///	@retval		正常	0（通信正常終了）	
		//----------------------------------------------------
		public override uint		DoDataExchange( bool bSave )
		{
			DDX_Radio ( bSave, "rdRS232c",		string.Format("[sio],{0}", "siotype"), "1");			//	SIOﾀｲﾌﾟ 1:RS232C
			DDX_Radio ( bSave, "rdRS422_2",		string.Format("[sio],{0}", "siotype"), "2");			//	SIOﾀｲﾌﾟ 2:RS422(2線）
			DDX_Radio ( bSave, "rdRS422_4",		string.Format("[sio],{0}", "siotype"), "4");			//	SIOﾀｲﾌﾟ 4:RS422(4線）

			DDX_Combo (bSave, "cbSpeed",		string.Format("[sio],{0}", "speed"), new string[] {"0024", "0048", "0096", "0192", "0384", "0576", "1152"});

			// Only the 8-bit length and the None or ER flow options are bound. rdLength7 and
			// rdFlowXONXOFF are disabled in the constructor.
			DDX_Radio ( bSave, "rdLength8",		string.Format("[sio],{0}", "length"), "2");			//	キャラクタ長 2:8BITS
			DDX_Radio ( bSave, "rdParityNone",	string.Format("[sio],{0}", "parity"), "1");			//	パリティ種類 1:NONE
			DDX_Radio ( bSave, "rdParityEven",	string.Format("[sio],{0}", "parity"), "2");			//	パリティ種類 2:EVEN
			DDX_Radio ( bSave, "rdParityOdd",	string.Format("[sio],{0}", "parity"), "4");			//	パリティ種類 4:ODD
			DDX_Radio ( bSave, "rdStop1",		string.Format("[sio],{0}", "stop"), "1");			//	ストップビット長 1:1BIT
			DDX_Radio ( bSave, "rdStop2",		string.Format("[sio],{0}", "stop"), "2");			//	ストップビット長 2:2BITS

			DDX_Radio ( bSave, "rdFlowNone",	string.Format("[sio],{0}", "flow"), "1");			//	フロー制御 1:NONE
			DDX_Radio ( bSave, "rdFlowEr",		string.Format("[sio],{0}", "flow"), "4");			//	フロー制御 4:ER

			NumericUpDown	numUD;
			uint chkUint;
			//タイムアウト設定
			numUD = (NumericUpDown)ControlGet("udTimeout");
			// On save, a timeout outside 1 through 127 is reset. For example, "200" passes the
			// length and parse checks but fails the range, so it is replaced by the previous
			// value, initially 3, before being stored.
			if( numUD.Text.Length < 4 && uint.TryParse(numUD.Text, out chkUint) )
			{
				if( bSave && ( chkUint < 1 || 127 < chkUint ) )
				{
					numUD.Text= decTimeoutOldVal.ToString();
					numUD.Value = decTimeoutOldVal;
				}
			}
			else
			{
				numUD.Text= decTimeoutOldVal.ToString();
				numUD.Value = decTimeoutOldVal;
			}
			DDX_Text( bSave, numUD, string.Format("[sio],{0}", "timeout"));
			// Recording Value after the exchange makes the value just saved or loaded the fallback
			// for the next call.
			decTimeoutOldVal= numUD.Value;

			//リトライ回数
			numUD = (NumericUpDown)ControlGet("udRetry");
			if( numUD.Text.Length  < 4 && uint.TryParse(numUD.Text, out chkUint) )
			{
				// Because at most three digits get this far, only 256 through 999 are reset here.
				if( bSave && ( chkUint < 0x00 || 0xFF < chkUint ) )
				{
					numUD.Text= decRetryOldVal.ToString();
					numUD.Value = decRetryOldVal;
				}
			}
			else
			{
				numUD.Text= decRetryOldVal.ToString();
				numUD.Value = decRetryOldVal;
			}
			DDX_Text( bSave, numUD, string.Format("[sio],{0}", "retry") );
			decRetryOldVal  = numUD.Value;

			//ウエイト
			numUD = (NumericUpDown)ControlGet("udTxWait");
			// The wait field follows the retry field's checks, with its own fallback.
			if( numUD.Text.Length < 4 && uint.TryParse(numUD.Text, out chkUint) )
			{
				if( bSave && ( chkUint < 0x00 || 0xFF < chkUint ) )
				{
					numUD.Text= decTxWaitOldVal.ToString();
					numUD.Value = decTxWaitOldVal;
				}
			}
			else
			{
				numUD.Text= decTxWaitOldVal.ToString();
				numUD.Value = decTxWaitOldVal;
			}
			DDX_Text( bSave, numUD, string.Format("[sio],{0}", "txwait") );
			decTxWaitOldVal = numUD.Value;

			return 0;
		}
	}
}
