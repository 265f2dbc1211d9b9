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
using BradeVel.HostStubs;
using Xunit;
using DriverProperty = BradeVel.Drivers.ROC_ETIP.DriverProperty;

namespace BradeVel.Tests
{
	/// <summary>
	/// ROC_ETIP (006): the machine LAN page as the host opens it (DriverProperty.NewGUI with the
	/// stand-in API), and the tag list, tag and structure dialogs it opens, driven through their
	/// buttons; modal windows and message boxes are answered by Modal.
	/// </summary>
	public class RocEtipTests : IDisposable
	{
		private const uint ID = 7006;
		private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "rocetip-" + Guid.NewGuid().ToString("N"));
		private FileDriverAPI m_Api;
		private readonly List<IDisposable> m_Open = new List<IDisposable>();

		public RocEtipTests()
		{
			Directory.CreateDirectory(m_Dir);
		}

		public void Dispose()
		{
			foreach (IDisposable d in m_Open)
				d.Dispose();
			Directory.Delete(m_Dir, true);
		}

		private string Settings
		{
			get { return Path.Combine(m_Dir, "node.txt"); }
		}

		/// <summary>Writes the node's settings (key=value lines) with the EXT file in the temp folder.</summary>
		private void WriteSettings(params string[] lines)
		{
			File.WriteAllText(Settings, "@string@appname=Editor\n@string@extfile=" + Path.Combine(m_Dir, "roc.ext") + "\n" + string.Join("\n", lines) + "\n");
		}

		/// <summary>The page as the host gets it: API registered, NewGUI("guimachinelan").</summary>
		private DriverControl OpenPage()
		{
			m_Api = new FileDriverAPI(Settings, null);
			BradeVel.BaseClasses.EditDriver.DriverProperty.SetDriverAPI(ID, m_Api);
			DriverControl page = (DriverControl)new DriverProperty().NewGUI(ID, "guimachinelan");
			m_Open.Add(page);
			return page;
		}

		/// <summary>An EXT file (as the page loads it) with one tag data set in slot 4 made by fill.</summary>
		private EXTFile MakeExt(Action<DriverStorage> fill)
		{
			EXTFile ext = LoadExt();
			DriverStorage ds = new DriverStorage();
			ds.PLCVersion = 16;
			Assert.True(ds.InitNew(ext));
			ds.Name = "Line1";
			ext.SetModelName(ds.Model, "Line1");
			fill(ds);
			Assert.True(ds.Save(ext));
			ext.SaveEXTFile();
			return ext;
		}

		private EXTFile LoadExt()
		{
			EXTFile ext = new EXTFile();
			ext.LoadEXTFile(new FileDriverAPI(Settings, null), 35);
			return ext;
		}

		private static TagEntry Tag(DriverStorage ds, string name, string type, ushort scope)
		{
			TagEntry tag = new TagEntry();
			tag.Name = name;
			tag.ScopeIndex = scope;
			string baseType;
			uint index;
			Assert.True(tag.ParseDataTypeArray(type, out baseType));
			Assert.True(ds.ConfirmDataType(baseType, out index));
			tag.DataType = (ushort)index;
			ds.AddTag(tag);
			return tag;
		}

		/// <summary>The tag list on slot 4, shown (not modal) as the page would show it.</summary>
		private IOIEntryList OpenList(EXTFile ext, bool bNewEntry)
		{
			IOIEntryList list = new IOIEntryList();
			m_Open.Add(list);
			Assert.Equal(INIT_RET_VALUE.VALID, list.Initialize(ext, new XMLFile(typeof(IOIEntryList).Assembly), 4, ext.GetModelName(4), true, true, bNewEntry, null, IMPORT_DATA_RANGE.ALL, false));
			list.Show();
			Application.DoEvents();
			return list;
		}

		// ---- reflection on the forms' private members ----

		private static T Get<T>(object obj, string field)
		{
			return (T)obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
		}

		private static void Call(object obj, string method, EventArgs e = null)
		{
			obj.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, new object[] { null, e ?? EventArgs.Empty });
		}

		private static DriverStorage Storage(IOIEntryList list)
		{
			return Get<DriverStorage>(list, "m_DriverStorage");
		}

		private static List<string> Rows(IOIEntryList list)
		{
			List<string> rows = new List<string>();
			foreach (object item in Get<ListBox>(list, "lbEntryList").Items)
				rows.Add(item.ToString());
			return rows;
		}

		private static void SelectRow(IOIEntryList list, string row)
		{
			ListBox lb = Get<ListBox>(list, "lbEntryList");
			lb.ClearSelected();
			lb.SelectedIndex = lb.Items.IndexOf(lb.Items.Cast<object>().First(i => i.ToString() == row));
		}

		private static void SelectItem(ComboBox combo, string text)
		{
			for (int i = 0; i < combo.Items.Count; i++)
			{
				if (combo.GetItemText(combo.Items[i]) == text)
				{
					combo.SelectedIndex = i;
					return;
				}
			}
			throw new Exception("no item " + text);
		}

		/// <summary>Fills the tag dialog (name, type, dimensions) and presses OK.</summary>
		private static void FillTag(TagEdit t, string name, string type, uint dim0, uint dim1)
		{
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
			DataTable table = Get<DataTable>(d, "m_DataTable");
			table.Rows.Clear();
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

		/// <summary>Member names and type names of a structure of the list's storage.</summary>
		private static string Members(DriverStorage ds, string structure)
		{
			List<string> parts = new List<string>();
			foreach (SubEntry sub in ds.GetDataType(structure).SubItems)
				parts.Add(sub.Name + ":" + ds.DataTypeName(sub.DataType) + (sub.ArrayDim > 0 ? "[" + sub.ArrayDim + "]" : ""));
			return string.Join(",", parts.ToArray());
		}

		// ---- the jobs ----

		[Fact]
		public void LanPageSavesFixedSeriesAddressSlotAndSummary()
		{
			WriteSettings("[node],model=1", "[node],IPAddress=127.0.0.1", "[node],EnableSlot=0", "[node],SlotNumber=0");
			DriverProperty dp = new DriverProperty();
			Assert.Equal("ROC_ETIP EtherNet/IP", dp.GetPropertyName(ID));
			Assert.Equal("ROC", dp.GetPropertyMakerName(ID));

			DriverControl page = OpenPage();
			ComboBox series = Get<ComboBox>(page, "cbPlcSeries");
			Assert.Equal(1, series.SelectedIndex);
			Assert.Equal("127.0.0.1", Get<IPControl>(page, "ipControl").Text);
			Assert.False(Get<CheckBox>(page, "chEnableSlot").Visible);

			series.SelectedIndex = 2;
			Assert.True(Get<CheckBox>(page, "chEnableSlot").Checked);
			Get<NumericUpDown>(page, "udSlotNumber").Value = 5;
			Get<IPControl>(page, "ipControl").Text = "127.0.0.2";
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("2", m_Api["[node],model"]);
			Assert.Equal("", m_Api["[node],IOIFile"]);
			Assert.Equal("127.0.0.2", m_Api["[node],IPAddress"]);
			Assert.Equal("1", m_Api["[node],EnableSlot"]);
			Assert.Equal("5", m_Api["[node],SlotNumber"]);

			string summary = (string)dp.GetPropertySummary(ID, "[node,summary]");
			Assert.Contains("Series : Rack series (slot)", summary);
			Assert.Contains("IP address : 127.0.0.2", summary);
			Assert.Contains("Slot number : 5", summary);
		}

		[Fact]
		public void NewTagDataIsEmptyAndItsTagAndStructureAreSavedAndShownOnEdit()
		{
			WriteSettings("[node],model=0");
			DriverControl page = OpenPage();
			Get<ComboBox>(page, "cbPlcSeries").SelectedIndex = 4;
			Assert.False(Get<Button>(page, "btEdit").Enabled);

			List<string> firstRows = null;
			using (Modal m = new Modal()
				.On<IOIEntryList>(l =>
				{
					firstRows = Rows(l);
					Assert.Equal("Data1", Get<TextBox>(l, "txtName").Text);
					Call(l, "btAddClick");
				})
				.On<TagEdit>(t => FillTag(t, "Pump", "DINT", 10, 0))
				.On<IOIEntryList>(l =>
				{
					Get<RadioButton>(l, "radioDataType").Checked = true;
					Call(l, "radioDataType_Click");
					Call(l, "btAddClick");
				})
				.On<DataType>(d => FillStructure(d, "Motor", "Speed", "REAL", "0", "Flags", "BOOL", "32"))
				.On<IOIEntryList>(l => Call(l, "btOKClick")))
			{
				Call(page, "btNew_Click");
				m.Check();
			}
			Assert.Equal(new[] { "Controller" }, firstRows);
			Assert.Equal("Data1", Get<ComboBox>(page, "cbIOIFile").SelectedItem);
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("4", m_Api["[node],model"]);
			Assert.Equal("Data1", m_Api["[node],IOIFile"]);
			m_Api.Save();

			page = OpenPage();
			Assert.Equal(4, Get<ComboBox>(page, "cbPlcSeries").SelectedIndex);
			List<string> tagRows = null, typeRows = null;
			string motor = null;
			using (Modal m = new Modal().On<IOIEntryList>(l =>
				{
					tagRows = Rows(l);
					Call(l, "radioDataType_Click");
					typeRows = Rows(l);
					motor = Members(Storage(l), "Motor");
					l.DialogResult = DialogResult.Cancel;
				}))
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
			WriteSettings();
			IOIEntryList list = OpenList(MakeExt(ds => Tag(ds, "Pump", "DINT[10]", 0)), false);
			List<string> messages;
			using (Modal m = new Modal().On<TagEdit>(t =>
				{
					FillTag(t, "Valve", "BOOL", 33, 0);
					Assert.True(t.Visible);
					FillTag(t, null, null, 64, 0);
				}))
			{
				Call(list, "btAddClick");
				messages = m.Check();
			}
			Assert.Equal(new[] { "A BOOL array has one dimension, a multiple of 32." }, messages);
			using (Modal m = new Modal().On<TagEdit>(t => FillTag(t, "Grid", "INT", 2, 3)))
			{
				Call(list, "btAddClick");
				m.Check();
			}
			Assert.Equal(new[] { "Controller", "    Grid[2,3]", "    Pump[10]", "    Valve[64]" }, Rows(list));
			Assert.Equal(64u + 6 + 10, Storage(list).GetTagCount());

			SelectRow(list, "    Valve[64]");
			using (Modal m = new Modal().On<TagEdit>(t => FillTag(t, "Valve2", null, 64, 0)))
			{
				Call(list, "btEditClick");
				Assert.Empty(m.Check());
			}
			Assert.Equal(IOI_CHANGED_VALUE.RENAMED, list.Changed);
			Assert.Equal(-1, Storage(list).GetTagIndex("0000!VALVE"));
			Assert.NotEqual(-1, Storage(list).GetTagIndex("0000!VALVE2"));

			SelectRow(list, "    Pump[10]");
			using (Modal m = new Modal().On<TagEdit>(t => FillTag(t, null, null, 20, 0)))
			{
				Call(list, "btEditClick");
				Assert.Single(m.Check());
			}
			Assert.Equal(IOI_CHANGED_VALUE.CHANGED, list.Changed);

			SelectRow(list, "    Valve2[64]");
			using (Modal m = new Modal())
			{
				Call(list, "btDeleteClick");
				Assert.Equal(new[] { "Screens that use the tag lose their link to it. Delete the array tag Valve2." }, m.Check());
			}
			Assert.Equal(new[] { "Controller", "    Grid[2,3]", "    Pump[20]" }, Rows(list));
		}

		[Fact]
		public void StructuresAreEditedAndOneInUseIsNotDeleted()
		{
			WriteSettings();
			EXTFile ext = MakeExt(ds =>
			{
				ArrayList motor = new ArrayList(new[] { "Motor", "Speed", "REAL" });
				ArrayList line = new ArrayList(new[] { "Line", "Drive", "Motor[2]" });
				Assert.Equal(DATATYPE_ERR.VALID, ds.AddDataType(motor, new Hashtable()));
				Assert.Equal(DATATYPE_ERR.VALID, ds.AddDataType(line, new Hashtable()));
				Tag(ds, "M1", "Motor", 0);
			});
			IOIEntryList list = OpenList(ext, false);
			Get<RadioButton>(list, "radioDataType").Checked = true;
			Call(list, "radioDataType_Click");

			SelectRow(list, "Motor");
			using (Modal m = new Modal())
			{
				Call(list, "btDeleteClick");
				Assert.Equal("The structure is used by the structure Line.", m.Check()[1]);
			}
			SelectRow(list, "Line");
			using (Modal m = new Modal().On<DataType>(d => FillStructure(d, null, "Drive", "Motor", "3", "Count", "DINT", "0")))
			{
				Call(list, "btEditClick");
				m.Check();
			}
			Assert.Equal("Drive:Motor[3],Count:DINT", Members(Storage(list), "Line"));

			SelectRow(list, "Line");
			using (Modal m = new Modal())
			{
				Call(list, "btDeleteClick");
				m.Check();
			}
			Assert.Null(Storage(list).GetDataType("Line"));

			SelectRow(list, "Motor");
			using (Modal m = new Modal(DialogResult.Yes, DialogResult.No))
			{
				Call(list, "btDeleteClick");
				Assert.Equal("The structure is used by tags. Show those tags?", m.Check()[1]);
			}
			Assert.NotNull(Storage(list).GetDataType("Motor"));
		}

		[Fact]
		public void ScopesAndFilterChooseTheTagsShown()
		{
			WriteSettings();
			IOIEntryList list = OpenList(MakeExt(ds =>
			{
				string last = null;
				Assert.Equal(1, ds.GetProgramScopeIndex("Main", ref last));
				Tag(ds, "Pump", "DINT", 0);
				Tag(ds, "Pulse", "BOOL", 0);
				Tag(ds, "Step", "DINT", 1);
			}), false);
			ComboBox scope = Get<ComboBox>(list, "cmbScope");
			Assert.Equal(new[] { "All", "Controller", "PRG:Main", "All Programs" }, scope.Items.Cast<object>().Select(o => o.ToString()));
			Assert.Equal(new[] { "Controller", "    Pulse", "    Pump", "PRG:Main", "    Step" }, Rows(list));
			scope.SelectedIndex = 2;
			Assert.Equal(new[] { "PRG:Main", "    Step" }, Rows(list));
			scope.SelectedIndex = 1;
			Assert.Equal(new[] { "Controller", "    Pulse", "    Pump" }, Rows(list));

			scope.SelectedIndex = 0;
			ComboBox filter = Get<ComboBox>(list, "cboFilter");
			SelectItem(filter, "DINT");
			Assert.Equal(new[] { "Controller", "    Pump", "PRG:Main", "    Step" }, Rows(list));
			Assert.Equal("2 tags of type DINT, 0 selected", Get<Label>(list, "lblStatus").Text);
			Call(list, "cboFilter_KeyPress", new KeyPressEventArgs('P'));
			filter.Text = "PU";
			Assert.Equal(new[] { "Controller", "    Pulse", "    Pump", "PRG:Main" }, Rows(list));

			using (Modal m = new Modal().On<TagEdit>(t =>
				{
					SelectItem(Get<ComboBox>(t, "cmbScope"), "PRG:Main");
					FillTag(t, "Pump", "DINT", 0, 0);
				}))
			{
				Call(list, "btAddClick");
				Assert.Empty(m.Check());
			}
			Assert.NotEqual(-1, Storage(list).GetTagIndex("0001!PUMP"));
		}

		[Fact]
		public void SavingThePageOffersUnusedSlotsAndMarksARename()
		{
			WriteSettings("[node],model=4", "@bool@renamevariable=1");
			EXTFile ext = MakeExt(ds => Tag(ds, "Pump", "DINT", 0));
			ext.AddRefModel(4);
			ext.SetModelName(5, "Old");
			ext.SaveEXTFile();
			DriverControl page = OpenPage();
			Assert.Equal("Line1", Get<ComboBox>(page, "cbIOIFile").SelectedItem);

			using (Modal m = new Modal().On<IOIEntryList>(l =>
				{
					SelectRow(l, "    Pump");
					Call(l, "btEditClick");
				})
				.On<TagEdit>(t => FillTag(t, "Pump2", null, 0, 0))
				.On<IOIEntryList>(l => Call(l, "btOKClick")))
			{
				Call(page, "btEdit_Click");
				m.Check();
			}
			List<string> messages;
			using (Modal m = new Modal())
			{
				Assert.Equal(0u, page.DoDataExchange(true));
				messages = m.Check();
			}
			Assert.Equal(new[] { "These tag data sets are used by no node. Delete them?\r\n\tOld" }, messages);
			Assert.Equal("-2", m_Api["[node],model"]);
			ext = LoadExt();
			Assert.Equal("", ext.GetModelName(5));
			Assert.Equal("Line1", ext.GetModelName(4));
			DriverStorage saved = new DriverStorage();
			Assert.True(saved.Load(ext, 4));
			Assert.NotNull(saved.GetTag("0000!PUMP2"));
		}

		// ---- the rules ----

		[Fact]
		public void TagNamesFollowTheNameRules()
		{
			WriteSettings();
			IOIEntryList list = OpenList(MakeExt(ds => Tag(ds, "Pump", "DINT", 0)), false);
			string[] names = { "", "PRG:A", "program:b", "1abc", ":a", "a_", "a__b", "a::b", "a-b", new string('a', 41), "pump", "A:b_1" };
			List<string> messages;
			using (Modal m = new Modal().On<TagEdit>(t =>
				{
					foreach (string name in names)
						FillTag(t, name, "DINT", 0, 0);
				}))
			{
				Call(list, "btAddClick");
				messages = m.Check();
			}
			string format = "A tag name has up to 40 letters, digits, '_' and ':'. It does not start with a digit or ':', end with '_', or hold '__' or '::'.";
			Assert.Equal(new[] { "Enter a tag name.", "A tag name cannot start with PRG: or PROGRAM:.", "A tag name cannot start with PRG: or PROGRAM:.",
				format, format, format, format, format, format, format, "A tag of this name already exists in the scope." }, messages);
			Assert.NotEqual(-1, Storage(list).GetTagIndex("0000!A:B_1"));
		}

		[Fact]
		public void TagSizeIsLimitedBySettings()
		{
			WriteSettings();
			IOIEntryList list = OpenList(MakeExt(ds => Tag(ds, "Pump", "DINT[9000]", 0)), false);
			SelectRow(list, "    Pump[9000]");
			List<string> messages;
			using (Modal m = new Modal().On<TagEdit>(t =>
				{
					FillTag(t, null, null, 10040, 0);
					FillTag(t, null, null, 1000, 0);
				})
				.On<TagEdit>(t =>
				{
					FillTag(t, "Flow", "REAL", 9001, 0);
					t.DialogResult = DialogResult.Cancel;
				}))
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
			WriteSettings();
			EXTFile ext = MakeExt(ds => Tag(ds, "Pump", "DINT", 0));
			ext.SetModelName(6, "Other");
			IOIEntryList list = OpenList(ext, false);
			TextBox name = Get<TextBox>(list, "txtName");
			List<string> messages;
			using (Modal m = new Modal())
			{
				name.Text = "other";
				Call(list, "btOKClick");
				Assert.Equal("Line1", name.Text);
				name.Text = new string('n', 33);
				Call(list, "btOKClick");
				Assert.Equal("Line1", name.Text);
				SelectRow(list, "    Pump");
				Call(list, "btDeleteClick");
				Call(list, "btOKClick");
				messages = m.Check();
			}
			Assert.Equal(new[] { "The name other is already used by another tag data set.", "A name must have 1 to 32 characters, without leading or trailing spaces.",
				"Screens that use the tag lose their link to it. Delete the tag Pump.", "The tag data Line1 needs at least one tag." }, messages);
			Assert.True(list.Visible);
		}

		/// <summary>
		/// Answers the modal windows opened while it lives, once one has been on top for a tick: the
		/// next step runs on the top modal window when it is of the step's type; a message box is answered in turn and its text
		/// recorded. A step that throws cancels its window; Check rethrows it.
		/// </summary>
		private sealed class Modal : IDisposable
		{
			private readonly Queue<KeyValuePair<Type, Action<Form>>> m_Steps = new Queue<KeyValuePair<Type, Action<Form>>>();
			private readonly Timer m_Timer = new Timer();
			private readonly List<string> m_Messages = new List<string>();
			private readonly Queue<DialogResult> m_Answers;
			private DateTime m_LastProgress = DateTime.Now;
			private bool m_bPending;
			private Form m_Seen;
			private Exception m_Error;

			/// <summary>Message boxes get the answers in turn, then Yes.</summary>
			public Modal(params DialogResult[] answers)
			{
				m_Answers = new Queue<DialogResult>(answers);
				m_Timer.Interval = 50;
				m_Timer.Tick += Tick;
				m_Timer.Start();
			}

			public Modal On<T>(Action<T> step) where T : Form
			{
				m_Steps.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => step((T)f)));
				return this;
			}

			private void Tick(object sender, EventArgs e)
			{
				Form top = null;
				foreach (Form f in Application.OpenForms)
					if (f.Visible && f.Modal)
						top = f;
				if (top != m_Seen)
				{
					m_Seen = top;
					return;
				}
				if (top == null || m_bPending)
					return;
				FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				if (text != null)
				{
					m_Messages.Add((string)text.GetValue(top));
					top.DialogResult = m_Answers.Count > 0 ? m_Answers.Dequeue() : DialogResult.Yes;
				}
				else if (m_Steps.Count > 0 && m_Steps.Peek().Key == top.GetType())
				{
					Action<Form> step = m_Steps.Dequeue().Value;
					m_bPending = true;
					top.BeginInvoke((MethodInvoker)delegate
					{
						m_bPending = false;
						try
						{
							step(top);
						}
						catch (Exception ex)
						{
							m_Error = m_Error ?? ex;
							top.DialogResult = DialogResult.Cancel;
						}
					});
				}
				else if (DateTime.Now - m_LastProgress > TimeSpan.FromSeconds(20))
				{
					m_Error = m_Error ?? new TimeoutException("unanswered " + top.GetType().Name);
					top.DialogResult = DialogResult.Cancel;
				}
				else
				{
					return;
				}
				m_LastProgress = DateTime.Now;
			}

			/// <summary>Rethrows a failed step, checks every step ran; gives the message box texts.</summary>
			public List<string> Check()
			{
				if (m_Error != null)
					throw new Exception("step failed: " + m_Error.Message, m_Error);
				Assert.Empty(m_Steps);
				return m_Messages;
			}

			public void Dispose()
			{
				m_Timer.Dispose();
			}
		}
	}

}
