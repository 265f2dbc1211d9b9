/*
 * Edits the serial port settings, each bound to a "[sio],…" API key: interface type, speed, data
 * length, parity, stop bits, flow control, timeout, retry count and transmit interval. The
 * constructor replaces the speed list and hides the station widgets. DoDataExchange runs the radio
 * and combo bindings, then three numeric helpers. Each helper checks its up-down text and falls
 * back to the last accepted value held in its matching field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.TSMTC200
{
	/// <summary>
	/// ポートS/IO設定用コントロールクラスです。
	/// </summary>
	public class PortSIOControl : BradeVel.BaseClasses.EditDriver.PortSIOControl
	{
		/// <summary>
		/// Last accepted timeout, restored when the text is unusable; it starts at 3 and is updated
		/// after every exchange.
		/// </summary>
		private decimal decTimeoutOldVal = 3;
		/// <summary>
		/// Last accepted retry count, used the same way, starting at 2.
		/// </summary>
		private decimal decRetryOldVal = 2;
		private decimal decTxWaitOldVal = 0;	//伝送間隔時間

		private System.ComponentModel.IContainer components = null;

		#region public
		/// <summary>
		/// 初期化
		/// </summary>
		public PortSIOControl()
		{
			InitializeComponent();

			// 通信速度は編集不可仕様
			ComboBox cb = (ComboBox)this.ControlGet( "cbSpeed" );
			// The list is cleared and refilled so that its seven entries line up by position with
			// the seven codes given to DDX_Combo in DoDataExchange.
			cb.Items.Clear();
			cb.Items.AddRange(new object[] {
																						"2400",
																						"4800",
																						"9600",
																						"19200",
																						"38400",
																						"57600",
																						"115200" });

			// The station number is not edited on this control, so its label and up-down are
			// hidden.
			this.ControlShow( "lbStation", false );
			this.ControlShow( "udStation", false );

			// 既定ボタンを画面の右端へ移動
			Button button = (Button)this.ControlGet( "bnDefault" );
			// Places the button flush with the bottom-right corner of the control's current size.
			button.Location = new Point( this.Size.Width - button.Size.Width, this.Size.Height - button.Size.Height );
		}
		#endregion

		#region private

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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PortSIOControl));
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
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


		/// <summary>
		/// ダイアログ データ エクスチェンジ
		/// </summary>
		/// <param name="bSave"> true ： 保存、 false：取得 </param>
		public override uint DoDataExchange( bool bSave )
		{
			DDX_Radio( bSave, "rdRS232c", String.Format( "[sio],{0}", "siotype" ), "1" );
			DDX_Radio( bSave, "rdRS422_2", String.Format( "[sio],{0}", "siotype" ), "2" );
			DDX_Radio( bSave, "rdRS422_4", String.Format( "[sio],{0}", "siotype" ), "4" );

			// Codes pair with the list by position, e.g. the third item "9600" is stored as
			// "0096".
			DDX_Combo( bSave, "cbSpeed", String.Format( "[sio],{0}", "speed" ), "0024", "0048", "0096", "0192", "0384", "0576", "1152" );

			DDX_Radio( bSave, "rdLength7", String.Format( "[sio],{0}", "length" ), "1" );
			DDX_Radio( bSave, "rdLength8", String.Format( "[sio],{0}", "length" ), "2" );

			DDX_Radio( bSave, "rdParityNone", String.Format( "[sio],{0}", "parity" ), "1" );
			DDX_Radio( bSave, "rdParityEven", String.Format( "[sio],{0}", "parity" ), "2" );
			DDX_Radio( bSave, "rdParityOdd", String.Format( "[sio],{0}", "parity" ), "4" );

			DDX_Radio( bSave, "rdStop1", String.Format( "[sio],{0}", "stop" ), "1" );
			DDX_Radio( bSave, "rdStop2", String.Format( "[sio],{0}", "stop" ), "2" );

			DDX_Radio( bSave, "rdFlowNone", String.Format( "[sio],{0}", "flow" ), "1" );
			DDX_Radio( bSave, "rdFlowXONXOFF", String.Format( "[sio],{0}", "flow" ), "2" );
			DDX_Radio( bSave, "rdFlowEr", String.Format( "[sio],{0}", "flow" ), "4" );

			// The three numeric helpers run after the radio and combo bindings, and each keeps its
			// own fallback value.
			this.SetTimeout( bSave );
			this.SetRetry( bSave );
			this.SetTxWait( bSave );

			return 0;
		}

		/// <summary>
		/// タイムアウト設定
		/// </summary>
		/// <param name="bSave">true : 設定、false : 取得</param>
		private void SetTimeout( bool bSave )
		{
			//1～127
			NumericUpDown ud = (NumericUpDown)this.ControlGet( "udTimeout" );
			// Text longer than three characters is always reset, on both save and get.
			if( ud.Text.Length <= 3 )
			{
				uint cntValue;
				// Non-numeric text, including a minus sign, is reset on both paths; the 1 to 127
				// range is checked only when saving, e.g. "200" on save reverts to the previous
				// value, which is 3 on first use.
				if( !uint.TryParse( ud.Text, out cntValue ) || ( bSave == true && ( cntValue < 1 || 127 < cntValue ) ) )
				{	//Set
					ud.Text = decTimeoutOldVal.ToString();
					ud.Value = decTimeoutOldVal;
				}
			}
			else
			{
				ud.Text = decTimeoutOldVal.ToString();
				ud.Value = decTimeoutOldVal;
			}
			this.DDX_Text( bSave, ud, String.Format( "[sio],{0}", "timeout" ) );

			// The value left after the exchange becomes the fallback for the next call.
			decTimeoutOldVal = ud.Value;
		}

		/// <summary>
		/// リトライ設定
		/// </summary>
		/// <param name="bSave">true : 設定、false : 取得</param>
		private void SetRetry( bool bSave )
		{
			//0～255
			NumericUpDown ud = (NumericUpDown)this.ControlGet( "udRetry" );
			if( ud.Text.Length <= 3 )
			{
				uint cntValue;
				// When saving, values above 255 revert to the previous retry count, which starts
				// at 2.
				if( !uint.TryParse( ud.Text, out cntValue ) || ( bSave == true && ( cntValue < 0 || 255 < cntValue ) ) )
				{	//Set
					ud.Text = decRetryOldVal.ToString();
					ud.Value = decRetryOldVal;
				}
			}
			else
			{
				ud.Text = decRetryOldVal.ToString();
				ud.Value = decRetryOldVal;
			}
			this.DDX_Text( bSave, ud, String.Format( "[sio],{0}", "retry" ) );

			decRetryOldVal = ud.Value;
		}

		/// <summary>
		/// 伝送間隔時間設定
		/// </summary>
		/// <param name="bSave">true : 設定、false : 取得</param>
		private void SetTxWait( bool bSave )
		{
			//0～255
			NumericUpDown ud = (NumericUpDown)this.ControlGet( "udTxWait" );
			if( ud.Text.Length <= 3 )
			{
				uint cntValue;
				// The transmit interval follows the same rule, and its first fallback is 0.
				if( !uint.TryParse( ud.Text, out cntValue ) || ( bSave == true && ( cntValue < 0 || 255 < cntValue ) ) )
				{	//Set
					ud.Text = decTxWaitOldVal.ToString();
					ud.Value = decTxWaitOldVal;
				}
			}
			else
			{
				ud.Text = decTxWaitOldVal.ToString();
				ud.Value = decTxWaitOldVal;
			}
			this.DDX_Text( bSave, ud, String.Format( "[sio],{0}", "txwait" ) );

			decTxWaitOldVal = ud.Value;
		}
		#endregion
	}
}
