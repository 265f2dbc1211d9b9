using System;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// A settings page that a driver hands to the host from DriverProperty.NewGUI.
	/// The host casts it to DriverControl; no member is called through the interface.
	/// </summary>
	public interface IDriverControl
	{
	}
}
