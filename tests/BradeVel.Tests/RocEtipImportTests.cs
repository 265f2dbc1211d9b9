/*
 * Runs the ROC_ETIP tag list's import and export code on copies of the sample files in
 * examples/tagdata. Each test opens a list over a fresh tag data set, using LoadExt, NewSet and
 * ShowList from RocEtipSetup. It imports through the list's private ImportFile or its Import
 * button handler, and answers message boxes and dialogs through Dialogs, which also asserts which
 * kind of window each answer meets. Results are read back as "scope name type" strings through
 * Tags, as tree rows through Rows, and as the message texts returned by Check. The exports are
 * read back by importing them into a second list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BradeVel.Drivers;
using BradeVel.Drivers.ROC_ETIP;
using Microsoft.Win32;
using Xunit;

namespace BradeVel.Tests
{
	/// <summary>
	/// ROC_ETIP (006) tag list imports and exports: the sample files of examples/tagdata imported
	/// by the tag list's own import code (the L5K reader; CSV files through GetShortPathName and the
	/// ODBC text driver, both stand-ins of stubs/), its two CSV exports and the import log. Message
	/// boxes and dialogs are answered in the order given to Dialogs.
	/// </summary>
	public class RocEtipImportTests : RocEtipSetup
	{
		/// <summary>A copy, in the temp folder, of a sample file of examples/tagdata (the log is written beside it).</summary>
		private string Sample(string name)
		{
			// Finds the repository root by walking up to the folder holding BradeVel.sln, as
			// PrivatoTests does.
			string dir = Path.GetDirectoryName(new Uri(typeof(RocEtipImportTests).Assembly.CodeBase).LocalPath);
			while (!File.Exists(Path.Combine(dir, "BradeVel.sln")))
				dir = Path.GetDirectoryName(dir);
			string copy = Path.Combine(m_Dir, name);
			// The copy overwrites any earlier one, so a test can call Sample again after
			// truncating its copy; the import log is later read from the same folder.
			File.Copy(Path.Combine(Path.Combine(Path.Combine(dir, "examples"), "tagdata"), name), copy, true);
			return copy;
		}

		/// <summary>
		/// The tag list on a new tag data set of controller version 16 (as the machine page's New
		/// makes it), or on a set filled by fill, shown as the page shows it.
		/// </summary>
		private IOIEntryList OpenList(Action<DriverStorage> fill = null)
		{
			EXTFile ext = LoadExt();
			DriverStorage ds = NewSet(ext);
			if (fill != null)
			{
				// A filled set is saved into the EXT file before the list is shown, so the list
				// opens over stored data.
				fill(ds);
				Assert.True(ds.Save(ext));
			}
			return ShowList(ext, ds.Model, ds.Name, fill == null);
		}

		/// <summary>A set holding Motor with one member and the controller tags Pump1 (INT), Extra (DINT) and Mixer (Motor).</summary>
		private static void Older(DriverStorage ds)
		{
			// Motor is given only one member here, so the L5K import's four-member Motor counts as
			// a changed structure, and Pump1 as INT differs from the file's DINT.
			Assert.Equal(DATATYPE_ERR.VALID, ds.AddDataType(new ArrayList(new[] { "Motor", "Speed", "REAL" }), new Hashtable()));
			foreach (string[] t in new[] { new[] { "Pump1", "INT" }, new[] { "Extra", "DINT" }, new[] { "Mixer", "Motor" } })
				Tag(ds, t[0], t[1], 0);
		}

		// ---- the list's own members ----

		/// <summary>ImportFile: what the Import button runs on the chosen file, range and controller-only option.</summary>
		private static bool Import(IOIEntryList list, string file, IMPORT_DATA_RANGE range, bool bControllerOnly)
		{
			// Run invokes the private method by reflection; its result comes back as an object and
			// is unboxed to bool.
			return (bool)Run(list, "ImportFile", file, range, bControllerOnly);
		}

		/// <summary>The set's tags in key order as "scope name[dims] type", " alias" added for an alias.</summary>
		private static string[] Tags(IOIEntryList list)
		{
			DriverStorage ds = Storage(list);
			// Scope 0 holds controller tags; 1 and 2 are the programs in the order Rows lists them
			// (Filling, then Capping).
			return Enumerable.Range(0, ds.TagCount).Select(i => ds.GetTag(i)).Select(t => t.ScopeIndex + " " + t.NameWithArray + " "
				+ ds.DataTypeName(t.DataType) + (t.IsAlias ? " alias" : "")).ToArray();
		}

		/// <summary>Answers the Import button's file dialog: file, range (0 all, 1 new, 2 existing), controller only; OK.</summary>
		private static Action<Form> ChooseFile(string file, int range, bool bControllerOnly)
		{
			return f =>
			{
				// Single throws unless the dialog holds exactly one TextBox, one panel, one
				// ComboBox and CheckBox in that panel, and one OK button.
				f.Controls.OfType<TextBox>().Single().Text = file;
				OFDPanelEx panel = f.Controls.OfType<OFDPanelEx>().Single();
				panel.Controls.OfType<ComboBox>().Single().SelectedIndex = range;
				panel.Controls.OfType<CheckBox>().Single().Checked = bControllerOnly;
				f.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
			};
		}

		/// <summary>Presses Save in a save file dialog, keeping the file name it offers.</summary>
		private static readonly Action<Form> PressSave = f => f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();

		/// <summary>
		/// The summary ends with this question only when the list offers to save a log; a summary
		/// with no failures, answered with OK, lacks it.
		/// </summary>
		private const string ASK_LOG = "Save a log of the import?";

		/// <summary>
		/// Answers the modal windows in the order given: a DialogResult answers a message box, an
		/// Action&lt;Form&gt; any other window.
		/// </summary>
		private static Answers Dialogs(params object[] answers)
		{
			// A DialogResult answer requires message text and sets the window's DialogResult,
			// which closes the modal box; any other answer requires a window with no message text.
			return new Answers(answers.Select(a => a is DialogResult
				? (Action<Form>)(f => { Assert.NotNull(Answers.MessageText(f)); f.DialogResult = (DialogResult)a; })
				: f => { Assert.Null(Answers.MessageText(f)); ((Action<Form>)a)(f); }).ToArray());
		}

		// ---- the jobs ----

		[Fact]
		public void L5kSampleImportsItsStructuresModulesAndTagsOfEveryScope()
		{
			IOIEntryList list = OpenList();
			string file = Sample("Line1.L5K");
			List<string> messages;
			using (Answers d = Dialogs(ChooseFile(file, 0, false), DialogResult.No))
			{
				// The button handler opens the file dialog answered by ChooseFile, then the
				// summary, where No declines the log.
				Call(list, "btImport_Click");
				messages = d.Check();
			}
			Assert.Equal(new[] { "Imported:\r\n\t2 structures\r\n\t24 tags\r\n\t4 aliases\r\n\t6 modules\r\n\r\n"
				+ "Not imported:\r\n\t1 tags\r\n\t1 aliases\r\n\t1 modules\r\n\r\n" + ASK_LOG }, messages);
			Assert.Equal(IOI_CHANGED_VALUE.CHANGED, list.Changed);
			Assert.Equal("Line1", Get<TextBox>(list, "txtName").Text);
			// 28 entries: 24 tags and 4 aliases. Modules appear as tags whose type names carry the
			// module layout.
			Assert.Equal(new[] { "0 Belt Conveyor", "0 BeltSpeed REAL alias", "0 Delay TIMER", "0 Level REAL", "0 LineSpeed REAL alias",
				"0 Local:1:C AB:1756_DI:C:0", "0 Local:1:I AB:1756_DI:I:0", "0 Local:2:C AB:1756_DO:C:0", "0 Local:2:I AB:1756_DO:I:0",
				"0 Local:2:O AB:1756_DO:O:0", "0 Pump1 DINT", "0 Pump1Run BOOL alias", "0 Pump2 DINT", "0 Recipe[10] INT", "0 Remote:3:C AB:1771_IBD:C:0",
				"0 Remote:3:I AB:1771_ASB_IBD:I:0", "0 Remote:I AB:1771_ASB_8Slot:I:0", "0 Remote:O AB:1771_ASB_8Slot:O:0", "0 Scanner:I AB:1756_DNB_124Bytes:I:0",
				"0 Scanner:O AB:1756_DNB_124Bytes:O:0", "0 Scanner:S AB:1756_DNB_4Bytes:S:0", "0 Total LINT_TC", "1 Filler Motor", "1 Step DINT",
				"1 TankLevel REAL alias", "1 Valves[32] BOOL", "2 Step INT", "2 Torque[4] REAL" }, Tags(list));
			// Each scope header is followed by its tags indented by four spaces; program scopes
			// show as "PRG:" plus the program name.
			Assert.Equal(new[] { "Controller", "    Belt", "    BeltSpeed", "    Delay", "    Level", "    LineSpeed", "    Local:1:C", "    Local:1:I",
				"    Local:2:C", "    Local:2:I", "    Local:2:O", "    Pump1", "    Pump1Run", "    Pump2", "    Recipe[10]", "    Remote:3:C",
				"    Remote:3:I", "    Remote:I", "    Remote:O", "    Scanner:I", "    Scanner:O", "    Scanner:S", "    Total", "PRG:Filling", "    Filler",
				"    Step", "    TankLevel", "    Valves[32]", "PRG:Capping", "    Step", "    Torque[4]" }, Rows(list));

			// A ';' or ')' inside a description no longer joins a member or tag to the next line.
			Assert.Equal("Speed:REAL,Current:REAL,Running:BOOL,Fault:BOOL", Members(list, "Motor"));
			Assert.Equal("Drive:Motor,Count:INT,Stops:DINT[8]", Members(list, "Conveyor"));
			// The radio is checked and its click handler is run by hand, which switches the tree
			// to data types.
			Get<RadioButton>(list, "radioDataType").Checked = true;
			Call(list, "radioDataType_Click");
			Assert.Subset(new HashSet<string>(Rows(list)), new HashSet<string> { "Conveyor", "Motor", "TIMER", "AB:1756_DO:C:0" });
		}

		[Fact]
		public void CsvOfTheControllerToolImportsTagsAndAliasesThroughTheOdbcTextDriver()
		{
			IOIEntryList list = OpenList();
			List<string> messages;
			using (Answers d = Dialogs(DialogResult.No))
			{
				Assert.True(Import(list, Sample("Line1-tags.csv"), IMPORT_DATA_RANGE.ALL, false));
				messages = d.Check();
			}
			// 10 tags and 3 aliases give the 13 entries below; the failed tag is absent.
			Assert.Equal(new[] { "Imported:\r\n\t10 tags\r\n\t3 aliases\r\n\r\nNot imported:\r\n\t1 tags\r\n\r\n" + ASK_LOG }, messages);
			Assert.Equal(new[] { "0 Delay TIMER", "0 Level REAL", "0 LineSpeed REAL alias", "0 Pump1 DINT", "0 Pump1Run BOOL alias", "0 Pump2 DINT",
				"0 Recipe[10] INT", "0 Total LINT_TC", "1 Step DINT", "1 TankLevel REAL alias", "1 Valves[32] BOOL", "2 Step INT", "2 Torque[4] REAL" }, Tags(list));
			Assert.Equal(new[] { "Controller", "    Delay", "    Level", "    LineSpeed", "    Pump1", "    Pump1Run", "    Pump2", "    Recipe[10]", "    Total",
				"PRG:Filling", "    Step", "    TankLevel", "    Valves[32]", "PRG:Capping", "    Step", "    Torque[4]" }, Rows(list));
			// A CSV file gives the set its name from the file name without the extension.
			Assert.Equal("Line1-tags", Get<TextBox>(list, "txtName").Text);
		}

		[Fact]
		public void CsvOfTheDriversOwnLayoutImportsStructuresTagsAndAliases()
		{
			IOIEntryList list = OpenList();
			List<string> messages;
			using (Answers d = Dialogs(DialogResult.OK))
			{
				Assert.True(Import(list, Sample("Line1-data.csv"), IMPORT_DATA_RANGE.ALL, false));
				messages = d.Check();
			}
			// With nothing failed there is no log question, so the summary is answered with OK.
			Assert.Equal(new[] { "Imported:\r\n\t2 structures\r\n\t14 tags\r\n\r\n" }, messages);
			// These 14 entries include three aliases, so this layout's "14 tags" counts aliases
			// among the tags.
			Assert.Equal(new[] { "0 Belt Conveyor", "0 BeltSpeed REAL alias", "0 Delay TIMER", "0 Level REAL", "0 Pump1 DINT", "0 Pump1Run BOOL alias",
				"0 Recipe[10] INT", "0 Total LINT_TC", "1 Filler Motor", "1 Step DINT", "1 TankLevel REAL alias", "1 Valves[32] BOOL", "2 Step INT",
				"2 Torque[4] REAL" }, Tags(list));
			Assert.Equal("Drive:Motor,Count:INT,Stops:DINT[8]", Members(list, "Conveyor"));
			Assert.Equal("Speed:REAL,Current:REAL,Running:BOOL,Fault:BOOL", Members(list, "Motor"));
		}

		[Fact]
		public void ExportedCsvFilesOfBothLayoutsImportAgainWithTheSameTags()
		{
			IOIEntryList source = OpenList();
			using (Answers d = Dialogs(DialogResult.No))
			{
				Assert.True(Import(source, Sample("Line1.L5K"), IMPORT_DATA_RANGE.ALL, false));
				d.Check();
			}
			string own = Path.Combine(m_Dir, "own.csv"), tool = Path.Combine(m_Dir, "tool.csv");
			Run(source, "exportProEXCSV", own);
			Run(source, "exportRSLogix5KCSV", tool);
			// Both exports carry remark lines with the machine's registered owner and
			// organization, read here from the same registry values.
			RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
			foreach (string file in new[] { own, tool })
			{
				string[] lines = File.ReadAllLines(file);
				Assert.Contains("remark,\"Owner = " + key.GetValue("RegisteredOwner") + "\"", lines);
				Assert.Contains("remark,\"Company = " + key.GetValue("RegisteredOrganization") + "\"", lines);
			}
			Assert.Contains("ENTRY,Conveyor,Stops,DINT[8]", File.ReadAllLines(own));
			Assert.Contains("TAG,Filling,Valves,\"\",\"BOOL[32]\",\"\",\"\"", File.ReadAllLines(tool));

			// The driver's own layout keeps structures and aliases, so the reimport must match the
			// source exactly.
			IOIEntryList copy = OpenList();
			using (Answers d = Dialogs(DialogResult.OK))
			{
				Assert.True(Import(copy, own, IMPORT_DATA_RANGE.ALL, false));
				d.Check();
			}
			Assert.Equal(Tags(source), Tags(copy));
			Assert.Equal(Members(source, "Motor"), Members(copy, "Motor"));
			Assert.Equal(Members(source, "Conveyor"), Members(copy, "Conveyor"));

			// The controller tool's layout holds no aliases and no structures: tags of structures fail.
			copy = OpenList();
			List<string> messages;
			using (Answers d = Dialogs(DialogResult.No))
			{
				Assert.True(Import(copy, tool, IMPORT_DATA_RANGE.ALL, false));
				messages = d.Check();
			}
			// Seven failures, one for each tag typed by a structure or a module layout, match "7
			// tags" in the summary; aliases are removed before comparing.
			string[] failed = { "0 Belt Conveyor", "0 Remote:I AB:1771_ASB_8Slot:I:0", "0 Remote:O AB:1771_ASB_8Slot:O:0", "0 Scanner:I AB:1756_DNB_124Bytes:I:0",
				"0 Scanner:O AB:1756_DNB_124Bytes:O:0", "0 Scanner:S AB:1756_DNB_4Bytes:S:0", "1 Filler Motor" };
			Assert.Equal(Tags(source).Where(t => !t.EndsWith(" alias")).Except(failed), Tags(copy));
			Assert.Contains("Not imported:\r\n\t7 tags", messages[0]);
		}

		[Fact]
		public void ImportLogListsTheFileTheSetAndWhatFailedOrChanged()
		{
			IOIEntryList list = OpenList(Older);
			string file = Sample("Line1.L5K");
			List<string> messages;
			// Yes asks for the log, and PressSave accepts the file name the save dialog offers,
			// which is Line1.log beside the sample copy.
			using (Answers d = Dialogs(DialogResult.Yes, PressSave))
			{
				Assert.True(Import(list, file, IMPORT_DATA_RANGE.ALL, false));
				messages = d.Check();
			}
			DriverStorage ds = Storage(list);
			uint size = ds.CalculateByteLength();
			string[] summary = ("Imported:\r\n\t2 structures\r\n\t24 tags\r\n\t4 aliases\r\n\t6 modules\r\n\r\nNot imported:\r\n\t1 tags\r\n\t1 aliases\r\n\t1 modules"
				+ "\r\n\r\nChanged:\r\n\t1 structures\r\n\t2 tags and aliases\r\n\r\n").Split(new[] { "\r\n" }, StringSplitOptions.None);
			Assert.Equal(string.Join("\r\n", summary) + ASK_LOG, messages[0]);
			// Sizes over 1024 bytes are logged in whole KB by integer division, for example 3000
			// bytes gives "2 KB"; smaller sizes are logged in bytes.
			Assert.Equal(new[] { "Imported file:", "\t" + file, "", "Tag data:", size > 1024 ? "\tSize: " + size / 1024 + " KB" : "\tSize: " + size + " bytes",
				"\tTag elements: " + ds.GetTagCount(), "" }
				.Concat(summary)
				.Concat(new[] { "Tags not imported:", "", "\tScope Controller", "\t\tLoop1 - PID", "",
					"Aliases not imported:", "", "\tScope Controller", "\t\tSetpoint - alias of Loop1.SP", "",
					"Modules not imported:", "\tScale - 1756-SCALE", "",
					"Changed structures:", "\tMotor", "",
					"Changed tags and aliases:", "", "\tScope Controller", "\t\tPump1", "\t\tMixer", "" }),
				File.ReadAllLines(Path.Combine(m_Dir, "Line1.log")));
		}

		// ---- the rules ----

		[Fact]
		public void L5kRangesAddOnlyNewOrReplaceOnlyExistingItemsAndControllerOnlySkipsPrograms()
		{
			string file = Sample("Line1.L5K");
			IOIEntryList list = OpenList(Older);
			using (Answers d = Dialogs(DialogResult.No))
			{
				Assert.True(Import(list, file, IMPORT_DATA_RANGE.NEW, false));
				d.Check();
			}
			// NEW leaves existing items alone, so Motor keeps its one member and Pump1 stays INT,
			// while new tags such as Pump2 and the program tags are added.
			Assert.Equal("Speed:REAL", Members(list, "Motor"));
			Assert.Subset(new HashSet<string>(Tags(list)), new HashSet<string> { "0 Pump1 INT", "0 Extra DINT", "0 Mixer Motor", "0 Pump2 DINT", "1 Filler Motor", "2 Step INT" });

			list = OpenList(Older);
			using (Answers d = Dialogs(DialogResult.No))
			{
				Assert.True(Import(list, file, IMPORT_DATA_RANGE.EXISTING, false));
				d.Check();
			}
			Assert.Equal("Speed:REAL,Current:REAL,Running:BOOL,Fault:BOOL", Members(list, "Motor"));
			// EXISTING only replaces what the set already holds, so Conveyor is never created and
			// only the three older tags remain.
			Assert.Null(Storage(list).GetDataType("Conveyor"));
			Assert.Equal(new[] { "0 Extra DINT", "0 Mixer Motor", "0 Pump1 DINT" }, Tags(list));

			list = OpenList();
			using (Answers d = Dialogs(DialogResult.No))
			{
				Assert.True(Import(list, file, IMPORT_DATA_RANGE.ALL, true));
				d.Check();
			}
			Assert.Equal(0, Storage(list).ScopeCount);
			// Controller-only drops both programs: 28 entries minus the 6 program tags gives 22,
			// all in scope 0.
			Assert.Equal(22, Tags(list).Count(t => t.StartsWith("0 ")));
			Assert.Equal(22, Tags(list).Length);
		}

		[Fact]
		public void L5kFileEndingInsideADeclarationKeepsWhatWasReadBeforeIt()
		{
			string file = Sample("Line1.L5K");
			string[] lines = File.ReadAllLines(file);
			// The copy is cut just after the line holding "Tank level", so the file ends inside a
			// declaration.
			File.WriteAllLines(file, lines.Take(Array.FindIndex(lines, l => l.Contains("\"Tank level\",")) + 1).ToArray());
			IOIEntryList list = OpenList();
			List<string> messages;
			using (Answers d = Dialogs(DialogResult.No))
			{
				Assert.True(Import(list, file, IMPORT_DATA_RANGE.ALL, false));
				messages = d.Check();
			}
			// What was read before the cut is kept: the summary reports 15 tags and lists no
			// aliases.
			Assert.StartsWith("Imported:\r\n\t2 structures\r\n\t15 tags\r\n\t6 modules\r\n", messages[0]);
			Assert.Contains("0 Level REAL", Tags(list));
		}

		[Fact]
		public void FilesWithoutAKnownVersionLineOrMissingAreRefused()
		{
			string csv = Path.Combine(m_Dir, "NoVersion.csv"), v2 = Path.Combine(m_Dir, "Version2.csv"), l5k = Path.Combine(m_Dir, "NoVersion.L5K");
			File.WriteAllText(csv, "remark,\"CSV-Import-Export\"\nremark,\"Owner = Sample\"\nTYPE,SCOPE,NAME,DATATYPE\nTAG,,Pump1,\"DINT\"\n");
			File.WriteAllText(v2, "remark,\"ROC_ETIP-CSV-Import-Export\"\nremark,\"Version = ROC_ETIP Format v2.00\"\nremark,\"PLCVersion = v16.00\"\nTAG,,Pump1,\"DINT\"\n");
			File.WriteAllText(l5k, "CONTROLLER Line1 (Major := 16)\n\tTAG\n\t\tPump1 : DINT (RADIX := Decimal) := 0;\n\tEND_TAG\nEND_CONTROLLER\n");
			IOIEntryList list = OpenList();
			List<string> messages;
			// Four OK answers, one for each message; the v2 file's question is answered with OK,
			// and that import returns false.
			using (Answers d = Dialogs(DialogResult.OK, DialogResult.OK, DialogResult.OK, DialogResult.OK))
			{
				Assert.False(Import(list, csv, IMPORT_DATA_RANGE.ALL, false));
				Assert.False(Import(list, v2, IMPORT_DATA_RANGE.ALL, false));
				Assert.True(Import(list, l5k, IMPORT_DATA_RANGE.ALL, false));
				Assert.False(Import(list, Path.Combine(m_Dir, "Missing.csv"), IMPORT_DATA_RANGE.ALL, false));
				messages = d.Check();
			}
			// The L5K import returns true, yet it reports that nothing was imported, and the list
			// stays empty.
			Assert.Equal(new[] { "The file has no version line; it is not a tag CSV file.",
				"The file's version is newer than this driver supports. Import it as controller version 16?", "Nothing was imported.",
				"The file " + Path.Combine(m_Dir, "Missing.csv") + " cannot be read." }, messages);
			Assert.Empty(Tags(list));
		}
	}
}
