/*
 * Describes a two-level IO tree to a host: one unit node whose eight children are bit points, the
 * first four inputs and the last four outputs. The static methods give the name, identity and
 * instruction list without an instance, and the instance overrides for name and identity call
 * them, so both give the same answers. Captions, IEC addresses, terminal types and the fit check
 * all come from the point's index in the chain of node data, split at half of POINT_COUNT.
 * NodeData keeps each node's level and a numeric ID that it stores as four bytes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BradeVel.IODriver.Library;

// The loader looks the class up as "<file name in lower case>.IodManager", so the namespace is
// the assembly name IODriverExample in lower case.
namespace iodriverexample
{
	/// <summary>
	/// A small IO driver: one unit (level 0) with eight bit points (level 1), X0-X3 inputs and
	/// Y0-Y3 outputs.
	/// </summary>
	public class IodManager : IodManagerBase
	{
		/// <summary>
		/// Half of this, 4, splits the points: indexes 0-3 are inputs (X, %IX) and indexes 4-7 are
		/// outputs (Y, %QX).
		/// </summary>
		private const int POINT_COUNT = 8;

		public static bool _CheckDriver()
		{
			return true;
		}

		public static string _GetDriverName(CultureInfo ci)
		{
			return ci.TwoLetterISOLanguageName == "ja" ? "サンプル IO ドライバ" : "Example IO driver";
		}

		public static IODriverIdentity _GetDriverIdentity()
		{
			return new IODriverIdentity(200, "Example", false, "A81001", 1);
		}

		public static IODriverInstructionInfo[] GetInstructionInfo(CultureInfo ci)
		{
			return new IODriverInstructionInfo[]{ new IODriverInstructionInfo("IORD", "Read the input points", 1, 1, 1, 1, 0) };
		}

		public override string GetDriverName(CultureInfo ci)
		{
			return _GetDriverName(ci);
		}

		public override IODriverIdentity GetDriverIdentity()
		{
			return _GetDriverIdentity();
		}

		public override int LevelCount
		{
			get { return 2; }
		}

		public override int GetChildrenCount(int level, IONodeData[] chainOfData)
		{
			// Only the unit at level 0 has children; points are leaves, so any other level gives
			// 0.
			return level == 0 ? POINT_COUNT : 0;
		}

		public override IONodeData CreateNodeData(int level, int index)
		{
			return new NodeData(level, index);
		}

		public override IONodeData CreateNodeData(int level, int index, byte[] bytes)
		{
			return new NodeData(level, index, bytes);
		}

		public override bool SetDefaultToNode(int level, IONodeData[] chainOfData, int index)
		{
			return true;
		}

		public override bool ShowDriverSetup(Control parentControl, IOTreeNode rootNode)
		{
			return false;
		}

		public override void Reload(int drvid)
		{
		}

		public override bool Clear()
		{
			return true;
		}

		public override string GetCaption(int level, IONodeData[] chainOfData, CaptionType type)
		{
			if (level == 0) return "Unit";
			int index = chainOfData[level].Index;
			// The point is read as chainOfData[level]. For example, index 5 is not below 4, so its
			// caption is "Y" + (5 - 4) = "Y1", while index 2 gives "X2".
			return index < POINT_COUNT / 2 ? "X" + index : "Y" + (index - POINT_COUNT / 2);
		}

		public override string GetIECAddress(int level, IONodeData[] chainOfData)
		{
			if (level == 0) return "";
			int index = chainOfData[level].Index;
			// Index 5 gives "%QX0.1" and index 1 gives "%IX0.1"; the unit has no address and gets
			// an empty string.
			return index < POINT_COUNT / 2 ? "%IX0." + index : "%QX0." + (index - POINT_COUNT / 2);
		}

		public override Image GetImage(int level, IONodeData[] chainOfData)
		{
			return null;
		}

		public override bool GetTerminalType(int level, IONodeData[] chainOfData, out eIoVarType vartype, out eIoInOutType iotype)
		{
			if (level == 0)
			{
				vartype = eIoVarType.Unknown;
				iotype = eIoInOutType.None;
				return false;
			}
			vartype = eIoVarType.BitAddress;
			iotype = chainOfData[level].Index < POINT_COUNT / 2 ? eIoInOutType.In : eIoInOutType.Out;
			return true;
		}

		public override string GetLevelName(int level)
		{
			return level == 0 ? "Unit" : "Point";
		}

		public override int CheckError(int level, IONodeData[] chainOfData, eIoVarType vartype, eIoInOutType iotype, int numberOfArrayElements)
		{
			eIoVarType pointType;
			eIoInOutType pointIO;
			// A variable fits only a point, not the unit. It must carry the bit attribute, match
			// the point's direction and have at most one array element. For example, a bit input
			// variable placed on index 6, which is an output, returns 1.
			if (GetTerminalType(level, chainOfData, out pointType, out pointIO)
				&& (vartype & eIoVarType.MaskAttribute) == eIoVarType.AttrBit && iotype == pointIO && numberOfArrayElements <= 1)
			{
				return 0;
			}
			return 1;
		}

		public override string GetErrorString(int errorid, CultureInfo ci)
		{
			// Every nonzero id gets the same message; CheckError only ever returns 1 for a misfit.
			return errorid == 0 ? "" : "The variable does not fit this point.";
		}

		public override DialogResult AboutDialog(IWin32Window owner)
		{
			return MessageBox.Show(owner, _GetDriverName(CultureInfo.CurrentUICulture));
		}
	}

	/// <summary>
	/// A node of the tree: its level, its index among its siblings and an ID (stored as 4 bytes).
	/// </summary>
	public class NodeData : IONodeData
	{
		private int level;
		/// <summary>
		/// This constructor starts the ID equal to the index; the bytes path reads it from storage,
		/// and the ID setter can change it later.
		/// </summary>
		private int id;

		public NodeData(int level, int index) : base(index)
		{
			this.level = level;
			this.id = index;
		}

		public NodeData(int level, int index, byte[] bytes) : base(index, bytes)
		{
			// Unlike the other constructor, this one does not set id to the index here.
			this.level = level;
		}

		public override IONodeData Clone()
		{
			NodeData data = new NodeData(level, index);
			// The constructor resets id to the index, so the clone copies id afterwards to keep a
			// changed ID.
			data.id = id;
			return data;
		}

		protected override void FromBytes(int index, byte[] bytes)
		{
			this.index = index;
			// Reads the first four bytes, the same layout GetBytes writes with BitConverter.
			id = BitConverter.ToInt32(bytes, 0);
		}

		public override byte[] GetBytes()
		{
			return BitConverter.GetBytes(id);
		}

		public override int Level
		{
			get { return level; }
		}

		public override int ID
		{
			get { return id; }
			set { id = value; }
		}
	}
}
