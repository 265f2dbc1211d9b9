using System;

namespace BradeVel.Drivers.DIG_MTM
{
	/// <summary>
    /// Summary description for DriverProperty.
    /// </summary>
    public class DriverProperty : BradeVel.BaseClasses.EditDriver.DriverProperty
	{
        public DriverProperty()
		{
		}
    
		public override BradeVel.BaseClasses.EditDriver.IDriverControl NewGUI(uint DriverID , string Group)
		{
			BradeVel.BaseClasses.EditDriver.IDriverControl ctrl = null;
			if( Group == "guiportsio" )
			{
				ctrl = new PortSIOControl();
			}
			else if( Group == "guiportlan" )	
			{	
                ctrl = new PortLANControl();
            }
			else if( Group == "guibitdevice" )
			{
                ctrl = new DeviceControl();
            }
			else if( Group == "guiworddevice" )
			{
                ctrl = new DeviceControl();
            }
			else if( Group == "guidsystemdevice" )
			{
                ctrl = new DeviceControl();
            }
            else if( Group == "guimachinesio" || Group == "guimachinelan" )
            {
                ctrl = base.NewGUI( DriverID , Group );
            }

			if( ctrl == null )
			{
				return(null);
			}
    
			((BradeVel.BaseClasses.EditDriver.DriverControl)ctrl).DriverAPIs = DriverAPIs(DriverID);
			((BradeVel.BaseClasses.EditDriver.DriverControl)ctrl).Group	  = Group;
    
			return(ctrl);
		}
    
		public override uint InQuiry( uint DriverID , string Key)
		{
			return( base.InQuiry( DriverID , Key ) );
		}

        public override object GetPropertySummary(uint DriverID , string strKey)
        {
            BradeVel.BaseClasses.EditDriver.DriverControl ctrl = null;
            switch( strKey )
            {
                case "[sio,summary]":
                    ctrl = this.NewGUI( DriverID , "guiportsio" ) as BradeVel.BaseClasses.EditDriver.DriverControl;
                    break;
                case "[lan,summary]":
                    ctrl = this.NewGUI( DriverID , "guiportlan" ) as BradeVel.BaseClasses.EditDriver.DriverControl;
                    break;
                case "[node,summary]":
                    ctrl = null;
                    break;
            }
            if( ctrl == null )
            {
                return( null );
            }

            return( ctrl.GetSummary() );
        }

        public override object GetPropertyName(uint DriverID)
        {
            string strResMgr = string.Format( "{0}.String" , this.GetType().Namespace );
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager( strResMgr , System.Reflection.Assembly.GetExecutingAssembly() );
            return( rm.GetString( "Name" ) );
        }

        public override object GetPropertyMakerName(uint DriverID)
        {
            string strResMgr = string.Format( "{0}.String" , this.GetType().Namespace );
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager( strResMgr , System.Reflection.Assembly.GetExecutingAssembly() );
            return( rm.GetString( "MakerName" ) );
        }
	}
}
