using System;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// The driver API that the editor (the host) hands to a driver: a string-keyed property store
	/// plus the conversion between device address strings and device items.
	/// Device calls return 0 (TypeDefine.DEVICEERR.NONE) on success.
	/// </summary>
	public abstract class DriverAPI
	{
		/// <summary>The property value, or null for a key that is not set.</summary>
		public abstract object this[string key] { get; set; }

		public abstract byte StringToDeviceItem(ushort model, string address, ref byte[] item, bool bit);

		public abstract byte DeviceItemToString(ushort model, byte[] item, ref string address, bool bit);

		/// <summary>kind: 0 system, 1 bit, 2 word.</summary>
		public abstract byte GetDefaultAddress(ushort model, byte kind, ref byte[] item);

		public abstract bool IsSystemDeviceItem(byte[] item);

		public abstract void GetDefaultProperty(string name, out string value);
	}
}
