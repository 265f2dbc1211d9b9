/*
 * Acts as the driver's entry point: it creates the editing control for a group name, gives it the
 * driver's APIs and the group, builds summaries by creating a control and asking it for its
 * summary, and reads the driver and maker names from the "String" resources of this assembly.
 */
using System;
using BradeVel.BaseClasses.EditDriver;
using System.Resources;

namespace BradeVel.Drivers.GARNEREX_INVS {
	public class DriverProperty : BradeVel.BaseClasses.EditDriver.DriverProperty {
		public DriverProperty():base() {
		}

		/// <summary>
		/// The three device groups all share DeviceControl, which tells them apart by the Group set
		/// below.
		/// </summary>
		public override IDriverControl NewGUI(uint DriverID, string Group) {
			IDriverControl control = null;
			switch(Group){	// Check group
				case "guiportsio":
					control = new PortSIOControl();
					break;
				case "guimachinesio":
					control = base.NewGUI(DriverID, Group);
					control = new MachineSIOControl();
					break;
				case "guibitdevice":
					control = new DeviceControl();
					break;
				case "guiworddevice":
					control = new DeviceControl();
					break;
				case "guidsystemdevice":
					control = new DeviceControl();
					break;
			}
			// An unlisted group gets null and no APIs are attached.
			if(control == null)
				return null;
			DriverControl driverControl = (DriverControl)control;
			driverControl.DriverAPIs = DriverAPIs(DriverID);
			driverControl.Group = Group;
			return control;
		}

		public override uint InQuiry(uint DriverID, string Key) {
			return base.InQuiry(DriverID, Key);
		}

		/// <summary>
		/// Only "[node,summary]" and "[sio,summary]" produce a summary; any other key returns null.
		/// </summary>
		public override object GetPropertySummary(uint DriverID, string strKey) {
			DriverControl control = null;
			switch(strKey){	// Get item key
				case "[node,summary]":
					control = NewGUI(DriverID, "guimachinesio") as DriverControl;
					break;
				case "[sio,summary]":
					control = NewGUI(DriverID, "guiportsio") as DriverControl;
					break;
			}
			if(control == null)
				return null;
			return control.GetSummary();
		}

		public override object GetPropertyName(uint DriverID) {
			// The base name is the namespace plus ".String", which is the same resource set that
			// DeviceControl loads by its literal name.
			string baseName = GetType().Namespace+".String";
			ResourceManager rm =	// Create resource manager
				new ResourceManager(baseName, System.Reflection.Assembly.GetExecutingAssembly());
			return rm.GetString("Name");
		}

		public override object GetPropertyMakerName(uint DriverID) {
			string baseName = GetType().Namespace+".String";
			ResourceManager rm =	// Create resource manager
				new ResourceManager(baseName, System.Reflection.Assembly.GetExecutingAssembly());
			return rm.GetString("MakerName");
		}
	}
}
