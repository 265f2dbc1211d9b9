using System;
using System.Collections;

namespace BradeVel.Drivers.ROC_ETIP
{
	/// <summary>
	/// The I/O module catalogue the L5K import maps MODULE blocks with: for a catalog number (and
	/// major revision) the tag lines its connections give, and the data types those tags have.
	/// </summary>
	public partial class DriverStorage
	{
		/// <summary>
		/// One module per row: "catalog|major|flags|connection=line;line|...". An empty major
		/// serves every revision. Flags: I no tags (ignored), N connection named by CommMethod,
		/// C connection combined with CommMethod, V sized types, R the module is a rack,
		/// D DeviceNet scanner, G generic module, O remote I/O adapter. A line is "NameFormat
		/// TypeFormat [ALIAS]"; the first connection is the default one. In names {0} is the
		/// module (or the parent) and {1} the slot; in types {0} is a size or a rack prefix.
		/// </summary>
		private static readonly string[] s_ModuleTable =
		{
			"1756-L61||I",
			"1756-ENBT||I",
			"1756-IB16|||Data={0}:{1}:I AB:1756_DI:I:0;{0}:{1}:C AB:1756_DI:C:0",
			"1756-OB16E|||Data={0}:{1}:I AB:1756_DO:I:0;{0}:{1}:O AB:1756_DO:O:0;{0}:{1}:C AB:1756_DO:C:0",
			"1756-IF8|1|C|Data={0}:{1}:I AB:1756_IF8_Float:I:0;{0}:{1}:C AB:1756_IF8:C:0",
			"1756-IF8|2|C|Data={0}:{1}:I AB:1756_IF8_Float:I:0;{0}:{1}:C AB:1756_IF8:C:0|Data 2={0}:{1}:I AB:1756_IF8_Integer:I:0;{0}:{1}:C AB:1756_IF8:C:0",
			"1756-DNB||DN|536870913={0}:I AB:1756_DNB_{0}Bytes:I:0;{0}:O AB:1756_DNB_{0}Bytes:O:0;{0}:S AB:1756_DNB_{0}Bytes:S:0",
			"ETHERNET-MODULE||GN|536870914={0}:I AB:ETHERNET_MODULE_SINT_{0}Bytes:I:0;{0}:O AB:ETHERNET_MODULE_SINT_{0}Bytes:O:0",
			"1771-ASB||RV|1={0}:I AB:1771_ASB_{0}Slot:I:0;{0}:O AB:1771_ASB_{0}Slot:O:0",
			"1771-IBD|||1={0}:{1}:C {0}IBD:C:0;{0}:{1}:I {0}IBD:I:0",
			"1747-SN||OV|1={0}:I AB:1747_SN_{0}Rack:I:0;{0}:O AB:1747_SN_{0}Rack:O:0",
		};

		/// <summary>Rack catalog number to { config prefix, I/O prefix } of the modules in it.</summary>
		private static readonly string[][] s_RackTable =
		{
			new string[] { "1771-ASB", "AB:1771_", "AB:1771_ASB_" },
		};

		/// <summary>Fixed module data types, { name, member, type, ... }, added when a tag needs one.</summary>
		private static readonly string[][] s_ModuleTypes =
		{
			new string[] { "AB:1756_DI:I:0", "Fault", "DINT", "Data", "DINT" },
			new string[] { "AB:1756_DI:C:0", "COSOnOffEn", "DINT", "COSOffOnEn", "DINT" },
			new string[] { "AB:1756_DO:I:0", "Fault", "DINT", "Data", "DINT" },
			new string[] { "AB:1756_DO:O:0", "Data", "DINT" },
			new string[] { "AB:1756_DO:C:0", "ProgToFaultEn", "BOOL", "FaultMode", "DINT", "FaultValue", "DINT" },
			new string[] { "AB:1756_IF8_Float:I:0", "ChannelFaults", "INT", "Ch0Data", "REAL", "Ch1Data", "REAL", "Ch2Data", "REAL", "Ch3Data", "REAL" },
			new string[] { "AB:1756_IF8_Integer:I:0", "ChannelFaults", "INT", "Ch0Data", "INT", "Ch1Data", "INT", "Ch2Data", "INT", "Ch3Data", "INT" },
			new string[] { "AB:1756_IF8:C:0", "RealTimeSample", "DINT", "Ch0RangeType", "SINT" },
			new string[] { "AB:1771_IBD:C:0", "Filter", "SINT" },
			new string[] { "AB:1771_ASB_IBD:I:0", "Data", "INT" },
		};

		private class ModuleEntry
		{
			public string Catalog;
			public string Major;
			public string Flags;
			public Hashtable Connections = new Hashtable();
			public string[] DefaultLines;
		}

		private static ArrayList s_Modules;

		private static ArrayList Modules
		{
			get
			{
				if (s_Modules == null)
				{
					ArrayList modules = new ArrayList();
					foreach (string row in s_ModuleTable)
					{
						string[] f = row.Split('|');
						ModuleEntry entry = new ModuleEntry();
						entry.Catalog = f[0];
						entry.Major = f[1];
						entry.Flags = f[2];
						for (int i = 3; i < f.Length; i++)
						{
							int nEqual = f[i].IndexOf('=');
							string[] lines = f[i].Substring(nEqual + 1).Split(';');
							entry.Connections[f[i].Substring(0, nEqual)] = lines;
							if (entry.DefaultLines == null)
								entry.DefaultLines = lines;
						}
						modules.Add(entry);
					}
					s_Modules = modules;
				}
				return s_Modules;
			}
		}

		/// <summary>The row for a catalog number and revision; without a row of that revision, the first row of the catalog number.</summary>
		private static ModuleEntry FindModule(string strCatalog, string strMajor)
		{
			ModuleEntry first = null;
			foreach (ModuleEntry entry in Modules)
			{
				if (String.Compare(entry.Catalog, strCatalog, true) != 0)
					continue;
				if (strMajor != null && entry.Major == strMajor)
					return entry;
				if (first == null)
					first = entry;
			}
			return first;
		}

		private static bool HasFlag(string strCatalog, string strMajor, char flag)
		{
			ModuleEntry entry = FindModule(strCatalog, strMajor);
			return entry != null && entry.Flags.IndexOf(flag) != -1;
		}

		/// <summary>Modules met in the file being imported that are racks: module name to catalog number.</summary>
		public Hashtable RackList
		{
			get { return m_RackList; }
		}

		/// <summary>True when the catalogue tells the module's revisions apart.</summary>
		public bool ModuleHaveRevision(string strCatalog)
		{
			foreach (ModuleEntry entry in Modules)
			{
				if (String.Compare(entry.Catalog, strCatalog, true) == 0 && entry.Major.Length > 0)
					return true;
			}
			return false;
		}

		public bool ModuleIgnoreConn(string strCatalog) { return HasFlag(strCatalog, null, 'N'); }
		public bool ModuleIgnoreConn(string strCatalog, string strMajor) { return HasFlag(strCatalog, strMajor, 'N'); }
		public bool ModuleHaveConm(string strCatalog) { return HasFlag(strCatalog, null, 'C'); }
		public bool ModuleHaveConm(string strCatalog, string strMajor) { return HasFlag(strCatalog, strMajor, 'C'); }
		public bool ModuleHaveVDT(string strCatalog) { return HasFlag(strCatalog, null, 'V'); }
		public bool ModuleHaveVDT(string strCatalog, string strMajor) { return HasFlag(strCatalog, strMajor, 'V'); }
		public bool ModuleHaveRack(string strCatalog) { return HasFlag(strCatalog, null, 'R'); }
		public bool ModuleHaveRack(string strCatalog, string strMajor) { return HasFlag(strCatalog, strMajor, 'R'); }
		public bool ModuleHaveDNet(string strCatalog) { return HasFlag(strCatalog, null, 'D'); }
		public bool ModuleHaveDNet(string strCatalog, string strMajor) { return HasFlag(strCatalog, strMajor, 'D'); }
		public bool ModuleHaveGeneric(string strCatalog) { return HasFlag(strCatalog, null, 'G'); }
		public bool ModuleHaveGeneric(string strCatalog, string strMajor) { return HasFlag(strCatalog, strMajor, 'G'); }
		public bool ModuleHaveRIO(string strCatalog) { return HasFlag(strCatalog, null, 'O'); }
		public bool ModuleHaveRIO(string strCatalog, string strMajor) { return HasFlag(strCatalog, strMajor, 'O'); }

		/// <summary>
		/// The tag lines of a module's connection. An unknown connection takes the module's default
		/// one when bUseDefault is set. FAIL for an unknown module or connection, IGNORE for a
		/// module without tags.
		/// </summary>
		public MODULE_ERR AddModuleDefine(string strCatalog, string strMajor, string strConnection, bool bUseDefault, out ArrayList lines)
		{
			lines = null;
			ModuleEntry entry = FindModule(strCatalog, strMajor);
			if (entry == null)
				return MODULE_ERR.FAIL;
			if (entry.Flags.IndexOf('I') != -1)
				return MODULE_ERR.IGNORE;
			string[] found = (strConnection == null) ? null : (string[])entry.Connections[strConnection];
			if (found == null && bUseDefault)
				found = entry.DefaultLines;
			if (found == null)
				return MODULE_ERR.FAIL;
			lines = new ArrayList(found);
			return MODULE_ERR.VALID;
		}

		/// <summary>The type of a remote I/O adapter's tag, sized by its chassis size, added to the set.</summary>
		public bool AddModuleVDTRIO(string strCatalog, string strMajor, string strTypeFormat, string strChassisSize, out string strRealType)
		{
			return AddSizedModuleType(strCatalog, strMajor, strTypeFormat, strChassisSize, "INT", out strRealType);
		}

		/// <summary>The type of a rack's tag, sized by its chassis size, added to the set.</summary>
		public bool AddModuleVDTRack(string strCatalog, string strMajor, string strTypeFormat, string strChassisSize, out string strRealType)
		{
			return AddSizedModuleType(strCatalog, strMajor, strTypeFormat, strChassisSize, "INT", out strRealType);
		}

		/// <summary>The type of a DeviceNet or generic module's tag, sized by its connection bytes, added to the set.</summary>
		public bool AddModuleVDTByte(string strCatalog, string strMajor, string strTypeFormat, int nBytes)
		{
			string strRealType;
			return AddSizedModuleType(strCatalog, strMajor, strTypeFormat, nBytes.ToString(), "SINT", out strRealType);
		}

		/// <summary>Adds (once) the structure "Data : T[size]" named by the format and the size.</summary>
		private bool AddSizedModuleType(string strCatalog, string strMajor, string strTypeFormat, string strSize, string strElement, out string strRealType)
		{
			strRealType = null;
			ushort usSize;
			if (FindModule(strCatalog, strMajor) == null || !ushort.TryParse(strSize, out usSize) || usSize == 0)
				return false;
			strRealType = String.Format(strTypeFormat, usSize);
			if (IndexOfType(strRealType) == -1)
			{
				ArrayList def = new ArrayList();
				def.Add(strRealType);
				def.Add("Data");
				def.Add(strElement + "[" + usSize + "]");
				AddDataType(def, new Hashtable());
			}
			return true;
		}

		/// <summary>The type prefixes of the modules in a rack of this catalog number.</summary>
		public bool GetModuleRackInfo(string strRackCatalog, out RackInfo rackInfo)
		{
			rackInfo = null;
			foreach (string[] row in s_RackTable)
			{
				if (String.Compare(row[0], strRackCatalog, true) == 0)
				{
					rackInfo = new RackInfo();
					rackInfo.ConfigPrefix = row[1];
					rackInfo.IOPrefix = row[2];
					return true;
				}
			}
			return false;
		}

		/// <summary>Adds a fixed module type that a tag names; its index, or -1 when not in the catalogue.</summary>
		private int AddModuleType(string strName)
		{
			foreach (string[] row in s_ModuleTypes)
			{
				if (String.Compare(row[0], strName, true) != 0)
					continue;
				if (AddDataType(new ArrayList(row), new Hashtable()) != DATATYPE_ERR.VALID)
					return -1;
				return IndexOfType(strName);
			}
			return -1;
		}
	}
}
