using System;
using System.Collections;

namespace BradeVel.Drivers.ROC_ETIP
{
	/// <summary>
	/// Array dimensions of a tag. Dim0 0 means no array; a later dimension is used only when the
	/// one before it is.
	/// </summary>
	public class ArrayData
	{
		public uint Dim0;
		public uint Dim1;
		public uint Dim2;

		/// <summary>The array suffix as files write it: "", "[10]", "[10,5]" or "[10,5,2]".</summary>
		public string InfoString
		{
			get
			{
				if (Dim0 == 0)
					return "";
				if (Dim1 == 0)
					return "[" + Dim0 + "]";
				if (Dim2 == 0)
					return "[" + Dim0 + "," + Dim1 + "]";
				return "[" + Dim0 + "," + Dim1 + "," + Dim2 + "]";
			}
		}

		/// <summary>
		/// 0 when the dimensions can be used: no dimension after an unused one (1), and an element
		/// count that fits the uint the tag size is counted in (2).
		/// </summary>
		public int IsValidArray(uint dim0, uint dim1, uint dim2)
		{
			if ((dim0 == 0 && (dim1 != 0 || dim2 != 0)) || (dim1 == 0 && dim2 != 0))
				return 1;
			if (ElementCount(dim0, dim1, dim2) > uint.MaxValue)
				return 2;
			return 0;
		}

		public void AssignDimensions(uint dim0, uint dim1, uint dim2)
		{
			Dim0 = dim0;
			Dim1 = dim1;
			Dim2 = dim2;
		}

		public ulong Elements
		{
			get { return ElementCount(Dim0, Dim1, Dim2); }
		}

		private static ulong ElementCount(uint dim0, uint dim1, uint dim2)
		{
			return (ulong)Math.Max(dim0, 1u) * Math.Max(dim1, 1u) * Math.Max(dim2, 1u);
		}
	}

	/// <summary>
	/// One tag: name, scope index (0 controller, then the program scopes), data type index into
	/// the storage's types, alias flag and array dimensions.
	/// </summary>
	public class TagEntry
	{
		public string Name = "";
		public ushort ScopeIndex;
		public ushort DataType;
		public bool IsAlias;
		public ArrayData ArrayData = new ArrayData();

		/// <summary>The name followed by the array suffix ("Pump[10]").</summary>
		public string NameWithArray
		{
			get { return Name + ArrayData.InfoString; }
		}

		/// <summary>
		/// Splits a type text such as "DINT", "DINT[10]" or "DINT[10,5,2]" into the base type name
		/// and the array dimensions, which are stored on this tag. On failure strType gives back
		/// the text that could not be read and the dimensions are left alone.
		/// </summary>
		public bool ParseDataTypeArray(string strDataType, out string strType)
		{
			strType = strDataType;
			uint[] dims = new uint[3];
			string strBase;
			if (!SplitArray(strDataType, dims, out strBase) || ArrayData.IsValidArray(dims[0], dims[1], dims[2]) != 0)
				return false;
			ArrayData.AssignDimensions(dims[0], dims[1], dims[2]);
			strType = strBase;
			return true;
		}

		/// <summary>
		/// "T", "T[a]", "T[a,b]", "T[a,b,c]" with dimensions of at least 1; false for anything else.
		/// </summary>
		internal static bool SplitArray(string strText, uint[] dims, out string strBase)
		{
			strBase = null;
			if (strText == null)
				return false;
			strText = strText.Trim();
			int nOpen = strText.IndexOf('[');
			if (nOpen == -1)
			{
				strBase = strText;
				return strText.Length > 0 && strText.IndexOf(']') == -1;
			}
			if (nOpen == 0 || strText[strText.Length - 1] != ']')
				return false;
			string[] parts = strText.Substring(nOpen + 1, strText.Length - nOpen - 2).Split(',');
			if (parts.Length > dims.Length)
				return false;
			for (int i = 0; i < parts.Length; i++)
			{
				if (!uint.TryParse(parts[i].Trim(), out dims[i]) || dims[i] == 0)
					return false;
			}
			strBase = strText.Substring(0, nOpen).Trim();
			return true;
		}
	}

	/// <summary>A data type: built in (no members) or a structure with its members in order.</summary>
	public class DataTypeEntry
	{
		public string Name;
		public ArrayList SubItems = new ArrayList();

		public DataTypeEntry(string name)
		{
			Name = name;
		}
	}

	/// <summary>One structure member: name, data type index and array size (0 = no array).</summary>
	public class SubEntry
	{
		public string Name = "";
		public ushort DataType;
		public ushort ArrayDim;

		/// <summary>
		/// Splits "INT" or "INT[4]" into the type name and ArrayDim (set to 0 without brackets).
		/// Members have one dimension only.
		/// </summary>
		public bool ParseDataTypeArray(string strDataType, out string strType)
		{
			strType = strDataType;
			uint[] dims = new uint[1];
			string strBase;
			if (!TagEntry.SplitArray(strDataType, dims, out strBase) || dims[0] > ushort.MaxValue)
				return false;
			ArrayDim = (ushort)dims[0];
			strType = strBase;
			return true;
		}
	}

	/// <summary>A group of program scopes; scope indexes count on from 1 over all groups' names.</summary>
	public class Scope
	{
		public ArrayList Names = new ArrayList();
		public ScopeType Type = ScopeType.Program;
	}

	/// <summary>Type name prefixes of the modules placed in a rack.</summary>
	public class RackInfo
	{
		public string ConfigPrefix;
		public string IOPrefix;
	}
}
