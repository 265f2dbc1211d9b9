/*
 * Tests that drive the ROC_ETIP driver's Windows Forms page and dialogs as the host would, reading
 * and setting their private controls by reflection. RocEtipSetup gives each test its own temp
 * folder and points the API's extfile key at a file in it. It also has helpers to load that file,
 * make and fill a tag data set, and show the tag list non-modally. RocEtipTests opens the machine
 * LAN page or the tag list and presses buttons by calling their handlers. Each modal window that
 * comes up is handed to the next step given to Modal, and Answers.Check returns the message-box
 * texts for the asserts. A set must be saved into the EXT file before a page or list opened
 * afterwards can read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.Drivers;
using BradeVel.Drivers.ROC_ETIP;
using Xunit;
using DriverProperty = BradeVel.Drivers.ROC_ETIP.DriverProperty;

namespace BradeVel.Tests
{
	/// <summary>
	/// ROC_ETIP (006) as the host sets it up for both its test classes: the API of DriverTests
	/// holding the application's name and the path of the EXT file, in a temp folder of each
	/// test's own; the tag list on a tag data set of that file, shown (not modal) as the machine
	/// page shows it, with what it holds.
	/// </summary>
	public abstract class RocEtipSetup : DriverTests, IDisposable
	{
		/// <summary>
		/// The "N" format gives 32 hex digits with no hyphens, so each test gets a folder and an
		/// EXT file that no other test shares.
		/// </summary>
		protected readonly string m_Dir = Path.Combine(Path.GetTempPath(), "rocetip-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Every form a test opens is recorded here so that Dispose closes it even when an assert
		/// fails partway through.
		/// </summary>
		protected readonly List<IDisposable> m_Open = new List<IDisposable>();

		protected RocEtipSetup()
			: base(new DriverProperty(), null)
		{
			// The folder must exist before anything saves the EXT file into it.
			Directory.CreateDirectory(m_Dir);
			// Set takes key/value pairs in turn; the extfile path is the one LoadExt and the page
			// read through m_Api.
			Set("@string@appname", "Editor", "@string@extfile", Path.Combine(m_Dir, "roc.ext"));
		}

		public void Dispose()
		{
			// Forms are disposed before the recursive delete, which removes the EXT file and
			// anything else saved in the folder.
			foreach (IDisposable d in m_Open)
				d.Dispose();
			Directory.Delete(m_Dir, true);
		}

		/// <summary>The EXT file as the page loads it.</summary>
		protected EXTFile LoadExt()
		{
			// Each call builds a new EXTFile from the file, so a test calls this again after
			// saving to check what reached the disk.
			EXTFile ext = new EXTFile();
			ext.LoadEXTFile(m_Api, 35);
			return ext;
		}

		/// <summary>A new tag data set of controller version 16 in ext, as the machine page's New makes it.</summary>
		protected static DriverStorage NewSet(EXTFile ext)
		{
			DriverStorage ds = new DriverStorage();
			// The version is set before InitNew; the set exists only in memory until Save writes
			// it into an EXTFile.
			ds.PLCVersion = 16;
			Assert.True(ds.InitNew(ext));
			return ds;
		}

		/// <summary>The tag list on the set in slot model, shown (not modal) as the page would show it.</summary>
		protected IOIEntryList ShowList(EXTFile ext, ushort model, string name, bool bNewEntry)
		{
			// Recorded in m_Open first, so the list is disposed even if Initialize fails the
			// assert.
			IOIEntryList list = new IOIEntryList();
			m_Open.Add(list);
			Assert.Equal(INIT_RET_VALUE.VALID, list.Initialize(ext, new XMLFile(typeof(IOIEntryList).Assembly), model, name, true, true, bNewEntry, null, IMPORT_DATA_RANGE.ALL, false));
			list.Show();
			// DoEvents processes the window messages queued by Show, so the list's controls are
			// filled before a test reads them.
			Application.DoEvents();
			return list;
		}

		protected static TagEntry Tag(DriverStorage ds, string name, string type, ushort scope)
		{
			// Builds a tag from a type text such as "DINT[10]": ParseDataTypeArray returns the
			// base type "DINT" and leaves the dimension on the tag, which the list then shows as
			// "Pump[10]".
			TagEntry tag = new TagEntry();
			tag.Name = name;
			tag.ScopeIndex = scope;
			string baseType;
			uint index;
			Assert.True(tag.ParseDataTypeArray(type, out baseType));
			// ConfirmDataType gives the index of the base type within the set, stored on the tag
			// as its DataType.
			Assert.True(ds.ConfirmDataType(baseType, out index));
			tag.DataType = (ushort)index;
			ds.AddTag(tag);
			return tag;
		}

		// ---- reflection on the forms' private members ----

		protected static T Field<T>(object obj, string field)
		{
			// Looks up instance fields of both visibilities on the runtime type; a misspelled name
			// makes GetField return null and the call throws NullReferenceException.
			return (T)obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
		}

		protected static object Run(object obj, string method, params object[] args)
		{
			// Only non-public instance methods are found, which is what the forms' event handlers
			// are.
			return obj.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, args);
		}

		/// <summary>Runs an event handler of obj, as its control would.</summary>
		protected static void Call(object obj, string method, EventArgs e = null)
		{
			// Handlers take (sender, e): the sender is passed as null, and EventArgs.Empty is used
			// when no arguments are given.
			Run(obj, method, null, e ?? EventArgs.Empty);
		}

		protected static DriverStorage Storage(IOIEntryList list)
		{
			// The storage the list edits, so tests can check tags and structures after a dialog
			// has changed them.
			return Field<DriverStorage>(list, "m_DriverStorage");
		}

		/// <summary>The rows the list shows.</summary>
		protected static string[] Rows(IOIEntryList list)
		{
			// Row texts as shown: scope headers such as "Controller", with each tag indented by
			// four spaces beneath its scope.
			return Get<ListBox>(list, "lbEntryList").Items.Cast<object>().Select(o => o.ToString()).ToArray();
		}

		/// <summary>Member names and type names of a structure of the list's storage.</summary>
		protected static string Members(IOIEntryList list, string structure)
		{
			DriverStorage ds = Storage(list);
			// Members become "name:type", with "[n]" added only when ArrayDim is above zero; Speed
			// REAL plus Flags BOOL of 32 gives "Speed:REAL,Flags:BOOL[32]".
			return string.Join(",", ds.GetDataType(structure).SubItems.Cast<SubEntry>().Select(s => s.Name + ":" + ds.DataTypeName(s.DataType)
				+ (s.ArrayDim > 0 ? "[" + s.ArrayDim + "]" : "")).ToArray());
		}
	}

	/// <summary>
	/// ROC_ETIP (006): the machine LAN page as the host opens it (DriverProperty.NewGUI with the
	/// stand-in API), and the tag list, tag and structure dialogs it opens, driven through their
	/// buttons; modal windows and message boxes are answered by Modal.
	/// </summary>
	public class RocEtipTests : RocEtipSetup
	{
		/// <summary>The page as the host gets it: NewGUI("guimachinelan").</summary>
		private DriverControl OpenPage()
		{
			// Added to m_Open, so the page is disposed at the end of the test.
			DriverControl page = Page("guimachinelan");
			m_Open.Add(page);
			return page;
		}

		/// <summary>An EXT file (as the page loads it) with one tag data set in slot 4 made by fill.</summary>
		private EXTFile MakeExt(Action<DriverStorage> fill)
		{
			// The new set is named "Line1" both on itself and in the EXT file's slot list, so the
			// page and the list show that name.
			EXTFile ext = LoadExt();
			DriverStorage ds = NewSet(ext);
			ds.Name = "Line1";
			ext.SetModelName(ds.Model, "Line1");
			// fill adds the tags or structures before Save, so they are written along with the
			// set.
			fill(ds);
			Assert.True(ds.Save(ext));
			// Writing the file to disk lets a page opened later, which loads the file again, see
			// the set.
			ext.SaveEXTFile();
			return ext;
		}

		/// <summary>The tag list on slot 4.</summary>
		private IOIEntryList OpenList(EXTFile ext)
		{
			// The set's name is read back from the file, and false opens it as an existing set
			// rather than a new one.
			return ShowList(ext, 4, ext.GetModelName(4), false);
		}

		/// <summary>
		/// Answers the modal windows: message boxes with Yes (their texts recorded), any other
		/// window with the next step, which must be for a window of its type.
		/// </summary>
		private static Answers Modal(params Action<Form>[] steps)
		{
			// No preset results are given; StructuresAreEditedAndOneInUseIsNotDeleted builds
			// Answers directly with Yes then No when a box must be refused.
			return new Answers(new DialogResult[0], steps);
		}

		private static Action<Form> On<T>(Action<T> step) where T : Form
		{
			// The cast enforces the step's window type: if a window of another type comes up, it
			// throws InvalidCastException.
			return f => step((T)f);
		}

		private static void SelectRow(IOIEntryList list, string row)
		{
			ListBox lb = Get<ListBox>(list, "lbEntryList");
			// Clearing first leaves the requested row as the only selected one.
			lb.ClearSelected();
			// The row text must match exactly, including the four-space indent, or First throws.
			lb.SelectedIndex = lb.Items.IndexOf(lb.Items.Cast<object>().First(i => i.ToString() == row));
		}

		private static void SelectItem(ComboBox combo, string text)
		{
			for (int i = 0; i < combo.Items.Count; i++)
			{
				// GetItemText compares the shown text, which honours DisplayMember when the items
				// are objects.
				if (combo.GetItemText(combo.Items[i]) == text)
				{
					combo.SelectedIndex = i;
					return;
				}
			}
			// An item that is not offered fails the test here rather than leaving the old
			// selection in place.
			throw new Exception("no item " + text);
		}

		/// <summary>Fills the tag dialog (name, type, dimensions) and presses OK.</summary>
		private static void FillTag(TagEdit t, string name, string type, uint dim0, uint dim1)
		{
			// A null name or type leaves that field as it is, so a test can retry within the same
			// dialog after OK was refused, changing only the dimensions.
			if (name != null)
				Get<TextBox>(t, "tbTagName").Text = name;
			if (type != null)
				SelectItem(Get<ComboBox>(t, "cbDataType"), type);
			Get<NumericUpDown>(t, "udDim0").Value = dim0;
			Get<NumericUpDown>(t, "udDim1").Value = dim1;
			Call(t, "btOK_Click");
		}

		/// <summary>Names the structure in the dialog, gives its members (name, type, array) and presses OK.</summary>
		private static void FillStructure(DataType d, string name, params string[] members)
		{
			if (name != null)
				Get<ComboBox>(d, "comboName").Text = name;
			// The members are written straight into the dialog's private table, replacing any
			// existing rows.
			DataTable table = Field<DataTable>(d, "m_DataTable");
			table.Rows.Clear();
			// The members come in threes (name, type, array text), where "0" means no array; a
			// count that is not a multiple of three throws IndexOutOfRangeException.
			for (int i = 0; i < members.Length; i += 3)
			{
				DataRow row = table.NewRow();
				row["Name"] = members[i];
				row["DataType"] = members[i + 1];
				row["Array"] = members[i + 2];
				table.Rows.Add(row);
			}
			Call(d, "btOK_Click");
		}

		// ---- the jobs ----

		[Fact]
		public void LanPageSavesFixedSeriesAddressSlotAndSummary()
		{
			// Model 1 with the slot disabled; the page should show series index 1 and hide the
			// slot checkbox.
			Set("[node],model", "1", "[node],IPAddress", "127.0.0.1", "[node],EnableSlot", "0", "[node],SlotNumber", "0");
			Assert.Equal("ROC_ETIP EtherNet/IP", m_Driver.GetPropertyName(m_ID));
			Assert.Equal("ROC", m_Driver.GetPropertyMakerName(m_ID));

			DriverControl page = OpenPage();
			ComboBox series = Get<ComboBox>(page, "cbPlcSeries");
			Assert.Equal(1, series.SelectedIndex);
			Assert.Equal("127.0.0.1", Get<IPControl>(page, "ipControl").Text);
			Assert.False(Get<CheckBox>(page, "chEnableSlot").Visible);

			// Switching to series 2 turns the slot on, and the test then writes slot 5 and a new
			// address.
			series.SelectedIndex = 2;
			Assert.True(Get<CheckBox>(page, "chEnableSlot").Checked);
			Get<NumericUpDown>(page, "udSlotNumber").Value = 5;
			Get<IPControl>(page, "ipControl").Text = "127.0.0.2";
			// DoDataExchange(true) copies the controls into the API; 0 is the success result.
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("2", m_Api["[node],model"]);
			Assert.Equal("", m_Api["[node],IOIFile"]);
			Assert.Equal("127.0.0.2", m_Api["[node],IPAddress"]);
			Assert.Equal("1", m_Api["[node],EnableSlot"]);
			Assert.Equal("5", m_Api["[node],SlotNumber"]);

			string summary = Summary("[node,summary]");
			Assert.Contains("Series : Rack series (slot)", summary);
			Assert.Contains("IP address : 127.0.0.2", summary);
			Assert.Contains("Slot number : 5", summary);
		}

		[Fact]
		public void NewTagDataIsEmptyAndItsTagAndStructureAreSavedAndShownOnEdit()
		{
			// Series 4 uses tag data, and with no set yet the Edit button stays disabled.
			Set("[node],model", "0");
			DriverControl page = OpenPage();
			Get<ComboBox>(page, "cbPlcSeries").SelectedIndex = 4;
			Assert.False(Get<Button>(page, "btEdit").Enabled);

			string[] firstRows = null;
			// The steps follow the order in which the windows come up: the new list, the tag
			// dialog from Add, the list again to switch to structures and Add, the structure
			// dialog, then the list to press OK.
			using (Answers m = Modal(
				On<IOIEntryList>(l =>
				{
					firstRows = Rows(l);
					Assert.Equal("Data1", Get<TextBox>(l, "txtName").Text);
					Call(l, "btAddClick");
				}),
				On<TagEdit>(t => FillTag(t, "Pump", "DINT", 10, 0)),
				On<IOIEntryList>(l =>
				{
					Get<RadioButton>(l, "radioDataType").Checked = true;
					Call(l, "radioDataType_Click");
					Call(l, "btAddClick");
				}),
				On<DataType>(d => FillStructure(d, "Motor", "Speed", "REAL", "0", "Flags", "BOOL", "32")),
				On<IOIEntryList>(l => Call(l, "btOKClick"))))
			{
				Call(page, "btNew_Click");
				m.Check();
			}
			// A new set starts with only the Controller scope header, and its default name is
			// Data1.
			Assert.Equal(new[] { "Controller" }, firstRows);
			Assert.Equal("Data1", Get<ComboBox>(page, "cbIOIFile").SelectedItem);
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("4", m_Api["[node],model"]);
			Assert.Equal("Data1", m_Api["[node],IOIFile"]);

			// A reopened page reads model 4 back from the API and loads the saved set for Edit.
			page = OpenPage();
			Assert.Equal(4, Get<ComboBox>(page, "cbPlcSeries").SelectedIndex);
			string[] tagRows = null, typeRows = null;
			string motor = null;
			using (Answers m = Modal(On<IOIEntryList>(l =>
				{
					tagRows = Rows(l);
					Call(l, "radioDataType_Click");
					typeRows = Rows(l);
					motor = Members(l, "Motor");
					// Cancel closes the list without saving anything.
					l.DialogResult = DialogResult.Cancel;
				})))
			{
				Call(page, "btEdit_Click");
				m.Check();
			}
			Assert.Equal(new[] { "Controller", "    Pump[10]" }, tagRows);
			Assert.Contains("Motor", typeRows);
			Assert.Equal("Speed:REAL,Flags:BOOL[32]", motor);
		}

		[Fact]
		public void TagsAreAddedEditedRenamedAndDeleted()
		{
			// Starts from one DINT tag, Pump[10], in controller scope (index 0).
			IOIEntryList list = OpenList(MakeExt(ds => Tag(ds, "Pump", "DINT[10]", 0)));
			List<string> messages;
			using (Answers m = Modal(On<TagEdit>(t =>
				{
					// BOOL with 33 is refused, leaving the dialog open; 64, a multiple of 32, is
					// accepted in the same dialog.
					FillTag(t, "Valve", "BOOL", 33, 0);
					Assert.True(t.Visible);
					FillTag(t, null, null, 64, 0);
				})))
			{
				Call(list, "btAddClick");
				messages = m.Check();
			}
			Assert.Equal(new[] { "A BOOL array has one dimension, a multiple of 32." }, messages);
			using (Answers m = Modal(On<TagEdit>(t => FillTag(t, "Grid", "INT", 2, 3))))
			{
				Call(list, "btAddClick");
				m.Check();
			}
			// Rows are sorted by name within the scope, and two dimensions show as "[2,3]".
			Assert.Equal(new[] { "Controller", "    Grid[2,3]", "    Pump[10]", "    Valve[64]" }, Rows(list));
			// The count is in elements: 64 for Valve, 2×3 for Grid and 10 for Pump, giving 80.
			Assert.Equal(64u + 6 + 10, Storage(list).GetTagCount());

			SelectRow(list, "    Valve[64]");
			using (Answers m = Modal(On<TagEdit>(t => FillTag(t, "Valve2", null, 64, 0))))
			{
				Call(list, "btEditClick");
				Assert.Empty(m.Check());
			}
			Assert.Equal(IOI_CHANGED_VALUE.RENAMED, list.Changed);
			// Tags are keyed by a four-digit scope index, "!" and the upper-cased name, so the
			// rename moves the key from 0000!VALVE to 0000!VALVE2.
			Assert.Equal(-1, Storage(list).GetTagIndex("0000!VALVE"));
			Assert.NotEqual(-1, Storage(list).GetTagIndex("0000!VALVE2"));

			SelectRow(list, "    Pump[10]");
			// Changing only the size from 10 to 20 raises one message, which is answered Yes, and
			// marks the list CHANGED rather than RENAMED.
			using (Answers m = Modal(On<TagEdit>(t => FillTag(t, null, null, 20, 0))))
			{
				Call(list, "btEditClick");
				Assert.Single(m.Check());
			}
			Assert.Equal(IOI_CHANGED_VALUE.CHANGED, list.Changed);

			SelectRow(list, "    Valve2[64]");
			using (Answers m = Modal())
			{
				Call(list, "btDeleteClick");
				Assert.Equal(new[] { "Screens that use the tag lose their link to it. Delete the array tag Valve2." }, m.Check());
			}
			Assert.Equal(new[] { "Controller", "    Grid[2,3]", "    Pump[20]" }, Rows(list));
		}

		[Fact]
		public void StructuresAreEditedAndOneInUseIsNotDeleted()
		{
			EXTFile ext = MakeExt(ds =>
			{
				// Each ArrayList is a structure name followed by member name/type pairs; Line
				// holds two Motors, and the tag M1 uses Motor.
				ArrayList motor = new ArrayList(new[] { "Motor", "Speed", "REAL" });
				ArrayList line = new ArrayList(new[] { "Line", "Drive", "Motor[2]" });
				Assert.Equal(DATATYPE_ERR.VALID, ds.AddDataType(motor, new Hashtable()));
				Assert.Equal(DATATYPE_ERR.VALID, ds.AddDataType(line, new Hashtable()));
				Tag(ds, "M1", "Motor", 0);
			});
			IOIEntryList list = OpenList(ext);
			Get<RadioButton>(list, "radioDataType").Checked = true;
			Call(list, "radioDataType_Click");

			SelectRow(list, "Motor");
			using (Answers m = Modal())
			{
				Call(list, "btDeleteClick");
				// Motor is still part of Line, so the delete is refused.
				Assert.Equal("The structure is used by the structure Line.", m.Check()[1]);
			}
			SelectRow(list, "Line");
			using (Answers m = Modal(On<DataType>(d =>
				{
					// a pasted line whose dimension is no number is dropped
					Clipboard.SetText("Drive\tMotor[x]\r\nCount\tDINT[2]\r\n");
					Call(d, "btPasteMembers_Click");
					Assert.Equal(new[] { "Count" }, Field<DataTable>(d, "m_DataTable").Rows.Cast<DataRow>().Select(r => (string)r["Name"]).ToArray());
					FillStructure(d, null, "Drive", "Motor", "3", "Count", "DINT", "0");
				})))
			{
				Call(list, "btEditClick");
				m.Check();
			}
			Assert.Equal("Drive:Motor[3],Count:DINT", Members(list, "Line"));

			SelectRow(list, "Line");
			// Nothing uses Line, so it is deleted after the confirmation is answered.
			using (Answers m = Modal())
			{
				Call(list, "btDeleteClick");
				m.Check();
			}
			Assert.Null(Storage(list).GetDataType("Line"));

			SelectRow(list, "Motor");
			// Yes and No are used in that order; the second box, offering to show the tags of M1,
			// is answered No, and Motor stays.
			using (Answers m = new Answers(new[] { DialogResult.Yes, DialogResult.No }))
			{
				Call(list, "btDeleteClick");
				Assert.Equal("The structure is used by tags. Show those tags?", m.Check()[1]);
			}
			Assert.NotNull(Storage(list).GetDataType("Motor"));
		}

		[Fact]
		public void ScopesAndFilterChooseTheTagsShown()
		{
			IOIEntryList list = OpenList(MakeExt(ds =>
			{
				string last = null;
				// Creates the Main program scope, which gets index 1; Step is put there.
				Assert.Equal(1, ds.GetProgramScopeIndex("Main", ref last));
				Tag(ds, "Pump", "DINT", 0);
				Tag(ds, "Pulse", "BOOL", 0);
				Tag(ds, "Step", "DINT", 1);
			}));
			ComboBox scope = Get<ComboBox>(list, "cmbScope");
			Assert.Equal(new[] { "All", "Controller", "PRG:Main", "All Programs" }, scope.Items.Cast<object>().Select(o => o.ToString()));
			// "All" lists every scope header with its tags.
			Assert.Equal(new[] { "Controller", "    Pulse", "    Pump", "PRG:Main", "    Step" }, Rows(list));
			scope.SelectedIndex = 2;
			Assert.Equal(new[] { "PRG:Main", "    Step" }, Rows(list));
			scope.SelectedIndex = 1;
			Assert.Equal(new[] { "Controller", "    Pulse", "    Pump" }, Rows(list));

			scope.SelectedIndex = 0;
			ComboBox filter = Get<ComboBox>(list, "cboFilter");
			SelectItem(filter, "DINT");
			// The DINT filter keeps Pump and Step and drops the BOOL Pulse; the scope headers
			// stay.
			Assert.Equal(new[] { "Controller", "    Pump", "PRG:Main", "    Step" }, Rows(list));
			Assert.Equal("2 tags of type DINT, 0 selected", Get<Label>(list, "lblStatus").Text);
			Call(list, "cboFilter_KeyPress", new KeyPressEventArgs('P'));
			// With the text PU, Pulse and Pump are kept and Step is dropped; the PRG:Main header
			// stays even though it is now empty.
			filter.Text = "PU";
			Assert.Equal(new[] { "Controller", "    Pulse", "    Pump", "PRG:Main" }, Rows(list));

			using (Answers m = Modal(On<TagEdit>(t =>
				{
					// The same name Pump is accepted in another scope and gets the key 0001!PUMP.
					SelectItem(Get<ComboBox>(t, "cmbScope"), "PRG:Main");
					FillTag(t, "Pump", "DINT", 0, 0);
				})))
			{
				Call(list, "btAddClick");
				Assert.Empty(m.Check());
			}
			Assert.NotEqual(-1, Storage(list).GetTagIndex("0001!PUMP"));
		}

		[Fact]
		public void SavingThePageOffersUnusedSlotsAndMarksARename()
		{
			// With renamevariable on, saving the page after a tag rename records it in the node's
			// model key.
			Set("[node],model", "4", "@bool@renamevariable", "1");
			EXTFile ext = MakeExt(ds => Tag(ds, "Pump", "DINT", 0));
			// Slot 4 is referenced, while slot 5, "Old", is not, so saving offers to delete Old.
			ext.AddRefModel(4);
			ext.SetModelName(5, "Old");
			ext.SaveEXTFile();
			DriverControl page = OpenPage();
			Assert.Equal("Line1", Get<ComboBox>(page, "cbIOIFile").SelectedItem);

			using (Answers m = Modal(
				On<IOIEntryList>(l =>
				{
					SelectRow(l, "    Pump");
					Call(l, "btEditClick");
				}),
				On<TagEdit>(t => FillTag(t, "Pump2", null, 0, 0)),
				On<IOIEntryList>(l => Call(l, "btOKClick"))))
			{
				Call(page, "btEdit_Click");
				m.Check();
			}
			List<string> messages;
			using (Answers m = Modal())
			{
				Assert.Equal(0u, page.DoDataExchange(true));
				messages = m.Check();
			}
			Assert.Equal(new[] { "These tag data sets are used by no node. Delete them?\r\n\tOld" }, messages);
			Assert.Equal("-2", m_Api["[node],model"]);
			ext = LoadExt();
			// The Yes answer cleared slot 5, while slot 4 kept its set with the renamed tag.
			Assert.Equal("", ext.GetModelName(5));
			Assert.Equal("Line1", ext.GetModelName(4));
			DriverStorage saved = new DriverStorage();
			Assert.True(saved.Load(ext, 4));
			Assert.NotNull(saved.GetTag("0000!PUMP2"));

			// read-only tag data: the node keeps the set it uses, here the one in slot 5
			Set("[node],model", "5", "@bool@editextfile", "0");
			ext.SetModelName(5, "Line2");
			ext.AddRefModel(4);
			ext.AddRefModel(5);
			ext.SaveEXTFile();
			page = OpenPage();
			Assert.Equal("Line2", Get<ComboBox>(page, "cbIOIFile").SelectedItem);
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("5", m_Api["[node],model"]);
		}

		// ---- the rules ----

		[Fact]
		public void TagNamesFollowTheNameRules()
		{
			IOIEntryList list = OpenList(MakeExt(ds => Tag(ds, "Pump", "DINT", 0)));
			// Each name is tried in turn in one dialog; every refusal leaves it open, and the last
			// name, A:b_1, is accepted and closes it.
			string[] names = { "", "PRG:A", "program:b", "1abc", ":a", "a_", "a__b", "a::b", "a-b", new string('a', 41), "pump", "A:b_1" };
			List<string> messages;
			using (Answers m = Modal(On<TagEdit>(t =>
				{
					foreach (string name in names)
						FillTag(t, name, "DINT", 0, 0);
				})))
			{
				Call(list, "btAddClick");
				messages = m.Check();
			}
			string format = "A tag name has up to 40 letters, digits, '_' and ':'. It does not start with a digit or ':', end with '_', or hold '__' or '::'.";
			// The messages pair up with the names: "" is empty; PRG:A and program:b hit the prefix
			// rule in either case; the next seven break the format, with 41 letters over the limit
			// of 40; pump clashes with Pump regardless of case.
			Assert.Equal(new[] { "Enter a tag name.", "A tag name cannot start with PRG: or PROGRAM:.", "A tag name cannot start with PRG: or PROGRAM:.",
				format, format, format, format, format, format, format, "A tag of this name already exists in the scope." }, messages);
			Assert.NotEqual(-1, Storage(list).GetTagIndex("0000!A:B_1"));
		}

		[Fact]
		public void TagSizeIsLimitedBySettings()
		{
			// Pump starts at 9000 elements against a limit of 10000.
			IOIEntryList list = OpenList(MakeExt(ds => Tag(ds, "Pump", "DINT[9000]", 0)));
			SelectRow(list, "    Pump[9000]");
			List<string> messages;
			using (Answers m = Modal(
				On<TagEdit>(t =>
				{
					// Resizing Pump to 10040 counts its new size in place of its old one, so it is
					// 40 over; 1000 is then accepted.
					FillTag(t, null, null, 10040, 0);
					FillTag(t, null, null, 1000, 0);
				}),
				On<TagEdit>(t =>
				{
					// With Pump at 1000, a new tag of 9001 makes 10001, which is 1 over, so the
					// dialog is cancelled and Flow is never added.
					FillTag(t, "Flow", "REAL", 9001, 0);
					t.DialogResult = DialogResult.Cancel;
				})))
			{
				Call(list, "btEditClick");
				Call(list, "btAddClick");
				messages = m.Check();
			}
			Assert.Equal("The tag data may hold 10000 tag elements; this is 40 too many.", messages[1]);
			Assert.Equal("The tag data may hold 10000 tag elements; this is 1 too many.", messages[3]);
			Assert.Equal(1000u, Storage(list).GetTagLeafCount(Storage(list).GetTag("0000!PUMP")));
			Assert.Null(Storage(list).GetTag("0000!FLOW"));
		}

		[Fact]
		public void TagDataNameIsCheckedAgainstTheExtFile()
		{
			EXTFile ext = MakeExt(ds => Tag(ds, "Pump", "DINT", 0));
			ext.SetModelName(6, "Other");
			IOIEntryList list = OpenList(ext);
			TextBox name = Get<TextBox>(list, "txtName");
			List<string> messages;
			using (Answers m = Modal())
			{
				// Names are compared with the other slots regardless of case, so "other" clashes
				// with "Other", and the refused name reverts to Line1.
				name.Text = "other";
				Call(list, "btOKClick");
				Assert.Equal("Line1", name.Text);
				name.Text = new string('n', 33);
				Call(list, "btOKClick");
				Assert.Equal("Line1", name.Text);
				SelectRow(list, "    Pump");
				// Deleting the only tag and pressing OK is refused, so the list stays open.
				Call(list, "btDeleteClick");
				Call(list, "btOKClick");
				messages = m.Check();
			}
			Assert.Equal(new[] { "The name other is already used by another tag data set.", "A name must have 1 to 32 characters, without leading or trailing spaces.",
				"Screens that use the tag lose their link to it. Delete the tag Pump.", "The tag data Line1 needs at least one tag." }, messages);
			Assert.True(list.Visible);
		}
	}

}
