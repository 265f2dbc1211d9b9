using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace BradeVel.Drivers.DIG_MTM
{
	/// <summary>
	/// Summary description for DeviceControl.
	/// </summary>
	public class DeviceControl : BradeVel.BaseClasses.EditDriver.DeviceControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public DeviceControl()
		{
			InitializeComponent();
			m_Tbl = new System.Collections.Hashtable();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeviceControl));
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
			this.Name = "DeviceControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));

		}
		#endregion

        public override void ControlInitialize(string strGroup , ushort usModel , string strAddress)
        {
            ComboBox ctrlCB = (ComboBox)ControlGet("ComboDeviceType");
            switch( strGroup )
            {
                case "guidsystemdevice":
                case "guibitdevice":
                case "guiworddevice":
                    ctrlCB.Items.Add( "..." );
                    m_Tbl[0] = "...";
                    break;
            }
            ctrlCB.Enabled = false;
        }

		public override uint DoDataExchange(bool bSave)
		{
			TextBox txbAddress = (TextBox)ControlGet("EditAddress");
			ComboBox ComboDeviceType = (ComboBox)ControlGet("ComboDeviceType");
            if( m_Tbl.Count == 0 )
            {
                return( uint.MaxValue );
            }
			try
			{
				ushort usModel  = Convert.ToUInt16(m_api["dev,model"]);
        
				if( bSave )
				{
					if(	(ComboDeviceType.SelectedIndex == -1) ||
						(txbAddress.Text.Length <= 0) )
					{
						return( uint.MaxValue );
					}

					string strAddress;
					strAddress = txbAddress.Text;

					bool bIsBit = false;
					if( this.Group == "guibitdevice" )
					{
						bIsBit = true;
					}
            
					byte[] dev = null;
					if( ( strAddress.Length > 32 ) ||
						( m_api.StringToDeviceItem( usModel , strAddress , ref dev , bIsBit ) != 0 ) ||
						( m_api.DeviceItemToString( usModel , dev , ref strAddress , bIsBit ) != 0 ) )
					{
						txbAddress.SelectAll();
						txbAddress.Focus();
						return( uint.MaxValue );
					}
            
					m_api["dev,address"] = strAddress;
            
					return( 0 );
				}
				else
				{
					string strAddress = (string)m_api["dev,address"];

					bool bIsBit = false;
					if( this.Group == "guibitdevice" )
					{
						bIsBit = true;
					}

					byte[] dev = null;
					if( m_api.StringToDeviceItem( usModel , strAddress , ref dev , bIsBit ) == 0 )
					{
						m_api.DeviceItemToString( usModel , dev , ref strAddress , bIsBit );
						ushort usDeviceCode = (ushort)(dev[3] << 8);
						usDeviceCode += dev[2];
						string strType = (string)m_Tbl[(int)usDeviceCode];
						if( (strType != null) && (strType != String.Empty) )
						{
							ComboDeviceType.Text = strType;
							txbAddress.Text      = strAddress;
							return( 0 );
						}
					}

					byte byExType;
					if( this.Group == "guibitdevice" )
					{
						byExType = 1;
					}
					else
					{
						byExType = 2;
					}
					m_api.GetDefaultAddress( usModel , byExType , ref dev );
					m_api.DeviceItemToString( usModel , dev , ref strAddress , bIsBit );
					m_api["dev,address" ] = strAddress;
					return( base.DoDataExchange(bSave) );
				}
			}
			catch
			{
				return( uint.MaxValue );
			}
		}
	}
}
