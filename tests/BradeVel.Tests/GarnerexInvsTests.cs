/*
 * Tests the GARNEREX_INVS driver's pages and summaries the same way the DIG_MTM tests do, plus the
 * signal picker behind the device page's Details button. Details clicks the button inside an
 * Answers, which answers each modal window from a timer. Message boxes are recorded and closed
 * with OK, and a SignalName picker is handed to the test's step; any exception from that step is
 * rethrown once the click returns. Pick and Listed drive and read the picker's lvSignal list.
 * Before any test runs, the static constructor copies the SDF folder next to the loaded assembly,
 * since the machine and device pages read each model's .sdf file from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.Drivers.GARNEREX_INVS;
using BradeVel.HostStubs;
using Xunit;
using DriverProperty = BradeVel.Drivers.GARNEREX_INVS.DriverProperty;
using DeviceControl = BradeVel.Drivers.GARNEREX_INVS.DeviceControl;

namespace BradeVel.Tests
{
	/// <summary>
	/// Driver 007 (GARNEREX_INVS) as the host uses it: NewGUI/GetPropertySummary with the stand-in
	/// API, and the signal picker (SignalName) that the device page's Details button opens.
	/// </summary>
	public class GarnerexInvsTests : DriverTests
	{
		static GarnerexInvsTests()
		{
			// The page looks for SDF/ beside the driver assembly; the test runner loads a shadow copy,
			// so the shipped folder is copied there as the host would find it.
			Assembly driver = typeof(DriverProperty).Assembly;
			// CodeBase gives the assembly's original folder; Location gives the folder of the copy
			// actually loaded.
			string from = Path.Combine(Path.GetDirectoryName(new Uri(driver.CodeBase).LocalPath), "SDF");
			string to = Path.Combine(Path.GetDirectoryName(driver.Location), "SDF");
			// CreateDirectory does nothing if the folder exists. The overwrite flag lets a later
			// run copy over files already there.
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
		}

		public GarnerexInvsTests()
			: base(new DriverProperty(), "GARNEREX_INVS")
		{
		}

		/// <summary>
		/// Clicks Details while Answers answers the modal windows it opens: a SignalName goes to
		/// answer, a message box is closed; gives "title: text" of each box.
		/// </summary>
		private static List<string> Details(DriverControl page, Action<SignalName> answer)
		{
			List<string> boxes = new List<string>();
			Exception error = null;
			// Answers runs this delegate from each window's own message loop, so it runs while
			// PerformClick below is still blocked showing the window.
			using (new Answers(delegate (Form f)
			{
				string text = Answers.MessageText(f);
				if (text != null)
				{
					boxes.Add(f.Text + ": " + text);
					// OK closes the box so the click handler can go on.
					f.DialogResult = DialogResult.OK;
				}
				else if (f is SignalName)
				{
					// Answers is never checked here, so an exception left to it would only cancel
					// the window unseen. Catching it keeps the exception for the rethrow after the
					// click.
					try
					{
						answer((SignalName)f);
					}
					catch (Exception ex)
					{
						error = ex;
					}
					// A step that pressed no button leaves the picker open with DialogResult None.
					// Setting Cancel ends it, so the click returns instead of hanging.
					if (f.DialogResult == DialogResult.None)
						f.DialogResult = DialogResult.Cancel;
				}
			}))
			{
				// PerformClick returns only after every modal window it opened has closed.
				// Disposing Answers then stops its timer.
				Get<Button>(page, "bnDetails").PerformClick();
			}
			if (error != null)
				throw new Exception("picker step failed: " + error.Message, error);
			return boxes;
		}

		/// <summary>Picks the listed signal whose address column reads shown, and presses OK.</summary>
		private static void Pick(SignalName picker, string shown)
		{
			ListView list = Get<ListView>(picker, "lvSignal");
			// Every item is set, so only the one whose Text equals shown ends up selected; if no
			// text matches, none is.
			foreach (ListViewItem item in list.Items)
				item.Selected = item.Text == shown;
			Get<Button>(picker, "bnOK").PerformClick();
		}

		private static string[] Listed(SignalName picker)
		{
			List<string> rows = new List<string>();
			foreach (ListViewItem item in Get<ListView>(picker, "lvSignal").Items)
				rows.Add(item.Text + " " + item.SubItems[1].Text);
			return rows.ToArray();
		}

		[Fact]
		public void SerialPageLoadsEditsAndSavesWithoutStationLength7OrXonXoff()
		{
			// siotype 4 is expected to show as rdRS422_4, speed 1152 as 115200, parity 4 as odd,
			// and flow 4 as rdFlowEr.
			Set("[sio],siotype", "4", "[sio],speed", "1152", "[sio],parity", "4", "[sio],stop", "2", "[sio],flow", "4",
				"[sio],timeout", "9", "[sio],retry", "5", "[sio],txwait", "20");
			DriverControl page = Page("guiportsio");
			// This driver hides the station controls and disables data length 7 and XON/XOFF.
			Assert.False(Get<Label>(page, "lbStation").Visible);
			Assert.False(Get<NumericUpDown>(page, "udStation").Visible);
			Assert.False(Get<RadioButton>(page, "rdLength7").Enabled);
			Assert.False(Get<RadioButton>(page, "rdFlowXONXOFF").Enabled);
			Assert.True(Get<RadioButton>(page, "rdRS422_4").Checked);
			Assert.Equal("115200", Get<ComboBox>(page, "cbSpeed").Text);
			Assert.True(Get<RadioButton>(page, "rdParityOdd").Checked);
			Assert.True(Get<RadioButton>(page, "rdFlowEr").Checked);
			Assert.Equal(9m, Get<NumericUpDown>(page, "udTimeout").Value);

			Get<RadioButton>(page, "rdRS232c").Checked = true;
			// Index 0 of the speed list is saved as "0024".
			Get<ComboBox>(page, "cbSpeed").SelectedIndex = 0;
			Get<RadioButton>(page, "rdParityNone").Checked = true;
			Get<RadioButton>(page, "rdFlowNone").Checked = true;
			Get<NumericUpDown>(page, "udRetry").Value = 7;
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("1", m_Api["[sio],siotype"]);
			Assert.Equal("0024", m_Api["[sio],speed"]);
			// No length was stored, yet the save writes "2", since length 7 cannot be chosen.
			Assert.Equal("2", m_Api["[sio],length"]);
			Assert.Equal("1", m_Api["[sio],parity"]);
			Assert.Equal("2", m_Api["[sio],stop"]);
			Assert.Equal("1", m_Api["[sio],flow"]);
			Assert.Equal("9", m_Api["[sio],timeout"]);
			Assert.Equal("7", m_Api["[sio],retry"]);
			Assert.Equal("20", m_Api["[sio],txwait"]);
			// The hidden station is never written, so its key stays null.
			Assert.Null(m_Api["[sio],station"]);
		}

		[Fact]
		public void SerialPageSavesTheLastGoodTimeoutForAnEntryOutOfRange()
		{
			Set("[sio],timeout", "9");
			DriverControl page = Page("guiportsio");
			// Typed into the box's edit field, not yet taken as the box's value.
			Control typed = EditField(Get<NumericUpDown>(page, "udTimeout"));
			typed.Text = "200";
			// 200 is outside the box's range, so the save keeps the last accepted value 9. It
			// still returns 0 rather than refusing.
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("9", m_Api["[sio],timeout"]);
			typed.Text = "x";
			// A non-number behaves the same way: accepted with 0, and 9 is saved.
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("9", m_Api["[sio],timeout"]);
		}

		[Fact]
		public void MachinePageOffersTheNineModelsOfTheSdfFilesAndSavesModelAndStation()
		{
			// The @default@ keys hold the values that bnDefault loads.
			Set("[node],model", "7", "[node],StaNo", "5", "@default@[node],model", "2", "@default@[node],StaNo", "1");
			DriverControl page = Page("guimachinesio");
			Assert.IsType<BradeVel.Drivers.GARNEREX_INVS.MachineSIOControl>(page);
			ComboBox series = Get<ComboBox>(page, "cbSeries");
			NumericUpDown station = Get<NumericUpDown>(page, "udSlaveAddr");
			// Each of the nine models has an .sdf file of the same name in the copied SDF folder.
			Assert.Equal(9, series.Items.Count);
			string sdf = Path.Combine(Path.GetDirectoryName(typeof(DriverProperty).Assembly.Location), "SDF");
			foreach (string model in series.Items)
				Assert.True(File.Exists(Path.Combine(sdf, model + ".sdf")), model);
			// The model key is the combo index: "7" selects item 7.
			Assert.Equal(7, series.SelectedIndex);
			Assert.Equal(5m, station.Value);

			series.SelectedIndex = 8;
			station.Value = 200;
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("8", m_Api["[node],model"]);
			Assert.Equal("200", m_Api["[node],StaNo"]);

			// Default sets the controls and writes both keys to the API at once, with no
			// DoDataExchange call.
			Get<Button>(page, "bnDefault").PerformClick();
			Assert.Equal(2, series.SelectedIndex);
			Assert.Equal("2", m_Api["[node],model"]);
			Assert.Equal("1", m_Api["[node],StaNo"]);
		}

		[Theory]
		[InlineData("guibitdevice", "BR20.3", "... BR", "BR", "20.3", "...", "7.1", "7.1")]
		[InlineData("guibitdevice", "4.2", "... BR", "...", "4.2", "BR", "012.15", "BR12.15")]
		[InlineData("guiworddevice", "20", "...", "...", "20", "...", "0023", "23")]
		[InlineData("guidsystemdevice", "5", "...", "...", "5", "...", "09", "9")]
		public void DevicePageShowsItsTypesAndSavesTheAddressInCanonicalForm(string group, string stored, string types,
			string shownType, string shown, string type, string typed, string saved)
		{
			// Row fields: the group, the stored address, the combo's items joined by spaces, the
			// type and address shown, then the type and address typed and the value saved. A
			// stored "BR20.3" splits into type BR and address 20.3. Choosing BR with "012.15"
			// saves "BR12.15", while "..." saves the bare address.
			Set("dev,model", "7", "dev,address", stored);
			DriverControl page = Page(group);
			ComboBox combo = Get<ComboBox>(page, "ComboDeviceType");
			TextBox address = Get<TextBox>(page, "EditAddress");
			Assert.Equal(types, Items(combo));
			Assert.Equal(shownType, combo.Text);
			Assert.Equal(shown, address.Text);

			combo.Text = type;
			address.Text = typed;
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal(saved, m_Api["dev,address"]);
		}

		[Theory]
		[InlineData("guiworddevice", "...", "12.3")]
		[InlineData("guiworddevice", "...", "")]
		[InlineData("guiworddevice", "...", "123456789012345678901234567890123")]
		[InlineData("guibitdevice", "BR", "x1")]
		[InlineData("guidsystemdevice", "...", "BR1")]
		public void DevicePageRefusesAnAddressThatDoesNotRoundTripOrIsNoSystemDevice(string group, string type, string typed)
		{
			// Refused entries: a dotted word address, an empty address, a 33-digit number, a bit
			// address with a letter, and a BR address on the system-device page.
			Set("dev,model", "7", "dev,address", "8");
			DriverControl page = Page(group);
			TextBox address = Get<TextBox>(page, "EditAddress");
			Get<ComboBox>(page, "ComboDeviceType").Text = type;
			address.Text = typed;
			// The refusal leaves the stored "8" untouched.
			Assert.Equal(uint.MaxValue, page.DoDataExchange(true));
			Assert.Equal("8", m_Api["dev,address"]);
		}

		[Fact]
		public void DevicePageReplacesAnUnreadableStoredAddressWithTheDefault()
		{
			Set("dev,model", "7", "dev,address", "Q12");
			DriverControl page = Page("guibitdevice");
			Assert.Equal("0.0", m_Api["dev,address"]);
			Assert.Equal("...", Get<ComboBox>(page, "ComboDeviceType").Text);
			Assert.Equal("0.0", Get<TextBox>(page, "EditAddress").Text);

			// a default that the word page's types do not take (a BR device) is asked for and
			// stored once, and the page opens without an address
			string table = Path.Combine(Path.GetTempPath(), "garnerex-" + m_ID + ".txt");
			// The file is deleted right after the API is built, yet the API still knows the BR
			// type, so its constructor has read the table by then.
			File.WriteAllText(table, "0x0080=BR\n");
			DefaultCountingApi api = new DefaultCountingApi(table);
			File.Delete(table);
			api["dev,model"] = "7";
			// Registering again under the same ID makes the next Page call use this API in place
			// of m_Api.
			DriverProperty.SetDriverAPI(m_ID, api);
			page = Page("guiworddevice");
			// The count covers every GetDefaultAddress call made while the word page opens.
			Assert.Equal(2, api.m_Defaults);
			Assert.Equal("BR0", api["dev,address"]);
			Assert.Equal("", Get<TextBox>(page, "EditAddress").Text);
		}

		/// <summary>
		/// Counts GetDefaultAddress calls and otherwise behaves as FileDriverAPI.
		/// </summary>
		private class DefaultCountingApi : FileDriverAPI
		{
			public int m_Defaults;

			public DefaultCountingApi(string deviceTableFile)
				: base(null, deviceTableFile)
			{
			}

			public override byte GetDefaultAddress(ushort model, byte kind, ref byte[] item)
			{
				m_Defaults++;
				return base.GetDefaultAddress(model, kind, ref item);
			}
		}

		[Fact]
		public void DetailsListsTheWordSignalsOfTheModelsSdfFileAndOkFillsTheAddress()
		{
			Set("dev,model", "7", "dev,address", "20");
			DriverControl page = Page("guiworddevice");
			string[] listed = null;
			// Details returns no message boxes. The picker lists the five word signals of model
			// 7's file in address order, and picking "0023" puts it in the address box.
			Assert.Empty(Details(page, picker =>
			{
				listed = Listed(picker);
				Pick(picker, "0023");
			}));
			Assert.Equal(new[] { "0001 Operation command", "0002 Frequency reference", "0020 Inverter status",
				"0023 Output frequency", "0026 Output current" }, listed);
			Assert.Equal("0023", Get<TextBox>(page, "EditAddress").Text);
			Assert.Equal(0u, page.DoDataExchange(true));
			// The picked "0023" is saved without leading zeros, as "23".
			Assert.Equal("23", m_Api["dev,address"]);
		}

		[Fact]
		public void DetailsCutsTheTwoLetterPrefixOffAndListsBitSignalsWithIt()
		{
			// Model 2 with a BR address stored with a leading zero.
			Set("dev,model", "2", "dev,address", "BR020.3");
			DeviceControl page = (DeviceControl)Page("guibitdevice");
			string before = null;
			string[] listed = null;
			Details(page, picker =>
			{
				// before is read while the picker is open, so it shows the address box with the BR
				// prefix already cut off and the zero dropped.
				before = page.EditAddress.Text;
				listed = Listed(picker);
				Pick(picker, "BR0001.2");
			});
			Assert.Equal("20.3", before);
			// After Details, the page's public fields record type BR, a bit page, and the model
			// file path, which joins "SDF/" after the directory separator.
			Assert.Equal("BR", page.strDeviceType);
			Assert.True(page.BitFlag);
			Assert.EndsWith(Path.DirectorySeparatorChar + "SDF/VS mini J7.sdf", page.path);
			Assert.Equal(8, listed.Length);
			Assert.Equal("BR0001.0 Run forward", listed[0]);
			// Picking "BR0001.2" puts only "0001.2" in the box. The BR type is kept and added back
			// on save as "BR1.2".
			Assert.Equal("0001.2", page.EditAddress.Text);
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("BR1.2", m_Api["dev,address"]);
		}

		[Theory]
		[InlineData("guibitdevice", "0001.0")]
		[InlineData("guiworddevice", "0001")]
		public void DetailsPutsThePlaceholderInPlaceOfAnAddressThatCannotBeSaved(string group, string placeholder)
		{
			// The typed "x" cannot be saved, so the box holds the placeholder while the picker is
			// open. The step presses no button and nothing is saved, so "8" stays.
			Set("dev,model", "0", "dev,address", "8");
			DriverControl page = Page(group);
			TextBox address = Get<TextBox>(page, "EditAddress");
			address.Text = "x";
			string shown = null;
			Details(page, picker => shown = address.Text);
			Assert.Equal(placeholder, shown);
			Assert.Equal("8", m_Api["dev,address"]);
		}

		[Fact]
		public void DetailsWarnsWithoutPickerForAModelWithoutSdfFile()
		{
			// Model 9 lies past the nine models that have SDF files.
			Set("dev,model", "9", "dev,address", "20");
			DriverControl page = Page("guiworddevice");
			bool picked = false;
			List<string> boxes = Details(page, picker => picked = true);
			// One warning box is recorded, and the picker step never runs.
			Assert.Equal(new[] { "Warning: The signal definition file of this model does not exist." }, boxes);
			Assert.False(picked);
		}

		[Fact]
		public void SummariesListTheSerialAndMachineSettings()
		{
			// siotype 2 is expected to read as two-wire RS-422 and speed "0192" as 19200. No
			// station line appears, matching the hidden station controls.
			Set("[sio],siotype", "2", "[sio],speed", "0192", "[sio],timeout", "4", "[sio],txwait", "10",
				"[node],model", "3", "[node],StaNo", "12");
			string sio = Summary("[sio,summary]");
			Assert.Contains("SIO Type : RS-422 (2 wire)", sio);
			Assert.Contains("Speed : 19200", sio);
			Assert.Contains("Timeout : 4 sec", sio);
			Assert.Contains("Transmission Wait : 10 ms", sio);
			Assert.DoesNotContain("Station", sio);
			// The machine summary is exactly two lines, each ended by a new line, as Lines builds
			// it.
			Assert.Equal(Lines("Inverter model : VS mini V7", "Slave address : 12"), Summary("[node,summary]"));
			// This driver gives no LAN summary.
			Assert.Null(Summary("[lan,summary]"));
		}
	}
}
