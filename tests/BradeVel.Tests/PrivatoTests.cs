/*
 * Drives the PRIVATO variable list form end to end against a copy of the sample EXT file in a temp
 * folder made for each test. The constructor finds the repository root, copies the sample and
 * writes a settings file that points at the copy. Open then loads that copy through FileDriverAPI
 * and shows the list on slot 1. Tests reach the form's controls and fields by reflection through
 * Get, press its buttons with Click, and answer each modal window it opens with Press, Fill or
 * Structure delegates, in the order the windows appear. SaveAndReopen stores and reloads the slot,
 * so asserts made after it check what was written to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BradeVel.Drivers;
using BradeVel.Drivers.PRIVATO;
using BradeVel.HostStubs;
using Xunit;

namespace BradeVel.Tests
{
	/// <summary>
	/// PRIVATO (004): the variable list on slot 1 of a copy of the sample EXT file, driven through
	/// its buttons as a user would; the modal windows it opens are answered by Answers.
	/// </summary>
	public class PrivatoTests : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own folder, named by a fresh GUID, so repeated or parallel
		/// runs never share files.
		/// </summary>
		private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "privato-" + Guid.NewGuid().ToString("N"));
		private readonly string m_Root;
		private FileDriverAPI m_Api;
		private EXTFile m_Ext;
		private XMLFile m_Xml;
		private VAREntryList m_List;

		public PrivatoTests()
		{
			Directory.CreateDirectory(m_Dir);
			// The loop walks up from the test assembly's folder until one holds BradeVel.sln; if
			// none does, GetDirectoryName returns null at the drive root and Path.Combine throws.
			m_Root = Path.GetDirectoryName(new Uri(typeof(PrivatoTests).Assembly.CodeBase).LocalPath);
			while (!File.Exists(Path.Combine(m_Root, "BradeVel.sln")))
				m_Root = Path.GetDirectoryName(m_Root);
			File.Copy(Path.Combine(m_Root, "examples/settings/PRIVATO.ext"), Path.Combine(m_Dir, "PRIVATO.ext"));
			// The settings file names the copy, so saves made by the tests never touch the sample
			// under examples/.
			File.WriteAllText(Path.Combine(m_Dir, "settings.txt"), "@string@extfile=" + Path.Combine(m_Dir, "PRIVATO.ext") + "\n");
		}

		public void Dispose()
		{
			// m_List stays null in a test that never calls Open, such as VarNameRules.
			if (m_List != null)
				m_List.Dispose();
			// The recursive delete also removes the files that Import writes into the folder.
			Directory.Delete(m_Dir, true);
		}

		/// <summary>Loads the EXT file as the host does and opens the list on slot 1.</summary>
		private VAREntryList Open()
		{
			m_Api = new FileDriverAPI(Path.Combine(m_Dir, "settings.txt"), Path.Combine(m_Root, "stubs/devices/PRIVATO.txt"));
			m_Xml = new XMLFile(typeof(VAREntryList).Assembly);
			m_Ext = new EXTFile();
			// The size limit is copied onto the EXTFile before loading;
			// SaveIsRefusedWhenTheExtFileWouldOutgrowItsLimit later lowers this field to force a
			// refusal.
			m_Ext.m_ulMaxEXTFileSize = m_Xml.MaxEXTFileSize;
			m_Ext.LoadEXTFile(m_Api, 31);
			// SaveAndReopen calls Open a second time, so the old form is disposed before a new one
			// replaces it.
			if (m_List != null)
				m_List.Dispose();
			m_List = new VAREntryList();
			// Slot 1's current model name is passed as the list's file name, so it must already
			// hold the saved name when the list is reopened.
			Assert.True(m_List.Initialize(m_Ext, m_Xml, 1, m_Ext.GetModelName(1), true, true));
			m_List.Show();
			// DoEvents lets the shown form finish creating its controls and filling the tree
			// before the tests read them.
			Application.DoEvents();
			return m_List;
		}

		private T Get<T>(string field)
		{
			// Reads an instance field of the form by name, public or not, and casts it to T; an
			// unknown name makes GetField return null and GetValue throw.
			return (T)m_List.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(m_List);
		}

		private void Click(string button, params Action<Form>[] answers)
		{
			// Answers is created before the click because PerformClick blocks while each modal
			// window is open, and those windows have to be answered from inside that call.
			using (Answers a = new Answers(answers))
			{
				Get<Button>(button).PerformClick();
				Application.DoEvents();
				// Check runs after DoEvents, while the answers are still installed.
				a.Check();
			}
		}

		/// <summary>List type 0 variables, 1 structures, 2 arrays, 3 worksheets; names shown.</summary>
		private string[] Show(int listType, int worksheet = 0)
		{
			// Changing SelectedIndex is what makes the form refill the tree; for example, Show(0,
			// 1) lists the variables of the second worksheet, which the first test expects to be
			// just AlarmCode.
			Get<ComboBox>("cbListType").SelectedIndex = listType;
			Get<ComboBox>("cbWorksheet").SelectedIndex = worksheet;
			List<string> names = new List<string>();
			// Only top-level nodes are read, so child nodes never appear in the returned names.
			foreach (TreeNode node in Get<TreeView>("tvEntryList").Nodes)
				names.Add(node.Text);
			return names.ToArray();
		}

		private void Select(string name)
		{
			TreeView tv = Get<TreeView>("tvEntryList");
			// If several nodes match, the last one wins; if none matches, SelectedNode keeps its
			// earlier value and the assert fails or throws.
			foreach (TreeNode node in tv.Nodes)
				if (node.Text == name)
					tv.SelectedNode = node;
			Assert.Equal(name, tv.SelectedNode.Text);
		}

		// ---- answers to modal windows ----

		private static Action<Form> Press(string text)
		{
			return delegate (Form f)
			{
				// Searches the whole control tree, parents first, and clicks the first visible
				// button whose text matches once the mnemonic ampersands are removed, so "&Yes"
				// matches "Yes".
				foreach (Control c in All(f))
					if (c is Button && c.Text.Replace("&", "") == text && c.Visible)
					{
						((Button)c).PerformClick();
						return;
					}
				// The exception names the window's title, which shows which window got an
				// unexpected answer.
				throw new Exception("no button " + text + " on " + f.Text);
			};
		}

		/// <summary>Sets the dialog's text boxes / combos in tab order (null = leave), then OK.</summary>
		private static Action<Form> Fill(params string[] values)
		{
			return delegate (Form f)
			{
				int i = 0;
				// Values are matched to TextBoxes and ComboBoxes in the order All yields them.
				// Every such control uses up one value, even when it is left alone through a null.
				// Extra values are ignored, and controls past the end are left alone. For example,
				// Fill("Speed", null, "DINT", "%MW1.20", "fast") sets the first box, skips the
				// second, then sets the type, the address and the comment.
				foreach (Control c in All(f))
				{
					if (!(c is TextBox || c is ComboBox))
						continue;
					if (i < values.Length && values[i] != null)
					{
						// A DropDownList combo can only change through SelectedItem, and that
						// needs an item equal to the string; any other control takes the value as
						// its Text.
						if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDownList)
							((ComboBox)c).SelectedItem = values[i];
						else
							c.Text = values[i];
					}
					i++;
				}
				// OK is pressed through Press, so a dialog with no visible OK button throws.
				Press("OK")(f);
			};
		}

		private static IEnumerable<Control> All(Control parent)
		{
			// Pre-order recursion: each control comes before its children, and its children come
			// before its next sibling.
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control d in All(c))
					yield return d;
			}
		}

		// ---- the job ----

		[Fact]
		public void ListsTheSlotsVariablesByWorksheet()
		{
			Open();
			Assert.Equal("Line1", Get<TextBox>("tbVarFileName").Text);
			Assert.Equal(new[] { "Counter", "Lamp", "Motor1", "Setpoint", "Start", "Stop", "Temperatures" }, Show(0));
			Assert.Equal(new[] { "AlarmCode" }, Show(0, 1));
			Assert.Equal(new[] { "Motor" }, Show(1));
			Assert.Equal(new[] { "Temps" }, Show(2));
			// Worksheets are listed as their dotted paths.
			Assert.Equal(new[] { "Cfg.Res.Main", "Res.Alarm" }, Show(3));
		}

		private VAREntry Var(string name)
		{
			// Reads the loaded VAR file, not the form's working list, so after SaveAndReopen it
			// shows what was saved; a missing name throws.
			foreach (VAREntry e in m_List.m_VARFile.m_VAREntryList)
				if (e.m_strVarName == name)
					return e;
			throw new Exception("no variable " + name);
		}

		/// <summary>OK on the list, answering Yes to "save?", then stores the slot as the host does.</summary>
		private void SaveAndReopen()
		{
			// The only answer is Yes to the save question, so a failed save that shows any further
			// window fails the Click.
			Click("btOK", Press("Yes"));
			Assert.Equal(DialogResult.OK, m_List.DialogResult);
			// Reopening reads slot 1's model name, so the name the list ended with, possibly
			// renamed, is stored before the EXT file is written.
			m_Ext.SetModelName(1, m_List.m_strVARFileName);
			m_Ext.SaveEXTFile();
			Open();
		}

		[Fact]
		public void VariablesAreAddedEditedDeletedAndSaved()
		{
			Open();
			// an empty name is refused: a message, the editor stays open until Cancel
			Click("btAdd", Fill("", null, "INT", "%MW1.20"), Press("OK"), Press("Cancel"));
			// so is a name that the worksheet has (ignoring case) and an address the type cannot take
			Click("btAdd", Fill("lamp", null, "INT", "%MW1.20"), Press("OK"), Press("Cancel"));
			// %IX1.2 is the address the INT type cannot take, so this editor is refused as well.
			Click("btAdd", Fill("Speed", null, "INT", "%IX1.2"), Press("OK"), Press("Cancel"));
			// Still seven names: none of the three refused variables was added.
			Assert.Equal(7, Show(0).Length);

			// The fifth value fills the comment, which is checked after the reload.
			Click("btAdd", Fill("Speed", null, "DINT", "%MW1.20", "fast"));
			Select("Speed");
			// Moving Speed2 to worksheet Res.Alarm is why it is listed under worksheet index 1
			// below.
			Click("btEditVar", Fill("Speed2", "Res.Alarm", "INT", "%MW1.22", null));
			Select("Lamp");
			Click("btDelete", Press("Yes"));
			Assert.Equal(new[] { "Counter", "Motor1", "Setpoint", "Start", "Stop", "Temperatures" }, Show(0));
			Assert.Equal(new[] { "AlarmCode", "Speed2" }, Show(0, 1));

			SaveAndReopen();
			Assert.Equal(new[] { "AlarmCode", "Speed2" }, Show(0, 1));
			VAREntry speed = Var("Speed2");
			// Type index 1 is what an INT variable gets; the imported INT Setpoint in the CSV test
			// is expected to have the same index.
			Assert.Equal(1, speed.m_usDataType);
			// The address keeps only the last number of %MW1.22.
			Assert.Equal(22u, speed.m_ulAddress);
			Assert.Equal(6, speed.m_ucDeviceType);
			Assert.Equal("fast", speed.m_strComment);
			Assert.Equal(0, Var("Start").m_ucBitPosition);
			Assert.Equal(1, Var("Stop").m_ucBitPosition);
			Assert.Equal("Start button", Var("Start").m_strComment);
			// Eight entries: the original 7 + 1 = 8, plus Speed2, minus the deleted Lamp.
			Assert.Equal(8, m_List.m_VARFile.m_VAREntryCount);
		}

		private static Action<Form> Structure(string name, params string[] members)
		{
			// Every TextBox gets the name unless it is null, which keeps an edited type's name.
			// Every DataGridView gets one row appended per name/type pair, so members must hold
			// pairs. Rows are appended and never replaced, so editing Spare with ("b", "DINT")
			// gives it two members.
			return delegate (Form f)
			{
				foreach (Control c in All(f))
				{
					if (c is TextBox && name != null)
						c.Text = name;
					if (c is DataGridView)
						for (int i = 0; i < members.Length; i += 2)
							((DataGridView)c).Rows.Add(members[i], members[i + 1]);
				}
				Press("OK")(f);
			};
		}

		[Fact]
		public void TypesAndWorksheetsAreAddedEditedAndDeleted()
		{
			Open();
			Show(1);
			Click("btAdd", Structure("Spare", "a", "INT"));
			Click("btAdd", Structure("Pair", "x", "INT", "y", "BOOL"));
			Assert.Equal(new[] { "Motor", "Spare", "Pair" }, Show(1));
			// a type in use is refused
			Select("Motor");
			// Motor is in use, so the delete is refused with a message that is answered with OK.
			Click("btDelete", Press("OK"));
			Select("Spare");
			Click("btEditVar", Structure(null, "b", "DINT"));
			// Index 15 is Spare: Motor sits at 13, the array Temps at 14, and Spare and Pair were
			// added after them.
			Assert.Equal(2, m_List.m_VARFile.m_stDataTypeList[15].m_stSubItems.Length);

			Show(2);
			// The array dialog takes the name, the lower bound, the upper bound and the element
			// type, so Pairs spans 1..4.
			Click("btAdd", Fill("Pairs", "1", "4", "Pair"));
			Select("Temps");
			// Temps becomes -5..14, which holds 14 - (-5) + 1 = 20 elements, as checked after the
			// reload.
			Click("btEditVar", Fill(null, "-5", "14", null));
			Assert.Equal(new[] { "Temps", "Pairs" }, Show(2));

			// a variable of the last type, then the unused "Spare" goes: later types move down
			Show(0);
			Click("btAdd", Fill("P", null, "Pairs", "%MW1.500"));
			Show(1);
			Select("Spare");
			Click("btDelete", Press("Yes"));
			Assert.Equal(new[] { "Motor", "Pair" }, Show(1));
			// Reads the form's own working entries, where P's type index has to follow Pairs when
			// it moves from 17 down to 16.
			foreach (VAREntry e in Get<VAREntry[]>("m_MyVAREntryList"))
				if (e.m_strVarName == "P")
					Assert.Equal("Pairs", m_List.m_VARFile.m_stDataTypeList[e.m_usDataType].m_strName);

			Show(3);
			// An empty first field and "Res", "Aux" produce the worksheet Res.Aux.
			Click("btAdd", Fill("", "Res", "Aux"));
			Select("Res.Alarm");
			Click("btEditVar", Fill("Cfg", null, "Alarms"));
			// Adding Res.Aux a second time is refused, so the editor's OK brings a message and
			// then Cancel.
			Click("btAdd", Fill("", "Res", "Aux"), Press("OK"), Press("Cancel"));
			Select("Cfg.Res.Main");
			// in use: asked twice, its variables go with it
			Click("btDelete", Press("Yes"), Press("Yes"));
			Assert.Equal(new[] { "Cfg.Res.Alarms", "Res.Aux" }, Show(3));
			// With Cfg.Res.Main gone, worksheet index 0 is now Cfg.Res.Alarms, which holds only
			// AlarmCode.
			Assert.Equal(new[] { "AlarmCode" }, Show(0));

			SaveAndReopen();
			Assert.Equal(new[] { "Cfg.Res.Alarms", "Res.Aux" }, Show(3));
			Assert.Equal(new[] { "Temps", "Pairs" }, Show(2));
			Assert.Equal(new[] { "AlarmCode" }, Show(0));
			VARDataType[] types = m_List.m_VARFile.m_stDataTypeList;
			Assert.Equal(-5, types[14].m_sSubItemsInfo);
			Assert.Equal(20, types[14].m_usArraySize);
			// After Spare was deleted, Pairs sits at index 16, and its element type index has to
			// point at Pair.
			Assert.Equal("Pair", types[types[16].m_usArrayType].m_strName);
			Assert.Equal(4, types[16].m_usArraySize);
		}

		/// <summary>Imports a file as the Import button's file dialog does on OK.</summary>
		private void Import(string name, string text, params Action<Form>[] answers)
		{
			string file = Path.Combine(m_Dir, name);
			// The file is written in code page 932 so that the CSV test's non-ASCII comment must
			// survive the read.
			File.WriteAllText(file, text, System.Text.Encoding.GetEncoding(932));
			Get<OpenFileDialog>("ImportFileDialog").FileName = file;
			using (Answers a = new Answers(answers))
			{
				// The private FileOk handler is invoked directly with a null sender and a fresh
				// CancelEventArgs, so no real file dialog opens.
				m_List.GetType().GetMethod("ImportFileDialog_FileOk", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(m_List, new object[] { null, new System.ComponentModel.CancelEventArgs() });
				a.Check(" | " + string.Join(" / ", Log()));
			}
		}

		private string[] Log()
		{
			// The failure log is an ArrayList of strings; the typed ToArray throws if it ever
			// holds anything else.
			return (string[])Get<System.Collections.ArrayList>("m_FailedVariablesLog").ToArray(typeof(string));
		}

		[Fact]
		public void CsvImportAddsOverwritesAndLogsFailures()
		{
			Open();
			Import("vars.csv",
				"Variable,POU/Worksheet,Datatype,I/O Address,Comment,Blocktype\r\n" +
				"Valve,C\\Cfg\\R\\Res\\Main.VB,BOOL,%QX0.3,\"弁, 開\",VAR_GLOBAL\r\n" +
				"Setpoint,C\\Cfg\\R\\Res\\Main.VB,INT,%MW10,new,VAR_GLOBAL\r\n" +
				"Level,POE\\Res\\Alarm.VB,DINT,%MD1.30,,VAR_GLOBAL\r\n" +
				"Bad,POE\\Res\\Alarm.VB,INT,%MW9.5,,VAR_GLOBAL\r\n" +
				"Odd,POE\\Res\\Alarm.VB,INT,%MW1.2.3.4,,VAR_GLOBAL\r\n" +
				"Nope,POE\\Res\\Alarm.VB,NOTYPE,%MW1.8,,VAR_GLOBAL\r\n" +
				"Ext,POE\\Res\\Alarm.VB,INT,%MW1.9,,VAR_EXTERNAL\r\n" +
				"\r\n" +
				"Lamp,C\\Cfg\\R\\Res\\Main.VB,BOOL,%QX0.7,,VAR_GLOBAL\r\n",
				Press("Yes"),                 // import comments
				Press("Yes"),                 // overwrite Setpoint
				Press("No"),                  // Lamp: no, and no more asking
				Press("No"));                 // 3 imported, 3 failed: no log file
			// Only these three rows are logged: the VAR_EXTERNAL row and the blank line add no log
			// entry.
			Assert.Equal(new[] { "Bad:invalid I/O address", "Odd:unsupported I/O address format", "Nope:unknown data type" }, Log());
			// The POE\Res\Alarm.VB path puts Level into worksheet Res.Alarm, which is index 1.
			Assert.Equal(new[] { "AlarmCode", "Level" }, Show(0, 1));
			Assert.Contains("Valve", Show(0));

			SaveAndReopen();
			Assert.Equal("弁, 開", Var("Valve").m_strComment);
			// %QX0.3 gives bit position 3.
			Assert.Equal(3, Var("Valve").m_ucBitPosition);
			Assert.Equal(2, Var("Valve").m_ucDeviceType);
			Assert.Equal(10u, Var("Setpoint").m_ulAddress);
			Assert.Equal(1, Var("Setpoint").m_usDataType);
			Assert.Equal("new", Var("Setpoint").m_strComment);
			Assert.Equal(30u, Var("Level").m_ulAddress);
			// Lamp keeps address 0 because its overwrite was declined, even though the CSV row
			// gives %QX0.7.
			Assert.Equal(0u, Var("Lamp").m_ulAddress);
			// Still two worksheets: the imported paths only map to worksheets that already exist.
			Assert.Equal(2, m_List.m_VARFile.m_WorkSheetCount);
		}

		[Fact]
		public void CsvImportWithoutTheRequiredColumnsImportsNothing()
		{
			Open();
			// The POU/Worksheet and Blocktype columns are missing, so the only window is a message
			// answered with OK, and the list stays unchanged.
			Import("vars.csv", "Variable,Datatype,I/O Address,Comment\r\nX,INT,%MW1.1,\r\n", Press("OK"));
			Assert.False(m_List.IsFileChanged());
		}

		[Fact]
		public void IecImportAddsStructuresAndArrays()
		{
			Open();
			Import("types.iec",
				"TYPE\r\n" +
				"  Point : STRUCT\r\n" +
				"    x : INT;\r\n" +
				"    y : DINT;\r\n" +
				"  END_STRUCT;\r\n" +
				"  Line : ARRAY [1..2] OF Point;\r\n" +
				"  Temps : ARRAY [1..5] OF INT;\r\n" +
				"  Loop : ARRAY [0..1] OF Loop;\r\n" +
				"END_TYPE\r\n",
				Press("No"));                 // 2 imported, 2 failed: no log file
			// Temps already exists and a variable uses it; Loop is an array of itself, so its
			// element type is unknown.
			Assert.Equal(new[] { "Temps:the type is used by a variable", "Loop:Unknown data type." }, Log());
			Assert.Equal(new[] { "Motor", "Point" }, Show(1));
			Assert.Equal(new[] { "Temps", "Line" }, Show(2));

			// an unused type again: asked before it is overwritten
			Import("again.iec", "TYPE\r\n  Line : ARRAY [1..3] OF Point;\r\nEND_TYPE\r\n", Press("No"), Press("OK"));
			// The first answer, No, declines the overwrite, so Line keeps 2 elements of the 3-word
			// Point (x INT, y DINT), which gives 2 × 3 = 6 words.
			Assert.Equal(6, m_List.m_VARFile.m_stDataTypeList[16].m_usDataTypeSize);
			Import("again.iec", "TYPE\r\n  Line : ARRAY [1..3] OF Point;\r\nEND_TYPE\r\n", Press("Yes"), Press("OK"));
			SaveAndReopen();
			VARDataType[] types = m_List.m_VARFile.m_stDataTypeList;
			Assert.Equal("Point", types[15].m_strName);
			Assert.Equal(2, types[15].m_stSubItems[1].m_usDataType);
			Assert.Equal(3, types[16].m_usArraySize);
			// After the overwrite, Line holds 3 × 3 = 9 words.
			Assert.Equal(9, types[16].m_usDataTypeSize);

			// an array of a 3-word structure as a member is laid out and counted; a standard type
			// is not overwritten
			Import("holder.iec",
				"TYPE\r\n  Holder : STRUCT\r\n    a : INT;\r\n    l : Line;\r\n  END_STRUCT;\r\n" +
				"  TIME_OF_DAY : ARRAY [0..1] OF INT;\r\nEND_TYPE\r\n",
				Press("Yes"), Press("No"));    // overwrite TIME_OF_DAY; 1 imported, 1 failed
			Assert.StartsWith("TIME_OF_DAY:The name is not valid", Assert.Single(Log()));
			types = m_List.m_VARFile.m_stDataTypeList;
			// TIME_OF_DAY, at index 11, stays a non-array type even though Yes was answered,
			// because the log reports its name as not valid.
			Assert.Equal(0, types[11].m_usArraySize);
			Assert.Equal(10, types[17].m_usDataTypeSize);
			// Holder is 1 + 9 = 10 words; the 9-word Line member l is placed at word 0 and the INT
			// a after it, at word 9.
			Assert.Equal(9, types[17].m_stSubItems[0].m_usWordOffset);
			Assert.Equal(0, types[17].m_stSubItems[1].m_usWordOffset);
		}

		[Fact]
		public void RenameRules()
		{
			Open();
			// Slot 2 gets the name "Other" and a reference, so "OTHER" collides with it when case
			// is ignored.
			m_Ext.SetModelName(2, "Other");
			m_Ext.AddRefModel(2);
			TextBox name = Get<TextBox>("tbVarFileName");
			// 1 to 32 characters, no outer spaces, not the name of another slot (ignoring case)
			foreach (string bad in new[] { "", " Line2", "Line2 ", new string('a', 33), "OTHER" })
			{
				name.Text = bad;
				// Each bad name brings a message answered with OK, and the form stays open
				// (DialogResult None) with nothing marked changed.
				Click("btOK", Press("OK"));
				Assert.Equal(DialogResult.None, m_List.DialogResult);
			}
			Assert.False(m_List.IsFileChanged());
			// 32 characters is the longest name accepted.
			name.Text = new string('a', 32);
			Click("btOK", Press("Yes"));
			Assert.Equal(DialogResult.OK, m_List.DialogResult);
			Assert.Equal(-2, m_List.GetFileChanged());
			Assert.Equal(new string('a', 32), m_List.m_strVARFileName);
		}

		[Fact]
		public void VarNameRules()
		{
			// The width limit counts '変' as two and 'ｱ' or 'a' as one, as these cases show: 15 × 2
			// = 30 passes and 16 × 2 = 32 fails. A name must start with a letter, cannot end with
			// an underscore or hold two in a row, and cannot hold '-', a space or '.'.
			foreach (string good in new[] { "Motor_1", "a", "変数", new string('a', 30), new string('変', 15), new string('ｱ', 30) })
				Assert.True(VARFile.IsValidVarName(good), good);
			foreach (string bad in new[] { "", "1a", "a__b", "a_", "_", "a-b", "a b", "a.b", new string('a', 31), new string('変', 16) })
				Assert.False(VARFile.IsValidVarName(bad), bad);
			// Worksheet names use the smaller VAR_WORKSHEET_NAME_MAX limit: 24 characters pass and
			// 25 fail.
			Assert.True(VARFile.IsValidVarName(new string('a', 24), VARFile.VAR_WORKSHEET_NAME_MAX));
			Assert.False(VARFile.IsValidVarName(new string('a', 25), VARFile.VAR_WORKSHEET_NAME_MAX));
		}

		[Fact]
		public void SaveIsRefusedWhenTheExtFileWouldOutgrowItsLimit()
		{
			Open();
			byte[] before;
			m_Ext.GetExtFileData(1, out before);
			// The limit is set to the slot's current size, so any growth, such as the variable
			// added next, goes over it.
			m_Ext.m_ulMaxEXTFileSize = (uint)before.Length;
			Click("btAdd", Fill("Speed", null, "INT", "%MW1.20"));
			// Yes to the save question, then OK to the size message; the slot bytes must then
			// match the earlier snapshot.
			Click("btOK", Press("Yes"), Press("OK"));
			Assert.Equal(DialogResult.None, m_List.DialogResult);
			byte[] after;
			m_Ext.GetExtFileData(1, out after);
			Assert.Equal(before, after);

			m_Ext.m_ulMaxEXTFileSize = (uint)before.Length + 32;
			Click("btOK", Press("Yes"));
			Assert.Equal(DialogResult.OK, m_List.DialogResult);
			m_Ext.GetExtFileData(1, out after);
			// With 32 more bytes allowed, the save succeeds and the slot grows by exactly 32 bytes
			// for the one added INT variable.
			Assert.Equal(before.Length + 32, after.Length);
		}

		[Fact]
		public void DeletingATypeRenumbersTheTypesAfterIt()
		{
			Open();
			VARFile v = m_List.m_VARFile;
			bool modified;
			int index;
			string error;
			// The first argument picks the layout: false takes a structure's name and member/type
			// pairs, true takes an array's name, bounds and element type. The four types land at
			// indexes 15 to 18.
			Assert.True(v.AddDataType(false, new[] { "Spare", "a", "INT" }, out modified, out index, false, out error));
			Assert.True(v.AddDataType(false, new[] { "Pair", "x", "INT" }, out modified, out index, false, out error));
			Assert.True(v.AddDataType(true, new[] { "Pairs", "0", "1", "Pair" }, out modified, out index, false, out error));
			Assert.True(v.AddDataType(false, new[] { "Holder", "p", "Pair", "q", "Pairs" }, out modified, out index, false, out error));
			// Index 3 lies among the standard types, and deleting it is expected to fail.
			Assert.False(v.DeleteDataType(3));
			Assert.True(v.DeleteDataType(15));
			// 19 types less the deleted Spare leaves 18; the name table, the array's element index
			// and Holder's member indexes all have to move down by one.
			Assert.Equal(18, v.m_DataTypeCount);
			Assert.Equal(16, (int)v.m_TblDataTypes["Pairs"]);
			Assert.Equal("Pair", v.m_stDataTypeList[v.m_stDataTypeList[16].m_usArrayType].m_strName);
			Assert.Equal("Pair", v.m_stDataTypeList[v.m_stDataTypeList[17].m_stSubItems[0].m_usDataType].m_strName);
			Assert.Equal("Pairs", v.m_stDataTypeList[v.m_stDataTypeList[17].m_stSubItems[1].m_usDataType].m_strName);
			// Types before the deleted index, such as Motor at 13, keep their places.
			Assert.Equal("Motor", v.m_stDataTypeList[13].m_strName);
		}
	}
}
