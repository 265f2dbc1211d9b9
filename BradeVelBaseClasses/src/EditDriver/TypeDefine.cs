using System;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// Values shared by the host and the drivers.
	/// </summary>
	public class TypeDefine
	{
		/// <summary>Result of the DriverAPI device calls (returned as byte).</summary>
		public enum DEVICEERR : byte
		{
			NONE = 0
		}
	}
}
