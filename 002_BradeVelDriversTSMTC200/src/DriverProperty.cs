/*
 * Supplies the driver's metadata and builds its settings controls. NewGUI maps a group name to a
 * port, machine or device control and hands it the driver API and the group. GetPropertySummary
 * builds one of those controls only to read its summary. The driver name and maker name come from
 * the "String" resources in this class's namespace.
 */
using System;
using System.Resources;
using System.Reflection;

using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.TSMTC200
{
	/// <summary>
	/// ドライバー詳細情報
	/// </summary>
	public class DriverProperty : BradeVel.BaseClasses.EditDriver.DriverProperty
	{
		public DriverProperty()
		{
		}


		/// <summary>
		/// オブジェクト生成
		/// </summary>
		public override IDriverControl NewGUI( uint DriverID, string Group )
		{
			IDriverControl ctrl = null;

			// The three device groups share one DeviceControl class; the Group value set below
			// decides what its combo offers.
			if( Group == "guiportsio" )
				ctrl = new PortSIOControl();
			else if( Group == "guimachinesio" )
				ctrl = new MachineSIOControl();

			else if( Group == "guibitdevice" )
				ctrl = new DeviceControl();
			else if( Group == "guiworddevice" )
				ctrl = new DeviceControl();
			else if( Group == "guidsystemdevice" )
				ctrl = new DeviceControl();

			// An unknown group returns null, and GetPropertySummary then passes null on.
			if( ctrl == null )return null;

			// Driverからから取得可能な情報を設定
			((DriverControl)ctrl).DriverAPIs = this.DriverAPIs( DriverID );
			((DriverControl)ctrl).Group = Group;

			return ctrl;
		}

		public override uint InQuiry( uint DriverID, string Key )
		{
			return base.InQuiry( DriverID, Key );
		}

		/// <summary>
		/// 詳細を取得
		/// </summary>
		public override object GetPropertySummary( uint DriverID, string strKey )
		{
			DriverControl gui = null;
			switch ( strKey )
			{
				case "[node,summary]":
					// A new control is created on each call just to produce its summary.
					gui = NewGUI( DriverID, "guimachinesio" ) as DriverControl;
					break;
				case "[sio,summary]":
					gui = NewGUI( DriverID, "guiportsio" ) as DriverControl;
					break;

				default :
					break;
			}

			if( gui == null )return null;

			return gui.GetSummary();
		}

		/// <summary>
		/// ドライバー名称を取得
		/// </summary>
		public override object GetPropertyName( uint DriverID )
		{
			// The resource base name is the namespace plus ".String", e.g.
			// BradeVel.Drivers.TSMTC200.String.
			string ResFileName = String.Format( "{0}.String", this.GetType().Namespace );
			ResourceManager ResManager = new ResourceManager( ResFileName, Assembly.GetExecutingAssembly() );
			return ResManager.GetString( "Name" );
		}

		/// <summary>
		/// ドライバー作成者の組織名称を取得
		/// </summary>
		public override object GetPropertyMakerName( uint DriverID )
		{
			// Same resource lookup as GetPropertyName, reading the "MakerName" entry instead.
			string ResFileName = String.Format( "{0}.String", this.GetType().Namespace );
			ResourceManager ResManager = new ResourceManager( ResFileName, Assembly.GetExecutingAssembly() );
			return ResManager.GetString( "MakerName" );
		}
	}
}
