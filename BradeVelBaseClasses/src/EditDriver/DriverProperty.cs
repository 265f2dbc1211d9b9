using System;
using System.Collections;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// Base of every driver's DriverProperty: the host creates it, registers the driver API for a
	/// DriverID with SetDriverAPI and asks it for pages (NewGUI), summaries and names.
	/// </summary>
	public class DriverProperty
	{
		private static Hashtable s_APIs = new Hashtable();

		public DriverProperty()
		{
		}

		/// <summary>The host registers the API that the pages of DriverID use.</summary>
		public static void SetDriverAPI(uint DriverID, DriverAPI api)
		{
			lock (s_APIs)
			{
				s_APIs[DriverID] = api;
			}
		}

		/// <summary>The API the host registered for DriverID, or null.</summary>
		protected DriverAPI DriverAPIs(uint DriverID)
		{
			lock (s_APIs)
			{
				return (DriverAPI)s_APIs[DriverID];
			}
		}

		/// <summary>
		/// The base machine pages: "guimachinesio" (station settings) and "guimachinelan" (node IP
		/// address); null for any other group.
		/// </summary>
		public virtual IDriverControl NewGUI(uint DriverID, string Group)
		{
			DriverControl ctrl = null;
			if (Group == "guimachinesio")
			{
				ctrl = new MachineSIOControl();
			}
			else if (Group == "guimachinelan")
			{
				ctrl = new MachineLANControl();
			}
			if (ctrl == null)
			{
				return null;
			}
			ctrl.DriverAPIs = DriverAPIs(DriverID);
			ctrl.Group = Group;
			return ctrl;
		}

		/// <summary>Asks the driver about Key; the base knows no key and answers 0.</summary>
		public virtual uint InQuiry(uint DriverID, string Key)
		{
			return 0;
		}

		public virtual object GetPropertySummary(uint DriverID, string strKey)
		{
			return null;
		}

		public virtual object GetPropertyName(uint DriverID)
		{
			return null;
		}

		public virtual object GetPropertyMakerName(uint DriverID)
		{
			return null;
		}
	}
}
