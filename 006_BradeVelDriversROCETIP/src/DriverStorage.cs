using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace BradeVel.Drivers.ROC_ETIP
{
	/// <summary>
	/// One tag-data set: the tags of a controller (by scope and name), its program scopes, its data
	/// types and its controller version. It lives in one model slot (4-35) of the EXT file.
	///
	/// Data types are numbered: the built-in types come first (0 .. BaseTypeCount-1, the last of
	/// them, MESSAGE, cannot be a structure member), then predefined, module and user structures
	/// in the order they were added. LINT_D and LINT_TC are this driver's two views of a LINT
	/// (a number and a time count); the controller tool's files name both LINT, read as LINT_TC.
	///
	/// Stored format (the data blob of the slot): UTF-8 text, one record per line, fields
	/// separated by tabs:
	///   ROC_ETIP_TAGDATA	1                           header, format 1
	///   PLCVERSION	&lt;version&gt;                      0 = not set
	///   SCOPE	&lt;ScopeType as number&gt;	&lt;name&gt;...     one line per Scope of ScopeList
	///   TYPE	&lt;name&gt;                               each type after the built-in ones, in order
	///   MEMBER	&lt;name&gt;	&lt;type&gt;[&lt;n&gt;]            members of the TYPE line above
	///   TAG	&lt;scope&gt;	&lt;name&gt;	&lt;type&gt;&lt;dims&gt;	&lt;1 alias, 0 not&gt;
	/// Types are written by name. Loading creates all TYPE names first, so the type numbers come
	/// back unchanged and a member may name a type written after it. An empty blob is an empty set.
	/// </summary>
	public partial class DriverStorage
	{
		private const string FORMAT_HEADER = "ROC_ETIP_TAGDATA\t1";
		/// <summary>Program scopes hold at most this many names.</summary>
		internal const int MAX_PROGRAM_SCOPES = 8191;

		private static readonly string[] s_BaseTypes = { "DINT", "INT", "SINT", "BOOL", "REAL", "LINT_D", "LINT_TC", "MESSAGE" };
		private static readonly string[] s_IntegerTypes = { "DINT", "INT", "SINT", "LINT_D", "LINT_TC" };

		private ushort m_Model;
		private string m_Name = "";
		private ushort m_PLCVersion;
		private ArrayList m_DataTypes = new ArrayList();
		/// <summary>Tags by key: scope as four hex digits, "!", upper-cased name ("000A!PUMP1").</summary>
		private SortedList<string, TagEntry> m_Tags = new SortedList<string, TagEntry>(StringComparer.Ordinal);
		private ArrayList m_ScopeList = new ArrayList();
		private Hashtable m_RackList = new Hashtable();
		private System.Resources.ResourceManager m_RM;

		public DriverStorage()
		{
			Clear();
			m_RM = new System.Resources.ResourceManager(String.Format("{0}.String", GetType().Namespace), System.Reflection.Assembly.GetExecutingAssembly());
		}

		private void Clear()
		{
			m_DataTypes.Clear();
			foreach (string name in s_BaseTypes)
				m_DataTypes.Add(new DataTypeEntry(name));
			m_Tags.Clear();
			m_ScopeList.Clear();
			m_RackList.Clear();
		}

		#region Set, slot and stored form

		public ushort Model
		{
			get { return m_Model; }
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>Controller version 13, 15 or 16; 0 while not set.</summary>
		public ushort PLCVersion
		{
			get { return m_PLCVersion; }
			set { m_PLCVersion = value; }
		}

		/// <summary>
		/// Takes the first free slot of 4-35 for an empty set with the next free name, and stores
		/// it there with the controller version already set. False when every slot is in use.
		/// </summary>
		public bool InitNew(EXTFile extFile)
		{
			for (ushort usModel = 4; usModel < 36; usModel++)
			{
				string strName = extFile.GetModelName(usModel);
				if (strName != null && strName.Length > 0)
					continue;
				extFile.GetNextName(out strName);
				extFile.SetModelName(usModel, strName);
				m_Model = usModel;
				m_Name = strName;
				Clear();
				return Save(extFile);
			}
			return false;
		}

		/// <summary>Reads the set stored in a slot. False when the stored data cannot be read.</summary>
		public bool Load(EXTFile extFile, ushort usModel)
		{
			byte[] data;
			extFile.GetExtFileData(usModel, out data);
			m_Model = usModel;
			m_Name = extFile.GetModelName(usModel);
			Clear();
			if (data == null || data.Length == 0)
				return true;
			try
			{
				return FromText(Encoding.UTF8.GetString(data));
			}
			catch (Exception)
			{
				Clear();
				return false;
			}
		}

		/// <summary>Writes the set into its slot; false when it does not fit the EXT file.</summary>
		public bool Save(EXTFile extFile)
		{
			byte[] data = Encoding.UTF8.GetBytes(ToText());
			if (!extFile.CheckEXTFileSize(m_Model, (uint)data.Length))
			{
				MessageBox.Show(String.Format(m_RM.GetString("EXT_FILE_SIZE_ERROR"), data.Length), m_RM.GetString("TAG_DATA_ERROR_TITLE"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			extFile.SetExtFileData(m_Model, data);
			return true;
		}

		/// <summary>Bytes the set takes in the EXT file.</summary>
		public uint CalculateByteLength()
		{
			return (uint)Encoding.UTF8.GetByteCount(ToText());
		}

		private string ToText()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(FORMAT_HEADER).Append('\n');
			sb.Append("PLCVERSION\t").Append(m_PLCVersion).Append('\n');
			foreach (Scope scope in m_ScopeList)
			{
				sb.Append("SCOPE\t").Append((int)scope.Type);
				foreach (string name in scope.Names)
					sb.Append('\t').Append(name);
				sb.Append('\n');
			}
			for (int i = s_BaseTypes.Length; i < m_DataTypes.Count; i++)
			{
				DataTypeEntry dt = (DataTypeEntry)m_DataTypes[i];
				sb.Append("TYPE\t").Append(dt.Name).Append('\n');
				foreach (SubEntry sub in dt.SubItems)
				{
					sb.Append("MEMBER\t").Append(sub.Name).Append('\t').Append(DataTypeName(sub.DataType));
					if (sub.ArrayDim > 0)
						sb.Append('[').Append(sub.ArrayDim).Append(']');
					sb.Append('\n');
				}
			}
			foreach (TagEntry tag in m_Tags.Values)
			{
				sb.Append("TAG\t").Append(tag.ScopeIndex).Append('\t').Append(tag.Name).Append('\t')
					.Append(DataTypeName(tag.DataType)).Append(tag.ArrayData.InfoString).Append('\t')
					.Append(tag.IsAlias ? '1' : '0').Append('\n');
			}
			return sb.ToString();
		}

		private bool FromText(string text)
		{
			string[] lines = text.Split('\n');
			if (lines[0] != FORMAT_HEADER)
				return false;
			foreach (string line in lines)
			{
				string[] f = line.Split('\t');
				if (f[0] == "TYPE")
					m_DataTypes.Add(new DataTypeEntry(f[1]));
			}
			DataTypeEntry current = null;
			uint index;
			foreach (string line in lines)
			{
				string[] f = line.Split('\t');
				switch (f[0])
				{
					case "PLCVERSION":
						m_PLCVersion = ushort.Parse(f[1]);
						break;
					case "SCOPE":
						Scope scope = new Scope();
						scope.Type = (ScopeType)int.Parse(f[1]);
						for (int i = 2; i < f.Length; i++)
							scope.Names.Add(f[i]);
						m_ScopeList.Add(scope);
						break;
					case "TYPE":
						current = GetDataType(f[1]);
						break;
					case "MEMBER":
						SubEntry sub = new SubEntry();
						sub.Name = f[1];
						string strType;
						int nType;
						if (current == null || !sub.ParseDataTypeArray(f[2], out strType) || (nType = IndexOfType(strType)) == -1)
							return false;
						sub.DataType = (ushort)nType;
						current.SubItems.Add(sub);
						break;
					case "TAG":
						TagEntry tag = new TagEntry();
						tag.ScopeIndex = ushort.Parse(f[1]);
						tag.Name = f[2];
						if (!tag.ParseDataTypeArray(f[3], out strType) || (nType = IndexOfType(strType)) == -1)
							return false;
						tag.DataType = (ushort)nType;
						tag.IsAlias = f[4] == "1";
						AddTag(tag);
						break;
				}
			}
			return true;
		}

		#endregion

		#region Tags

		private static string TagKey(ushort usScope, string strName)
		{
			return usScope.ToString("X4") + "!" + strName.ToUpper();
		}

		public int TagCount
		{
			get { return m_Tags.Count; }
		}

		/// <summary>Limit of the tag elements (leaves) of one set, from the driver's settings.</summary>
		public uint MaxTagCount
		{
			get { return new XMLFile().MaxTagCount; }
		}

		/// <summary>Tag elements of the whole set: the sum of GetTagLeafCount over all tags.</summary>
		public uint GetTagCount()
		{
			ulong total = 0;
			foreach (TagEntry tag in m_Tags.Values)
				total += GetTagLeafCount(tag);
			return (uint)Math.Min(total, uint.MaxValue);
		}

		/// <summary>True while the set has room for more tags; otherwise says so and gives false.</summary>
		public bool CheckTagCount()
		{
			uint max = MaxTagCount;
			if (GetTagCount() < max)
				return true;
			MessageBox.Show(String.Format(m_RM.GetString("TAG_COUNT_FULL"), max), m_RM.GetString("TAG_DATA_ERROR_TITLE"),
				MessageBoxButtons.OK, MessageBoxIcon.Stop);
			return false;
		}

		/// <summary>The stored tag (edited in place by the callers), or null.</summary>
		public TagEntry GetTag(string strKey)
		{
			TagEntry tag;
			return m_Tags.TryGetValue(strKey, out tag) ? tag : null;
		}

		public TagEntry GetTag(int nIndex)
		{
			return m_Tags.Values[nIndex];
		}

		/// <summary>Position of the tag in key order, -1 when absent.</summary>
		public int GetTagIndex(string strKey)
		{
			return m_Tags.IndexOfKey(strKey);
		}

		/// <summary>Adds the tag under its scope and name, replacing a tag of the same key.</summary>
		public void AddTag(TagEntry tag)
		{
			m_Tags[TagKey(tag.ScopeIndex, tag.Name)] = tag;
		}

		/// <summary>Files the tag stored under strOldKey under its current scope and name.</summary>
		public void EditTag(string strOldKey, TagEntry tag)
		{
			m_Tags.Remove(strOldKey);
			AddTag(tag);
		}

		/// <summary>Deletes a tag; gives the tag to select next (the following one, else the last), or null.</summary>
		public TagEntry DeleteTag(string strKey)
		{
			int nIndex = m_Tags.IndexOfKey(strKey);
			return (nIndex == -1) ? null : DeleteTag(nIndex);
		}

		public TagEntry DeleteTag(int nIndex)
		{
			m_Tags.RemoveAt(nIndex);
			return TagAtOrBefore(nIndex);
		}

		/// <summary>Deletes the tags of the given keys; gives the tag to select next, or null.</summary>
		public TagEntry DeleteTags(IEnumerator keys)
		{
			int nFirst = -1;
			while (keys.MoveNext())
			{
				int nIndex = m_Tags.IndexOfKey((string)keys.Current);
				if (nIndex == -1)
					continue;
				m_Tags.RemoveAt(nIndex);
				if (nFirst == -1 || nIndex < nFirst)
					nFirst = nIndex;
			}
			return (nFirst == -1) ? null : TagAtOrBefore(nFirst);
		}

		private TagEntry TagAtOrBefore(int nIndex)
		{
			if (m_Tags.Count == 0)
				return null;
			return m_Tags.Values[Math.Min(nIndex, m_Tags.Count - 1)];
		}

		/// <summary>Elements of a tag: array elements times the leaves of its type.</summary>
		public uint GetTagLeafCount(TagEntry tag)
		{
			ulong count = tag.ArrayData.Elements * TypeLeafCount(tag.DataType);
			return (uint)Math.Min(count, uint.MaxValue);
		}

		public uint GetTagLeafCount(int nIndex)
		{
			return GetTagLeafCount(GetTag(nIndex));
		}

		/// <summary>A built-in type or an opaque structure is one leaf; a structure the sum of its members.</summary>
		private ulong TypeLeafCount(int nType)
		{
			DataTypeEntry dt = (DataTypeEntry)m_DataTypes[nType];
			if (dt.SubItems.Count == 0)
				return 1;
			ulong count = 0;
			foreach (SubEntry sub in dt.SubItems)
				count += TypeLeafCount(sub.DataType) * Math.Max(sub.ArrayDim, (ushort)1);
			return Math.Min(count, uint.MaxValue);
		}

		/// <summary>The keys of all tags (kept by an import to tell old tags from new ones).</summary>
		public void GetTagNames(out ArrayList names)
		{
			names = new ArrayList((ICollection)m_Tags.Keys);
		}

		/// <summary>
		/// Adds to tagReplaced, as (name, scope) pairs, the tags that were there before the import
		/// (oldTagNames, from GetTagNames) and whose type is one of the replaced structures.
		/// </summary>
		public void CollectRelatedTag(ArrayList tagReplaced, ArrayList dtReplaced, ArrayList oldTagNames)
		{
			foreach (KeyValuePair<string, TagEntry> pair in m_Tags)
			{
				if (!oldTagNames.Contains(pair.Key) || tagReplaced.Contains(pair.Value.Name))
					continue;
				string strType = DataTypeName(pair.Value.DataType);
				foreach (string name in dtReplaced)
				{
					if (String.Compare(name, strType, true) == 0)
					{
						tagReplaced.Add(pair.Value.Name);
						tagReplaced.Add(pair.Value.ScopeIndex.ToString());
						break;
					}
				}
			}
		}

		/// <summary>
		/// The type text of what an alias points at: a tag of the scope (or of the controller),
		/// then members (".Name"), elements ("[i]") and bits of integers (".3"). "Pump.Data[2]"
		/// gives "INT" when Data is INT[4]; an array target keeps its dimensions ("DINT[10]").
		/// </summary>
		public bool GetDataTypeForAlias(string strTarget, ushort usScope, out string strType)
		{
			strType = null;
			char[] marks = { '.', '[' };
			int nCut = strTarget.IndexOfAny(marks);
			string strBase = (nCut == -1) ? strTarget : strTarget.Substring(0, nCut);
			TagEntry tag = GetTag(TagKey(usScope, strBase));
			if (tag == null && usScope != 0)
				tag = GetTag(TagKey(0, strBase));
			if (tag == null)
				return false;

			int nType = tag.DataType;
			string strArray = tag.ArrayData.InfoString;
			string strRest = (nCut == -1) ? "" : strTarget.Substring(nCut);
			while (strRest.Length > 0)
			{
				if (strRest[0] == '[')
				{
					int nClose = strRest.IndexOf(']');
					if (nClose == -1 || strArray.Length == 0)
						return false;
					strArray = "";
					strRest = strRest.Substring(nClose + 1);
					continue;
				}
				int nNext = strRest.IndexOfAny(marks, 1);
				string strMember = (nNext == -1) ? strRest.Substring(1) : strRest.Substring(1, nNext - 1);
				strRest = (nNext == -1) ? "" : strRest.Substring(nNext);
				if (strArray.Length != 0)
					return false;

				DataTypeEntry dt = (DataTypeEntry)m_DataTypes[nType];
				SubEntry found = null;
				foreach (SubEntry sub in dt.SubItems)
				{
					if (String.Compare(sub.Name, strMember, true) == 0)
					{
						found = sub;
						break;
					}
				}
				uint bit;
				if (found != null)
				{
					nType = found.DataType;
					strArray = (found.ArrayDim > 0) ? "[" + found.ArrayDim + "]" : "";
				}
				else if (Array.IndexOf(s_IntegerTypes, dt.Name) != -1 && uint.TryParse(strMember, out bit))
				{
					nType = IndexOfType("BOOL");
				}
				else
				{
					return false;
				}
			}
			strType = DataTypeName(nType) + strArray;
			return true;
		}

		#endregion

		#region Scopes

		/// <summary>Groups of program scopes. Scope 0 is the controller; 1.. count on over the names.</summary>
		public ArrayList ScopeList
		{
			get { return m_ScopeList; }
		}

		public int ScopeCount
		{
			get { return m_ScopeList.Count; }
		}

		public int GetScopeTagCount(ushort usScope)
		{
			int count = 0;
			foreach (TagEntry tag in m_Tags.Values)
			{
				if (tag.ScopeIndex == usScope)
					count++;
			}
			return count;
		}

		/// <summary>
		/// Scope index of a program, adding the program when it is new. 0 when it cannot be placed:
		/// an empty name, or the program scope is full (lastScopeImported then gets, once, the last
		/// name that fitted).
		/// </summary>
		public ushort GetProgramScopeIndex(string strProgram, ref string lastScopeImported)
		{
			if (strProgram == null || strProgram.Length == 0)
				return 0;
			int nIndex = 1;
			Scope program = null;
			foreach (Scope scope in m_ScopeList)
			{
				if (scope.Type == ScopeType.Program)
				{
					program = scope;
					break;
				}
				nIndex += scope.Names.Count;
			}
			if (program == null)
			{
				program = new Scope();
				m_ScopeList.Add(program);
			}
			for (int i = 0; i < program.Names.Count; i++)
			{
				if (String.Compare((string)program.Names[i], strProgram, true) == 0)
					return (ushort)(nIndex + i);
			}
			if (program.Names.Count >= MAX_PROGRAM_SCOPES)
			{
				if (lastScopeImported == null)
					lastScopeImported = (string)program.Names[program.Names.Count - 1];
				return 0;
			}
			program.Names.Add(strProgram);
			return (ushort)(nIndex + program.Names.Count - 1);
		}

		/// <summary>The program name of a scope index, null for the controller or an unknown index.</summary>
		public string GetProgramScopeNameByIndex(ushort usScope)
		{
			int nIndex = usScope - 1;
			foreach (Scope scope in m_ScopeList)
			{
				if (nIndex >= 0 && nIndex < scope.Names.Count)
					return (string)scope.Names[nIndex];
				nIndex -= scope.Names.Count;
			}
			return null;
		}

		/// <summary>"Controller" for scope 0, "PRG:name" for a program.</summary>
		public string GetScopeNameWithPrefix(ushort usScope)
		{
			return (usScope == 0) ? "Controller" : "PRG:" + GetProgramScopeNameByIndex(usScope);
		}

		/// <summary>All scope names, position = scope index.</summary>
		public void GetScopeNameList(out ArrayList names)
		{
			names = new ArrayList();
			names.Add("Controller");
			foreach (Scope scope in m_ScopeList)
			{
				foreach (string name in scope.Names)
					names.Add("PRG:" + name);
			}
		}

		#endregion

		#region Data types

		public uint BaseTypeCount
		{
			get { return (uint)s_BaseTypes.Length; }
		}

		public uint DataTypeCount
		{
			get { return (uint)m_DataTypes.Count; }
		}

		public string DataTypeName(int nIndex)
		{
			return ((DataTypeEntry)m_DataTypes[nIndex]).Name;
		}

		public DataTypeEntry GetDataType(int nIndex)
		{
			return (DataTypeEntry)m_DataTypes[nIndex];
		}

		/// <summary>The type of that name (any case), or null.</summary>
		public DataTypeEntry GetDataType(string strName)
		{
			int nIndex = IndexOfType(strName);
			return (nIndex == -1) ? null : (DataTypeEntry)m_DataTypes[nIndex];
		}

		private int IndexOfType(string strName)
		{
			for (int i = 0; i < m_DataTypes.Count; i++)
			{
				if (String.Compare(((DataTypeEntry)m_DataTypes[i]).Name, strName, true) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>Names of all types.</summary>
		public void GetDataTypeNames(out ArrayList names)
		{
			names = new ArrayList();
			foreach (DataTypeEntry dt in m_DataTypes)
				names.Add(dt.Name);
		}

		/// <summary>
		/// The index of a type named in a file. LINT means LINT_TC. A predefined or module type
		/// that the set does not hold yet is added. False for an unknown name.
		/// </summary>
		public bool ConfirmDataType(string strName, out uint index)
		{
			index = 0;
			int nIndex = IndexOfType(strName);
			if (nIndex == -1 && String.Compare(strName, "LINT", true) == 0)
				nIndex = IndexOfType("LINT_TC");
			if (nIndex == -1 && PredefinedFor(m_PLCVersion).ContainsKey(strName.ToUpper()))
			{
				AddPredefined(strName);
				nIndex = IndexOfType(strName);
			}
			if (nIndex == -1)
				nIndex = AddModuleType(strName);
			if (nIndex == -1)
				return false;
			index = (uint)nIndex;
			return true;
		}

		/// <summary>
		/// Adds or overwrites the structure def = [name, member, type, member, type, ...], types
		/// as "T" or "T[n]". ERR_SUB_DT (and the name noted in invalidTypes) when a member type is
		/// unknown or would contain the structure itself; ERR_IN_USE for a built-in name.
		/// </summary>
		public DATATYPE_ERR AddDataType(ArrayList def, Hashtable invalidTypes)
		{
			string strName = (string)def[0];
			int nExisting = IndexOfType(strName);
			if (nExisting != -1 && nExisting < s_BaseTypes.Length)
				return DATATYPE_ERR.ERR_IN_USE;

			ArrayList subs = new ArrayList();
			for (int i = 1; i + 1 < def.Count; i += 2)
			{
				SubEntry sub = new SubEntry();
				sub.Name = (string)def[i];
				string strType;
				uint type;
				if (!sub.ParseDataTypeArray((string)def[i + 1], out strType) || !ConfirmDataType(strType, out type)
					|| (nExisting != -1 && TypeUses((int)type, nExisting)))
				{
					invalidTypes[strName.ToUpper()] = def[i + 1];
					return DATATYPE_ERR.ERR_SUB_DT;
				}
				sub.DataType = (ushort)type;
				subs.Add(sub);
			}
			invalidTypes.Remove(strName.ToUpper());
			if (nExisting == -1)
			{
				DataTypeEntry dt = new DataTypeEntry(strName);
				dt.SubItems = subs;
				m_DataTypes.Add(dt);
			}
			else
			{
				((DataTypeEntry)m_DataTypes[nExisting]).SubItems = subs;
			}
			return DATATYPE_ERR.VALID;
		}

		/// <summary>
		/// The structure dialog's save: adds the structure, or overwrites the one of that name
		/// (bNew only tells whether the dialog defines a new name; it has already refused
		/// built-in and used names). index gives its type index.
		/// </summary>
		public bool AddDataType(ArrayList def, bool bNew, out uint index)
		{
			bool bAdded = AddDataType(def, new Hashtable()) == DATATYPE_ERR.VALID;
			index = (uint)Math.Max(IndexOfType((string)def[0]), 0);
			return bAdded;
		}

		/// <summary>True when type nType is nTarget or contains it, at any depth.</summary>
		private bool TypeUses(int nType, int nTarget)
		{
			if (nType == nTarget)
				return true;
			foreach (SubEntry sub in ((DataTypeEntry)m_DataTypes[nType]).SubItems)
			{
				if (TypeUses(sub.DataType, nTarget))
					return true;
			}
			return false;
		}

		/// <summary>
		/// ERR_SUB_DT with the structure's name when a structure has a member of this type,
		/// ERR_IN_USE when a tag has it, else VALID.
		/// </summary>
		public DATATYPE_ERR IsDataTypeInUse(ushort usType, out string strUsedBy)
		{
			strUsedBy = null;
			foreach (DataTypeEntry dt in m_DataTypes)
			{
				foreach (SubEntry sub in dt.SubItems)
				{
					if (sub.DataType == usType)
					{
						strUsedBy = dt.Name;
						return DATATYPE_ERR.ERR_SUB_DT;
					}
				}
			}
			foreach (TagEntry tag in m_Tags.Values)
			{
				if (tag.DataType == usType)
					return DATATYPE_ERR.ERR_IN_USE;
			}
			return DATATYPE_ERR.VALID;
		}

		public bool IsDataTypeInUse(ushort usType)
		{
			string strUsedBy;
			return IsDataTypeInUse(usType, out strUsedBy) != DATATYPE_ERR.VALID;
		}

		/// <summary>
		/// Deletes a structure, renumbering the types after it. Refused for built-in types
		/// (ERR_IN_USE), a type used by a structure (ERR_SUB_DT, strUsedBy names it) or by tags
		/// (ERR_IN_USE); with bDeleteTags those tags are deleted with it.
		/// </summary>
		public DATATYPE_ERR DeleteDataType(ushort usType, out string strUsedBy, bool bDeleteTags)
		{
			strUsedBy = null;
			if (usType < s_BaseTypes.Length || usType >= m_DataTypes.Count)
				return DATATYPE_ERR.ERR_IN_USE;
			DATATYPE_ERR err = IsDataTypeInUse(usType, out strUsedBy);
			if (err == DATATYPE_ERR.ERR_SUB_DT || (err == DATATYPE_ERR.ERR_IN_USE && !bDeleteTags))
				return err;

			foreach (TagEntry tag in new List<TagEntry>(m_Tags.Values))
			{
				if (tag.DataType == usType)
					m_Tags.Remove(TagKey(tag.ScopeIndex, tag.Name));
				else if (tag.DataType > usType)
					tag.DataType--;
			}
			m_DataTypes.RemoveAt(usType);
			foreach (DataTypeEntry dt in m_DataTypes)
			{
				foreach (SubEntry sub in dt.SubItems)
				{
					if (sub.DataType > usType)
						sub.DataType--;
				}
			}
			return DATATYPE_ERR.VALID;
		}

		/// <summary>
		/// Deletes the listed types (items shown by name); the names that cannot be deleted go to
		/// failedNames. A structure used only by another listed one goes once that one has gone.
		/// </summary>
		public void DeleteDataTypes(IEnumerator items, ArrayList failedNames)
		{
			ArrayList names = new ArrayList();
			while (items.MoveNext())
				names.Add(items.Current.ToString());
			bool bProgress = true;
			while (bProgress)
			{
				bProgress = false;
				for (int i = names.Count - 1; i >= 0; i--)
				{
					int nIndex = IndexOfType((string)names[i]);
					string strUsedBy;
					if (nIndex != -1 && DeleteDataType((ushort)nIndex, out strUsedBy, false) == DATATYPE_ERR.VALID)
					{
						names.RemoveAt(i);
						bProgress = true;
					}
				}
			}
			failedNames.AddRange(names);
		}

		/// <summary>
		/// A structure name: 1-40 letters, digits and '_', not starting with a digit, not ending
		/// with '_', no "__".
		/// </summary>
		public bool IsValidDataTypeName(string strName)
		{
			if (strName.Length == 0 || strName.Length > 40 || Char.IsDigit(strName[0])
				|| strName[strName.Length - 1] == '_' || strName.IndexOf("__") != -1)
				return false;
			foreach (char c in strName)
			{
				if (!((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '_'))
					return false;
			}
			return true;
		}

		/// <summary>Adds a ListBoxItem per type (index order) whose upper-cased name starts with the prefix.</summary>
		public void PopulateControlWithDataTypes(IList items, string strUpperPrefix)
		{
			for (int i = 0; i < m_DataTypes.Count; i++)
			{
				string strName = DataTypeName(i);
				if (strUpperPrefix == null || strName.ToUpper().StartsWith(strUpperPrefix))
					items.Add(new ListBoxItem(strName, i));
			}
		}

		/// <summary>Widens a combo's drop-down list to its longest item.</summary>
		public static void AdjustComboBoxWidth(ComboBox combo)
		{
			int nWidth = combo.Width;
			using (Graphics g = combo.CreateGraphics())
			{
				foreach (object item in combo.Items)
				{
					int nItemWidth = (int)g.MeasureString(combo.GetItemText(item), combo.Font).Width + SystemInformation.VerticalScrollBarWidth;
					nWidth = Math.Max(nWidth, nItemWidth);
				}
			}
			combo.DropDownWidth = nWidth;
		}

		/// <summary>
		/// Adds a structure replaced by an import to dtReplaced, then, in turn, the structures
		/// that were there before the import (oldNames) and contain it.
		/// </summary>
		public void CollectRelatedDT(ArrayList dtReplaced, string strName, ArrayList oldNames)
		{
			if (dtReplaced.Contains(strName))
				return;
			dtReplaced.Add(strName);
			int nType = IndexOfType(strName);
			foreach (DataTypeEntry dt in m_DataTypes)
			{
				if (!oldNames.Contains(dt.Name))
					continue;
				foreach (SubEntry sub in dt.SubItems)
				{
					if (sub.DataType == nType)
					{
						CollectRelatedDT(dtReplaced, dt.Name, oldNames);
						break;
					}
				}
			}
		}

		#endregion

		#region Predefined structures

		/// <summary>
		/// The structures the controller defines itself, each { first version, name, member, type,
		/// ... }. A set holds one only once it is added (from the structure dialog, or by an
		/// import naming it). One without members is opaque.
		/// </summary>
		private static readonly string[][] s_PredefinedTable =
		{
			new string[] { "13", "TIMER", "PRE", "DINT", "ACC", "DINT", "EN", "BOOL", "TT", "BOOL", "DN", "BOOL" },
			new string[] { "13", "COUNTER", "PRE", "DINT", "ACC", "DINT", "CU", "BOOL", "CD", "BOOL", "DN", "BOOL", "OV", "BOOL", "UN", "BOOL" },
			new string[] { "13", "CONTROL", "LEN", "DINT", "POS", "DINT", "EN", "BOOL", "EU", "BOOL", "DN", "BOOL", "EM", "BOOL", "ER", "BOOL", "UL", "BOOL", "IN", "BOOL", "FD", "BOOL" },
			new string[] { "13", "STRING", "LEN", "DINT", "DATA", "SINT[82]" },
			new string[] { "15", "SERIAL_PORT_CONTROL", "LEN", "DINT", "POS", "DINT", "EN", "BOOL", "EU", "BOOL", "DN", "BOOL", "RN", "BOOL", "EM", "BOOL", "ER", "BOOL", "FD", "BOOL" },
			new string[] { "16", "MOTION_INSTRUCTION" },
		};

		private static Hashtable s_Predefined;
		private static ushort s_PredefinedVersion;

		/// <summary>
		/// Makes the predefined structures of a controller version (0: the newest) the current
		/// ones: upper-cased name to its table row.
		/// </summary>
		public static void BuildPredefinedDT(ushort usVersion)
		{
			Hashtable table = new Hashtable();
			foreach (string[] row in s_PredefinedTable)
			{
				if (usVersion == 0 || ushort.Parse(row[0]) <= usVersion)
					table[row[1]] = row;
			}
			s_Predefined = table;
			s_PredefinedVersion = usVersion;
		}

		private static Hashtable PredefinedFor(ushort usVersion)
		{
			if (s_Predefined == null || s_PredefinedVersion != usVersion)
				BuildPredefinedDT(usVersion);
			return s_Predefined;
		}

		/// <summary>True for a name predefined in any controller version.</summary>
		public static bool IsAnyPredefined(string strName)
		{
			foreach (string[] row in s_PredefinedTable)
			{
				if (String.Compare(row[1], strName, true) == 0)
					return true;
			}
			return false;
		}

		/// <summary>True for a name predefined in this set's controller version.</summary>
		public bool IsPredefined(string strName)
		{
			return PredefinedFor(m_PLCVersion).ContainsKey(strName.ToUpper());
		}

		/// <summary>The members of a predefined structure as name/type pairs; false if not predefined.</summary>
		public bool GetPredefined(string strUpperName, out ArrayList members)
		{
			members = null;
			string[] row = (string[])PredefinedFor(m_PLCVersion)[strUpperName];
			if (row == null)
				return false;
			members = new ArrayList();
			for (int i = 2; i < row.Length; i++)
				members.Add(row[i]);
			return true;
		}

		/// <summary>Adds a predefined structure to the set (once), with the types it needs.</summary>
		public void AddPredefined(string strName)
		{
			string[] row = (string[])PredefinedFor(m_PLCVersion)[strName.ToUpper()];
			if (row == null || IndexOfType(row[1]) != -1)
				return;
			ArrayList def = new ArrayList();
			for (int i = 1; i < row.Length; i++)
				def.Add(row[i]);
			AddDataType(def, new Hashtable());
		}

		/// <summary>
		/// Fills the structure dialog's name combo with the predefined names of this version;
		/// enabled[i] is false for one the set already holds.
		/// </summary>
		public void PopulateControlWithPredefines(IList items, ref bool[] enabled)
		{
			ArrayList names = new ArrayList();
			foreach (string[] row in PredefinedFor(m_PLCVersion).Values)
				names.Add(row[1]);
			names.Sort();
			enabled = new bool[names.Count];
			for (int i = 0; i < names.Count; i++)
			{
				items.Add(names[i]);
				enabled[i] = IndexOfType((string)names[i]) == -1;
			}
		}

		/// <summary>
		/// After a version switch: the predefined structures the set holds take the members the
		/// new version gives them (with bRedefine). Those the new version lacks stay as they are.
		/// </summary>
		public void AdjustPreDefines(ushort usOldVersion, bool bRedefine)
		{
			if (!bRedefine)
				return;
			Hashtable oldTable = new Hashtable(PredefinedFor(usOldVersion));
			Hashtable newTable = PredefinedFor(m_PLCVersion);
			foreach (DataTypeEntry dt in new ArrayList(m_DataTypes))
			{
				string strKey = dt.Name.ToUpper();
				if (!oldTable.ContainsKey(strKey) || !newTable.ContainsKey(strKey))
					continue;
				string[] row = (string[])newTable[strKey];
				ArrayList def = new ArrayList();
				for (int i = 1; i < row.Length; i++)
					def.Add(row[i]);
				AddDataType(def, new Hashtable());
			}
		}

		#endregion
	}
}
