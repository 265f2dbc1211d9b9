/*
 * Binds the node settings between the machine S/IO control's widgets and "[node],…" API keys:
 * station number, format, multidrop station count and pump-port DTR/ER control. DoDataExchangeNode
 * first runs the DDX helpers in the requested direction. When reading, it then overwrites the
 * widgets from the byte array under "[node],mtcsio", so on that path the array decides what is
 * shown. InitializeComponentNode only applies the designer resources for the control itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.Drivers.TSMTC200
{
	/// <summary>
	/// マシンS/IO設定用コントロールクラスです。
	/// </summary>
	public partial class MachineSIOControl : BradeVel.BaseClasses.EditDriver.MachineSIOControl
	{
		#region private

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コード エディタでこのメソッドの内容
		/// を変更しないでください。
		/// </summary>
		private void InitializeComponentNode()
		{
			// Reads the control's size, font, location and other appearance settings from the
			// resources embedded for MachineSIOControl.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MachineSIOControl));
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
			// The name is set in code and is not read from the resources.
			this.Name = "MachineSIOControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
		}
		#endregion

		/// <summary>
		/// ダイアログ データ エクスチェンジ
		/// </summary>
		/// <param name="bSave"> true ： 保存、 false：取得 </param>
		private uint DoDataExchangeNode( bool bSave )
		{
			//局番
			DDX_Text( bSave, "udStation", String.Format( "[node],{0}", "pcno" ), "3", "0", "63" );

			//フォーマット
			DDX_Radio( bSave, "rbSum", String.Format( "[node],{0}", "format" ), "0" );	//SUM値
			// Both format radios share the "format" key, each paired with the value it stands for:
			// "0" for SUM and "1" for code.
			DDX_Radio( bSave, "rbCode", String.Format( "[node],{0}", "format" ), "1" );	//コード

			//局数設定(マルチドロップ)
			DDX_Radio( bSave, "rbStation1", String.Format( "[node],{0}", "staff" ), "1" );	//1局
			// The station-count radios all share the "staff" key, and each is paired with its own
			// count written as a string.
			DDX_Radio( bSave, "rbStation2", String.Format( "[node],{0}", "staff" ), "2" );	//2局
			DDX_Radio( bSave, "rbStation3", String.Format( "[node],{0}", "staff" ), "3" );	//3局
			DDX_Radio( bSave, "rbStation4", String.Format( "[node],{0}", "staff" ), "4" );	//4局
			DDX_Radio( bSave, "rbStation5", String.Format( "[node],{0}", "staff" ), "5" );	//5局
			DDX_Radio( bSave, "rbStation6", String.Format( "[node],{0}", "staff" ), "6" );	//6局
			DDX_Radio( bSave, "rbStation7", String.Format( "[node],{0}", "staff" ), "7" );	//7局
			// When saving, the eight radios are bound by value; the get block below instead
			// selects 8 stations for any count outside 1 to 7.
			DDX_Radio( bSave, "rbStation8", String.Format( "[node],{0}", "staff" ), "8" );	//8局

			//ポンプポートDTR/ER制御
			DDX_CheckPump( bSave, "cbPumpDTR", String.Format( "[node],{0},{1}", "pump", "pump_dtr" ), "2" );//ポンプポートDTR/ER制御

			//********** バイナリデータ作成用 *********************************************
			if( bSave != true )
			{	//Get

				//********** バイナリデータ作成用 *********************************************
				byte[] data = (byte[])m_api[String.Format( "[node],{0}", "mtcsio" )];

				//局番
				( (System.Windows.Forms.NumericUpDown)this.ControlGet("udStation") ).Value = data[0];

				//フォーマット
				if( data[1] == 0 )
					( (System.Windows.Forms.RadioButton)this.ControlGet("rbSum") ).Checked = true;
				else
					( (System.Windows.Forms.RadioButton)this.ControlGet("rbCode") ).Checked = true;

				//局数設定(マルチドロップ)
				if( data[2] == 1 )
					( (System.Windows.Forms.RadioButton)this.ControlGet("rbStation1") ).Checked = true;
				else if( data[2] == 2 )
					( (System.Windows.Forms.RadioButton)this.ControlGet("rbStation2") ).Checked = true;
				else if( data[2] == 3 )
					( (System.Windows.Forms.RadioButton)this.ControlGet("rbStation3") ).Checked = true;
				else if( data[2] == 4 )
					( (System.Windows.Forms.RadioButton)this.ControlGet("rbStation4") ).Checked = true;
				else if( data[2] == 5 )
					( (System.Windows.Forms.RadioButton)this.ControlGet("rbStation5") ).Checked = true;
				else if( data[2] == 6 )
					( (System.Windows.Forms.RadioButton)this.ControlGet("rbStation6") ).Checked = true;
				else if( data[2] == 7 )
					( (System.Windows.Forms.RadioButton)this.ControlGet("rbStation7") ).Checked = true;
				else
					( (System.Windows.Forms.RadioButton)this.ControlGet("rbStation8") ).Checked = true;

				//ポンプポートDTR/ER制御
				if( data[3] == 2 )
					((CheckBox)this.ControlGet("cbPumpDTR")).Checked = true;
				else
					((CheckBox)this.ControlGet("cbPumpDTR")).Checked = false;
			}

			// Always returns 0. On the get path the byte array must hold at least four bytes:
			// data[0] is the station, data[1] is 0 for SUM and anything else for code, data[2] is
			// the station count, and data[3] equal to 2 checks the pump box.
			return 0;
		}
		#endregion
	}
}
