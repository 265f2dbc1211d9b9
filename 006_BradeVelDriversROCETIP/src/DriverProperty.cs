using System;
using System.Resources;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.ROC_ETIP
{
	/// <summary>
	/// The driver's entry for the host: its names, its machine LAN page and the page's summary.
	/// </summary>
	public class DriverProperty : BradeVel.BaseClasses.EditDriver.DriverProperty
	{
		public DriverProperty() : base()
		{
		}

		public override IDriverControl NewGUI(uint DriverID, string Group)
		{
			if (Group != "guimachinelan")
				return base.NewGUI(DriverID, Group);

			MachineLANControl control = new MachineLANControl();
			control.DriverAPIs = DriverAPIs(DriverID);
			control.Group = Group;
			return control;
		}

		public override uint InQuiry(uint DriverID, string Key)
		{
			return base.InQuiry(DriverID, Key);
		}

		public override object GetPropertySummary(uint DriverID, string strKey)
		{
			if (strKey != "[node,summary]")
				return null;
			DriverControl control = NewGUI(DriverID, "guimachinelan") as DriverControl;
			return control.GetSummary();
		}

		public override object GetPropertyName(uint DriverID)
		{
			return Strings.GetString("Name");
		}

		public override object GetPropertyMakerName(uint DriverID)
		{
			return Strings.GetString("MakerName");
		}

		private ResourceManager Strings
		{
			get { return new ResourceManager(GetType().Namespace + ".String", System.Reflection.Assembly.GetExecutingAssembly()); }
		}

		/// <summary>
		/// True when the host keeps variables across a rename of a tag (API key
		/// "@bool@renamevariable" = true or 1; not set: false). A renamed tag-data set is then
		/// marked as renamed (model -2) rather than changed (-1).
		/// </summary>
		public static bool IsSupportRenameVariable(DriverAPI api)
		{
			return ReadBool(api, "@bool@renamevariable", false);
		}

		/// <summary>
		/// True when tag-data sets may be created and edited (API key "@bool@editextfile" = true
		/// or 1; not set: true). Otherwise the page only views them.
		/// </summary>
		public static bool IsEditableExtFile(DriverAPI api)
		{
			return ReadBool(api, "@bool@editextfile", true);
		}

		private static bool ReadBool(DriverAPI api, string strKey, bool bDefault)
		{
			object value = api[strKey];
			if (value == null)
				return bDefault;
			string strValue = value.ToString().Trim();
			return strValue == "1" || String.Compare(strValue, "true", true) == 0;
		}
	}
}
