/*
 * Tests the IO driver library against the example driver assembly. The static IodManagerBase
 * queries read a driver's name, identity and instruction list from its file, and Load creates its
 * manager. It also checks IOTreeNode lookup, removal and level listing on a small tree built by
 * Node. Finally it checks the argument rules of IODriverIdentity and IODriverInstructionInfo.
 */
using System;
using System.Globalization;
using System.IO;
using BradeVel.IODriver.Library;
using Xunit;

namespace BradeVel.Tests
{
	public class IODriverTests
	{
		/// <summary>
		/// The example driver's file, located through a type defined in that assembly.
		/// </summary>
		static readonly string DriverFile = typeof(iodriverexample.IodManager).Assembly.Location;

		[Fact]
		public void LoadsDriverByFileNameConventionAndQueriesIt()
		{
			CultureInfo ci = new CultureInfo("en-US");
			Assert.True(IodManagerBase.CheckDriver(DriverFile));
			Assert.Equal("Example IO driver", IodManagerBase.GetDriverName(DriverFile, ci));
			Assert.Equal("A81001", IodManagerBase.GetDriverIdentity(DriverFile).MakerCode);
			Assert.Equal("IORD", Assert.Single(IodManagerBase.GetInstructionInfo(DriverFile, ci)).Name);

			IodManagerBase manager = IodManagerBase.Load(DriverFile);
			Assert.IsType<iodriverexample.IodManager>(manager);
			Assert.Equal(2, manager.LevelCount);
		}

		[Fact]
		public void LoaderRejectsMissingFileAndAssemblyWithoutConventionClass()
		{
			// A missing file throws FileNotFoundException. The test assembly exists but has no
			// manager class, so CheckDriver throws instead of returning false.
			Assert.Throws<FileNotFoundException>(() => IodManagerBase.Load(DriverFile + ".missing"));
			// bradevel.tests.IodManager does not exist
			Assert.Throws<ArgumentException>(() => IodManagerBase.CheckDriver(typeof(IODriverTests).Assembly.Location));
		}

		/// <summary>
		/// Makes a node whose data holds its level and index, tags it, and adds it to parent. A
		/// root (null parent) is added nowhere.
		/// </summary>
		static IOTreeNode Node(IOTreeNode parent, int index, int tag)
		{
			IOTreeNode node = new IOTreeNode(parent);
			node.Data = new iodriverexample.NodeData(node.Level, index);
			node.Tag = tag;
			if (parent != null) parent.AddChild(node);
			return node;
		}

		[Fact]
		public void TreeFindsByChainAndTagRemovesChildrenAndListsLevels()
		{
			// Tree: root (1) has a (10) and b (20); a has a0 (11); b has b0 (21) and b1 (22).
			IOTreeNode root = Node(null, 0, 1);
			IOTreeNode a = Node(root, 0, 10), b = Node(root, 1, 20);
			IOTreeNode a0 = Node(a, 0, 11);
			IOTreeNode b0 = Node(b, 0, 21), b1 = Node(b, 1, 22);

			Assert.Equal(2, b1.Level);
			// ChainOfData runs from the root down to the node. Find follows such a chain and gives
			// null for unknown data, an empty chain, or a chain longer than the path.
			Assert.Same(b1, IOTreeNode.Find(root, b1.ChainOfData));
			Assert.Same(b0, IOTreeNode.Find(root, new IONodeData[] { root.Data, b.Data, b0.Data }));
			Assert.Null(IOTreeNode.Find(root, new IONodeData[] { root.Data, new iodriverexample.NodeData(1, 5) }));
			Assert.Null(IOTreeNode.Find(root, new IONodeData[0]));
			// a chain that goes on past a leaf
			Assert.Null(IOTreeNode.Find(root, new IONodeData[] { root.Data, a.Data, a0.Data, a0.Data }));
			Assert.Same(b0, IOTreeNode.Find(root, 21));
			Assert.Null(IOTreeNode.Find(root, 99));

			// From the root, GetSiblings lists every node at the given level across all branches,
			// in branch order.
			Assert.Same(root, Assert.Single(IOTreeNode.GetSiblings(root, 0)));
			Assert.Equal(new[] { 10, 20 }, Array.ConvertAll(IOTreeNode.GetSiblings(root, 1), n => n.Tag));
			Assert.Equal(new[] { 11, 21, 22 }, Array.ConvertAll(IOTreeNode.GetSiblings(root, 2), n => n.Tag));
			// leaves 11 and 21 one level above
			Node(b1, 0, 23);
			Assert.Equal(new[] { 23 }, Array.ConvertAll(IOTreeNode.GetSiblings(root, 3), n => n.Tag));
			// Asked from a0 rather than the root, level 2 gives no nodes.
			Assert.Empty(IOTreeNode.GetSiblings(a0, 2));
			Assert.False(a0.RemoveChild(0));
			Assert.Null(a0.FindChild(0));
			Assert.Same(b1, b.FindChild(1));

			// RemoveChild and FindChild go by the index stored in the child's data, not its
			// position. After b0 is removed, b1 keeps index 1, so removing 0 again fails.
			Assert.True(b.RemoveChild(0));
			Assert.Equal(new[] { 22 }, b.ChildTags);
			Assert.False(b.RemoveChild(0));
			Assert.Null(IOTreeNode.Find(root, 21));
		}

		[Fact]
		public void IdentityChecksArgumentsAndParsesMakerCode()
		{
			// A 33-character name and a 5-character maker code are refused; 32 and 6 characters
			// pass.
			Assert.Throws<ArgumentException>(() => new IODriverIdentity(1, new string('m', 33), false, "A12345", 0));
			Assert.Throws<ArgumentException>(() => new IODriverIdentity(1, "m", false, "A1234", 0));

			IODriverIdentity identity = new IODriverIdentity(1, new string('m', 32), false, "A12345", 0);
			// After the first letter, the next two digits are the country and the last three the
			// core. "AX1-23" does not parse, so both come out as -1.
			Assert.Equal(12, identity.MakerCodeCountry);
			Assert.Equal(345, identity.MakerCodeCore);

			identity = new IODriverIdentity(1, "m", false, "AX1-23", 0);
			Assert.Equal(-1, identity.MakerCodeCountry);
			Assert.Equal(-1, identity.MakerCodeCore);
		}

		[Theory]
		[InlineData("")]
		[InlineData("ABCDE")]
		[InlineData("ab")]
		[InlineData("1AB")]
		[InlineData("A-B")]
		public void InstructionNameMustBeOneToFourUpperCaseCharacters(string name)
		{
			// Each name breaks the rule: empty, five letters, lower case, a leading digit, or a
			// hyphen.
			Assert.Throws<ArgumentException>(() => new IODriverInstructionInfo(name, "", 0, 0, 0, 0, 0));
		}

		[Fact]
		public void InstructionCountsMustStayWithinLimits()
		{
			// "_A1" passes, so an underscore and digits are allowed after the first character.
			// Refused: a first count of 2 with a second of 3 (10 with 3 passes), a third count of
			// 6, and a last count of 256.
			Assert.Equal("_A1", new IODriverInstructionInfo("_A1", "", 10, 3, 5, 2, 255).Name);
			Assert.Throws<ArgumentException>(() => new IODriverInstructionInfo("A", "", 2, 3, 0, 0, 0));
			Assert.Throws<ArgumentException>(() => new IODriverInstructionInfo("A", "", 0, 0, 6, 0, 0));
			Assert.Throws<ArgumentException>(() => new IODriverInstructionInfo("A", "", 0, 0, 0, 0, 256));
		}
	}
}
