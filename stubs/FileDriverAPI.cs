// STAND-IN for the driver API of the editor (the host program, not in this repository), which
// hands each driver a DriverAPI: its node/port/device settings as a string-keyed property store,
// and the conversion between device address strings and device items.
//
// Property store: a plain text file of "key=value" lines ('#' starts a comment line); keys are
// case-sensitive, as the drivers write them. Save() writes the values back in place (comments and
// order kept, new keys appended). A value written as 0x followed by hex digits is a byte array.
// Host defaults (GetDefaultProperty) are the values of the keys "@default@<key>".
// The node record [node],mtcsio (TSMTC200: bytes station, format, stations, pump), where the store
// holds one, is kept in step with its keys: setting [node],pcno, [node],format, [node],staff or
// [node],pump,pump_dtr sets byte 0, 1, 2 or 3 of it to the number.
//
// Device codec: addresses "<prefix><number>[.<bit>]", number decimal, bit 0-15; a word (bit false)
// address may end in W instead (TSMTC200's word page). The prefix is mapped to a device code by the
// driver's table file stubs/devices/<DRIVERNAME>.txt, lines "<code>=<prefix>[,system]" copied from
// the driver's ControlInitialize tables; the prefix "..." stands for an address without prefix;
// "system" marks system devices. A bit part is refused for word (bit false) addresses. Device item
// (8 bytes): [0] bit number, [1] 1 if a bit part was given, 2 if a W, [2..3] device code, [4..7]
// number, little-endian. The canonical form is the table's prefix, the number without leading
// zeros and the bit part or W if given. Defaults: number 0 of the first entry (kind 1 bit, 2 word)
// or of the first system entry (kind 0); bit addresses get ".0".
// The model number is not looked at.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.HostStubs
{
	public class FileDriverAPI : DriverAPI
	{
		private const byte ERR = 1;
		private const string RECORD = "[node],mtcsio";
		private static readonly string[] RecordKeys = { "[node],pcno", "[node],format", "[node],staff", "[node],pump,pump_dtr" };

		private readonly string m_File;
		private readonly List<string> m_Lines = new List<string>();
		private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		private readonly List<KeyValuePair<ushort, string>> m_Devices = new List<KeyValuePair<ushort, string>>();
		private readonly List<ushort> m_SystemCodes = new List<ushort>();

		/// <summary>settingsFile null: an in-memory store; deviceTableFile null: no device types.</summary>
		public FileDriverAPI(string settingsFile, string deviceTableFile)
		{
			m_File = settingsFile;
			if (m_File != null && File.Exists(m_File))
			{
				m_Lines.AddRange(File.ReadAllLines(m_File));
				foreach (string line in m_Lines)
				{
					string key, value;
					if (Split(line, out key, out value))
					{
						m_Values[key] = value.StartsWith("0x") ? HexToBytes(value.Substring(2)) : (object)value;
					}
				}
			}
			if (deviceTableFile != null)
			{
				foreach (string line in File.ReadAllLines(deviceTableFile))
				{
					string key, value;
					if (Split(line, out key, out value))
					{
						string[] parts = value.Split(',');
						ushort code = key.StartsWith("0x") ? ushort.Parse(key.Substring(2), NumberStyles.HexNumber) : ushort.Parse(key);
						m_Devices.Add(new KeyValuePair<ushort, string>(code, parts[0].Trim() == "..." ? "" : parts[0].Trim()));
						if (parts.Length > 1 && parts[1].Trim() == "system")
						{
							m_SystemCodes.Add(code);
						}
					}
				}
			}
		}

		/// <summary>The device table file of a driver (e.g. "DIG_MTM"), copied beside this assembly
		/// (its original place: test runners run a shadow copy).</summary>
		public static string DeviceTableFile(string driverName)
		{
			string dir = Path.GetDirectoryName(new Uri(typeof(FileDriverAPI).Assembly.CodeBase).LocalPath);
			return Path.Combine(Path.Combine(dir, "devices"), driverName + ".txt");
		}

		private static bool Split(string line, out string key, out string value)
		{
			int i = line.IndexOf('=');
			key = i > 0 ? line.Substring(0, i).Trim() : null;
			value = i > 0 ? line.Substring(i + 1) : null;
			return i > 0 && !line.TrimStart().StartsWith("#");
		}

		private static byte[] HexToBytes(string hex)
		{
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
			}
			return bytes;
		}

		private static string ToText(object value)
		{
			byte[] bytes = value as byte[];
			return bytes != null ? "0x" + BitConverter.ToString(bytes).Replace("-", "") : (string)value;
		}

		/// <summary>A string (a byte array stays one); null for a key not set; setting null removes it.</summary>
		public override object this[string key]
		{
			get
			{
				object value;
				return m_Values.TryGetValue(key, out value) ? value : null;
			}
			set
			{
				if (value == null)
				{
					m_Values.Remove(key);
				}
				else
				{
					m_Values[key] = value is byte[] ? value : Convert.ToString(value, CultureInfo.InvariantCulture);
					int field = Array.IndexOf(RecordKeys, key);
					byte[] record = this[RECORD] as byte[];
					if (field >= 0 && record != null)
					{
						record[field] = Convert.ToByte(value, CultureInfo.InvariantCulture);
					}
				}
			}
		}

		/// <summary>Writes the store back to the settings file (nothing for an in-memory store).</summary>
		public void Save()
		{
			if (m_File == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			HashSet<string> written = new HashSet<string>();
			foreach (string line in m_Lines)
			{
				string key, value;
				if (!Split(line, out key, out value))
				{
					lines.Add(line);
				}
				else if (m_Values.ContainsKey(key) && written.Add(key))
				{
					lines.Add(key + "=" + ToText(m_Values[key]));
				}
			}
			foreach (KeyValuePair<string, object> pair in m_Values)
			{
				if (written.Add(pair.Key))
				{
					lines.Add(pair.Key + "=" + ToText(pair.Value));
				}
			}
			File.WriteAllLines(m_File, lines.ToArray());
			m_Lines.Clear();
			m_Lines.AddRange(lines);
		}

		public override void GetDefaultProperty(string name, out string value)
		{
			object obj = this["@default@" + name];
			value = obj == null ? null : ToText(obj);
		}

		public override byte StringToDeviceItem(ushort model, string address, ref byte[] item, bool bit)
		{
			if (address == null)
			{
				return ERR;
			}
			int best = -1;
			for (int i = 0; i < m_Devices.Count; i++)
			{
				string prefix = m_Devices[i].Value;
				if (address.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && (best < 0 || prefix.Length > m_Devices[best].Value.Length)
					&& Regex.IsMatch(address.Substring(prefix.Length), bit ? @"^[0-9]+(\.[0-9]+)?$" : @"^[0-9]+(\.[0-9]+|W)?$"))
				{
					best = i;
				}
			}
			if (best < 0)
			{
				return ERR;
			}
			bool word = address.EndsWith("W");
			string[] parts = address.Substring(m_Devices[best].Value.Length).TrimEnd('W').Split('.');
			uint number, bitNo = 0;
			if (!uint.TryParse(parts[0], out number) || (parts.Length > 1 && (!bit || !uint.TryParse(parts[1], out bitNo) || bitNo > 15)))
			{
				return ERR;
			}
			item = new byte[8];
			item[0] = (byte)bitNo;
			item[1] = (byte)(parts.Length > 1 ? 1 : word ? 2 : 0);
			BitConverter.GetBytes(m_Devices[best].Key).CopyTo(item, 2);
			BitConverter.GetBytes(number).CopyTo(item, 4);
			return (byte)TypeDefine.DEVICEERR.NONE;
		}

		public override byte DeviceItemToString(ushort model, byte[] item, ref string address, bool bit)
		{
			if (item == null || item.Length < 8)
			{
				return ERR;
			}
			ushort code = BitConverter.ToUInt16(item, 2);
			foreach (KeyValuePair<ushort, string> device in m_Devices)
			{
				if (device.Key == code)
				{
					address = device.Value + BitConverter.ToUInt32(item, 4) + (item[1] == 1 ? "." + item[0] : item[1] == 2 ? "W" : "");
					return (byte)TypeDefine.DEVICEERR.NONE;
				}
			}
			return ERR;
		}

		public override byte GetDefaultAddress(ushort model, byte kind, ref byte[] item)
		{
			foreach (KeyValuePair<ushort, string> device in m_Devices)
			{
				if (kind != 0 || m_SystemCodes.Contains(device.Key))
				{
					item = new byte[8];
					item[1] = (byte)(kind == 1 ? 1 : 0);
					BitConverter.GetBytes(device.Key).CopyTo(item, 2);
					return (byte)TypeDefine.DEVICEERR.NONE;
				}
			}
			return ERR;
		}

		public override bool IsSystemDeviceItem(byte[] item)
		{
			return item != null && item.Length >= 4 && m_SystemCodes.Contains(BitConverter.ToUInt16(item, 2));
		}
	}
}
