using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers
{
	/// <summary>
	/// The EXT file of a driver: numbered model slots, each with a name, a reference count (the
	/// number of nodes using the slot) and a data blob (a VAR file for PRIVATO, tag data for
	/// ROC_ETIP). The host gives the file's path through the driver API key "@string@extfile".
	///
	/// File format (UTF-8 text), one line per slot that has a name, a count or data:
	///     slot TAB refcount TAB base64(data) TAB name
	/// e.g. "5\t1\tBQAAAFYA...\tVAR1". The name comes last, so it may hold any character but a
	/// line break. A missing file is an EXT file with all slots empty.
	///
	/// The size limit m_ulMaxEXTFileSize (0 = none) counts the data bytes of all slots together.
	/// Device-address calls are forwarded to the driver API given to LoadEXTFile.
	/// </summary>
	public class EXTFile
	{
		/// <summary>Largest total of data bytes over all slots; 0 means no limit.</summary>
		public uint m_ulMaxEXTFileSize;

		private DriverAPI m_api;
		private string m_strFileName;
		private List<Slot> m_Slots = new List<Slot>();

		private class Slot
		{
			public string Name = "";
			public int RefCount;
			public byte[] Data = new byte[0];
		}

		#region load / save

		/// <summary>
		/// Reads the EXT file whose path the API holds under "@string@extfile"; slots 0 to
		/// maxModel (and any higher slot found in the file) are available afterwards.
		/// </summary>
		public void LoadEXTFile(DriverAPI api, int maxModel)
		{
			m_api = api;
			m_strFileName = (string)api["@string@extfile"];
			m_Slots.Clear();
			Grow(maxModel);

			if (m_strFileName == null || !File.Exists(m_strFileName))
				return;

			foreach (string line in File.ReadAllLines(m_strFileName, Encoding.UTF8))
			{
				if (line.Length == 0)
					continue;
				string[] fields = line.Split(new char[] { '\t' }, 4);
				int model = int.Parse(fields[0]);
				Grow(model);
				m_Slots[model].RefCount = int.Parse(fields[1]);
				m_Slots[model].Data = Convert.FromBase64String(fields[2]);
				m_Slots[model].Name = fields[3];
			}
		}

		/// <summary>Writes all slots back to the file LoadEXTFile read.</summary>
		public void SaveEXTFile()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < m_Slots.Count; i++)
			{
				Slot slot = m_Slots[i];
				if (slot.Name.Length == 0 && slot.RefCount == 0 && slot.Data.Length == 0)
					continue;
				sb.Append(i).Append('\t').Append(slot.RefCount).Append('\t')
					.Append(Convert.ToBase64String(slot.Data)).Append('\t').Append(slot.Name).Append('\n');
			}
			File.WriteAllText(m_strFileName, sb.ToString(), new UTF8Encoding(false));
		}

		#endregion

		#region slots

		/// <summary>The slot's name; "" for an empty slot.</summary>
		public string GetModelName(int model)
		{
			Slot slot = Find(model);
			return slot == null ? "" : slot.Name;
		}

		public void SetModelName(int model, string name)
		{
			Get(model).Name = name == null ? "" : name;
		}

		/// <summary>Name and reference count of a slot ("" and 0 for an empty one).</summary>
		public void GetEXTModelInfo(int model, out string name, out int refCount)
		{
			Slot slot = Find(model);
			name = slot == null ? "" : slot.Name;
			refCount = slot == null ? 0 : slot.RefCount;
		}

		/// <summary>True when the slot holds a model (has a name).</summary>
		public bool IsValidModel(int model)
		{
			Slot slot = Find(model);
			return slot != null && slot.Name.Length > 0;
		}

		/// <summary>Empties the slot: name, count and data.</summary>
		public void DeleteModel(int model)
		{
			Slot slot = Find(model);
			if (slot != null)
				m_Slots[model] = new Slot();
		}

		/// <summary>One more node uses the model.</summary>
		public void AddRefModel(int model)
		{
			if (IsValidModel(model))
				m_Slots[model].RefCount++;
		}

		/// <summary>
		/// One node less uses the model (a count stays at least 0). An empty slot, e.g. the number
		/// of a fixed model, holds nothing to release, which is fine; false only for a number
		/// outside the file's slots.
		/// </summary>
		public bool ReleaseModel(int model)
		{
			Slot slot = Find(model);
			if (slot == null)
				return false;
			if (slot.Name.Length > 0 && slot.RefCount > 0)
				slot.RefCount--;
			return true;
		}

		/// <summary>A name no slot uses yet: "Data1", "Data2", ...</summary>
		public void GetNextName(out string name)
		{
			int i = 1;
			do
			{
				name = "Data" + i++;
			}
			while (IsNameInUse(name));
		}

		/// <summary>True when a slot already has this name (ignoring case).</summary>
		public bool IsNameInUse(string name)
		{
			foreach (Slot slot in m_Slots)
			{
				if (slot.Name.Length > 0 && string.Compare(slot.Name, name, true) == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A model name is 1 to 32 characters long, without leading or trailing spaces and without
		/// tabs or line breaks. Outside an import an invalid name is reported to the user.
		/// </summary>
		public bool IsNameValid(string name, bool bImport)
		{
			bool bValid = name != null && name.Length > 0 && name.Length <= 32 && name == name.Trim()
				&& name.IndexOfAny(new char[] { '\t', '\r', '\n' }) < 0;
			if (!bValid && !bImport)
			{
				MessageBox.Show("A name must have 1 to 32 characters, without leading or trailing spaces.",
					"Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return bValid;
		}

		#endregion

		#region data

		/// <summary>The slot's data; an empty array for an empty slot.</summary>
		public void GetExtFileData(ushort model, out byte[] data)
		{
			Slot slot = Find(model);
			data = slot == null ? new byte[0] : (byte[])slot.Data.Clone();
		}

		public void SetExtFileData(ushort model, byte[] data)
		{
			Get(model).Data = data == null ? new byte[0] : data;
		}

		/// <summary>
		/// True when the slot's data may grow (or shrink) to size bytes without the data of all
		/// slots passing m_ulMaxEXTFileSize.
		/// </summary>
		public bool CheckEXTFileSize(int model, uint size)
		{
			if (m_ulMaxEXTFileSize == 0)
				return true;
			ulong total = size;
			for (int i = 0; i < m_Slots.Count; i++)
			{
				if (i != model)
					total += (ulong)m_Slots[i].Data.Length;
			}
			return total <= m_ulMaxEXTFileSize;
		}

		#endregion

		#region device addresses (forwarded to the driver API; 0 = success)

		/// <summary>kind: 0 system, 1 bit, 2 word device.</summary>
		public int GetDefaultAddress(ushort model, int kind, out byte[] item)
		{
			item = new byte[8];
			return m_api.GetDefaultAddress(model, (byte)kind, ref item);
		}

		public int StringToDeviceItem(ushort model, string address, out byte[] item, bool bBit)
		{
			item = new byte[8];
			return m_api.StringToDeviceItem(model, address, ref item, bBit);
		}

		public int DeviceItemToString(ushort model, byte[] item, out string address, bool bBit)
		{
			address = "";
			return m_api.DeviceItemToString(model, item, ref address, bBit);
		}

		#endregion

		private Slot Find(int model)
		{
			return (model >= 0 && model < m_Slots.Count) ? m_Slots[model] : null;
		}

		private Slot Get(int model)
		{
			if (model < 0)
				throw new ArgumentOutOfRangeException("model");
			Grow(model);
			return m_Slots[model];
		}

		private void Grow(int maxModel)
		{
			while (m_Slots.Count <= maxModel)
				m_Slots.Add(new Slot());
		}
	}
}
