/*
 * Loads its own assembly file as an IO driver through IodManagerBase and prints the driver's check
 * result, name, identity and instructions. It then builds a tree by hand: a unit node with one
 * child per GetChildrenCount, each child holding the manager's NodeData and Tag 100 + its index.
 * Finally it looks nodes up both by a chain of node data and by tag.
 */
using System;
using System.Globalization;
using System.Reflection;
using BradeVel.IODriver.Library;

namespace iodriverexample
{
	/// <summary>
	/// Loads this program's own file as an IO driver the way a host does, builds its IO tree and
	/// finds nodes in it.
	/// </summary>
	static class Program
	{
		static void Main()
		{
			string filename = Assembly.GetExecutingAssembly().Location;
			CultureInfo ci = new CultureInfo("en-US");
			Console.WriteLine("CheckDriver: {0}", IodManagerBase.CheckDriver(filename));
			Console.WriteLine("Driver: {0}", IodManagerBase.GetDriverName(filename, ci));
			IODriverIdentity identity = IodManagerBase.GetDriverIdentity(filename);
			Console.WriteLine("Identity: type {0}, maker {1}, code {2} (country {3}, core {4})",
				identity.TypeID, identity.MakerName, identity.MakerCode, identity.MakerCodeCountry, identity.MakerCodeCore);
			foreach (IODriverInstructionInfo info in IodManagerBase.GetInstructionInfo(filename, ci))
			{
				Console.WriteLine("Instruction {0} (id {1}): {2}", info.Name, info.InstructionID, info.Description);
			}

			IodManagerBase manager = IodManagerBase.Load(filename);
			IOTreeNode root = new IOTreeNode(null);
			root.Data = manager.CreateNodeData(0, 0);
			for (int i = 0; i < manager.GetChildrenCount(0, root.ChainOfData); i++)
			{
				IOTreeNode node = new IOTreeNode(root);
				node.Data = manager.CreateNodeData(1, i);
				// The tag lookup below relies on these tags: tag 102 belongs to the child with
				// index 2.
				node.Tag = 100 + i;
				root.AddChild(node);
			}
			Console.WriteLine("Tree: {0} with {1} {2} nodes", manager.GetCaption(0, root.ChainOfData), IOTreeNode.GetSiblings(root, 1).Length, manager.GetLevelName(1));

			// Searches with the root's data plus a fresh level-1 NodeData for index 5, whose ID is
			// also 5, as in the tree. This is the sixth point, an output, so the line printed is
			// Y1, %QX0.1, a bit address and Out.
			IOTreeNode found = IOTreeNode.Find(root, new IONodeData[]{ root.Data, manager.CreateNodeData(1, 5) });
			eIoVarType vartype;
			eIoInOutType iotype;
			manager.GetTerminalType(found.Level, found.ChainOfData, out vartype, out iotype);
			Console.WriteLine("Found by chain [0, 5]: {0} {1} {2} {3}", manager.GetCaption(found.Level, found.ChainOfData),
				manager.GetIECAddress(found.Level, found.ChainOfData), vartype, iotype);
			// Tag 102 was set on index 2, so this prints X2 and %IX0.2.
			found = IOTreeNode.Find(root, 102);
			Console.WriteLine("Found by tag 102: {0} {1}", manager.GetCaption(found.Level, found.ChainOfData),
				manager.GetIECAddress(found.Level, found.ChainOfData));
		}
	}
}
