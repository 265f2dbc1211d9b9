/*
 * Exercises the DIG_MTM driver's pages and summaries through the DriverTests base. Each test
 * stores keys in the in-memory API with Set, builds a page with Page(group) or a text with
 * Summary(key), and checks the controls found by name. Page tests then edit the controls, call
 * DoDataExchange(true) and read back what was written to the API. DoDataExchange returns 0 when
 * the page saved its values and uint.MaxValue when it refused them; on a refusal the stored key
 * keeps its old value. xUnit builds a new instance for each test, so each test registers its API
 * under an ID of its own and no stored keys are shared.
 */
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Tests
{
	/// <summary>Driver 001 (DIG_MTM) as the host uses it: NewGUI/GetPropertySummary with the stand-in API.</summary>
	public class DigMtmTests : DriverTests
	{
		/// <summary>
		/// Passes "DIG_MTM" as the device table name, so the base builds the API over that name's
		/// device table file.
		/// </summary>
		public DigMtmTests()
			: base(new BradeVel.Drivers.DIG_MTM.DriverProperty(), "DIG_MTM")
		{
		}

		[Fact]
		public void SerialPageLoadsEditsAndSavesItsKeys()
		{
			// Mode "1" is expected to load as rdExtension and machine number 3 as udStationSub.
			// The stored speed "0192" is expected to show as 19200.
			Set("[sio],mode", "1", "[sio],machineno", "3", "[sio],communicationtype", "1", "[sio],terminator", "1",
				"[sio],checksum", "1", "[sio],ack", "0", "[sio],nak", "1", "[sio],txtimeout", "9", "[sio],speed", "0192");
			DriverControl page = Page("guiportsio");
			Assert.True(Get<RadioButton>(page, "rdExtension").Checked);
			Assert.Equal(3m, Get<NumericUpDown>(page, "udStationSub").Value);
			Assert.Equal("1:1 Binary", Get<ComboBox>(page, "cbCommunication").Text);
			Assert.True(Get<RadioButton>(page, "rdCR").Checked);
			Assert.True(Get<CheckBox>(page, "ckNAK").Checked);
			Assert.Equal("19200", Get<ComboBox>(page, "cbSpeed").Text);

			// Switches to compatible mode, CR+LF and ACK on. The asserts below expect mode "0",
			// terminator "0" and ack "1" to be saved.
			Get<RadioButton>(page, "rdCompatibility").Checked = true;
			Get<ComboBox>(page, "cbCommunication").SelectedIndex = 2;
			Get<RadioButton>(page, "rdCRLF").Checked = true;
			Get<NumericUpDown>(page, "udTxTimeout").Value = 12;
			Get<CheckBox>(page, "ckACK").Checked = true;
			// 0 means the page accepted every value and wrote it to the API.
			Assert.Equal(0u, page.DoDataExchange(true));

			Assert.Equal("0", m_Api["[sio],mode"]);
			Assert.Equal("2", m_Api["[sio],communicationtype"]);
			Assert.Equal("0", m_Api["[sio],terminator"]);
			Assert.Equal("12", m_Api["[sio],txtimeout"]);
			Assert.Equal("1", m_Api["[sio],ack"]);
			// nak, machineno and speed were not edited and keep their loaded values. The machine
			// number is still saved after compatible mode is chosen.
			Assert.Equal("1", m_Api["[sio],nak"]);
			Assert.Equal("3", m_Api["[sio],machineno"]);
			Assert.Equal("0192", m_Api["[sio],speed"]);
		}

		[Fact]
		public void BinaryCommunicationInExtendedModeTakesAwayXonXoffAndTheTerminator()
		{
			// Extended mode with communication type 3. In that mode the terminator panel and
			// XON/XOFF are disabled, and the stored flow "2" is not kept: the save writes "1".
			Set("[sio],mode", "1", "[sio],communicationtype", "3", "[sio],flow", "2");
			DriverControl page = Page("guiportsio");
			Assert.False(Get<Panel>(page, "pnTerminator").Enabled);
			Assert.False(Get<RadioButton>(page, "rdFlowXONXOFF").Enabled);
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("1", m_Api["[sio],flow"]);
		}

		[Fact]
		public void LanPageSavesPollingRoundedToTensAndThePortInItsRange()
		{
			// With polling off, the cycle box is disabled but still loaded with the stored 40.
			Set("[lan],usepol", "0", "[lan],polcycle", "40", "[lan],myport", "80");
			DriverControl page = Page("guiportlan");
			CheckBox use = Get<CheckBox>(page, "ckUsePolling");
			NumericUpDown cycle = Get<NumericUpDown>(page, "nupPollingCycle");
			Assert.False(use.Checked);
			Assert.False(cycle.Enabled);
			Assert.Equal(40m, cycle.Value);

			use.Checked = true;
			// The typed 55 is expected to be saved as 60, rounded to tens. The port 80 was never
			// edited, yet it is saved as 1024, brought into its range.
			cycle.Value = 55;
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("1", m_Api["[lan],usepol"]);
			Assert.Equal("60", m_Api["[lan],polcycle"]);
			Assert.Equal("1024", m_Api["[lan],myport"]);
		}

		[Theory]
		[InlineData("guibitdevice", "0100.05", "100.5", "007.3", "7.3")]
		[InlineData("guiworddevice", "0100", "100", "0042", "42")]
		[InlineData("guidsystemdevice", "9", "9", "00", "0")]
		public void DevicePageSavesAValidAddressInCanonicalForm(string group, string stored, string shown, string typed, string saved)
		{
			// Each row gives the page group, the stored address, the text shown, the text typed
			// and the value saved. Leading zeros are dropped both ways: "0100.05" shows as
			// "100.5", and "007.3" saves as "7.3".
			Set("dev,model", "0", "dev,address", stored);
			DriverControl page = Page(group);
			Assert.Equal("...", Get<ComboBox>(page, "ComboDeviceType").Text);
			TextBox address = Get<TextBox>(page, "EditAddress");
			Assert.Equal(shown, address.Text);
			address.Text = typed;
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal(saved, m_Api["dev,address"]);
		}

		[Theory]
		[InlineData("")]
		[InlineData("12x")]
		public void DevicePageRefusesAnEmptyOrBadAddressWithTheFieldSelected(string typed)
		{
			Set("dev,model", "0", "dev,address", "100");
			DriverControl page = Page("guiworddevice");
			TextBox address = Get<TextBox>(page, "EditAddress");
			address.Text = typed;
			// uint.MaxValue marks a refused save. The stored "100" stays, and the whole typed text
			// is selected, so SelectionLength equals its length (0 for the empty entry).
			Assert.Equal(uint.MaxValue, page.DoDataExchange(true));
			Assert.Equal("100", m_Api["dev,address"]);
			Assert.Equal(typed.Length, address.SelectionLength);
		}

		[Fact]
		public void DevicePageReplacesAnUnreadableStoredAddressWithTheDefault()
		{
			// "Q12" cannot be read, so opening the page alone writes the default "0.0" to the API,
			// before any save runs.
			Set("dev,model", "0", "dev,address", "Q12");
			DriverControl page = Page("guibitdevice");
			Assert.Equal("0.0", m_Api["dev,address"]);
			Assert.Equal("0.0", Get<TextBox>(page, "EditAddress").Text);
		}

		[Fact]
		public void BaseMachineSerialPageLoadsAndSavesTheNodeKeys()
		{
			// The stored pcno 99 is expected to show as 0 in udStation, format 1 as rbCode, staff
			// 3 as rbStation3, and pump_dtr "2" as a checked box.
			Set("[node],pcno", "99", "[node],format", "1", "[node],staff", "3", "[node],pump,pump_dtr", "2");
			DriverControl page = Page("guimachinesio");
			Assert.IsType<MachineSIOControl>(page);
			Assert.Equal(0m, Get<NumericUpDown>(page, "udStation").Value);
			Assert.True(Get<RadioButton>(page, "rbCode").Checked);
			Assert.True(Get<RadioButton>(page, "rbStation3").Checked);
			Assert.True(Get<CheckBox>(page, "cbPumpDTR").Checked);

			Get<NumericUpDown>(page, "udStation").Value = 12;
			Get<RadioButton>(page, "rbStation8").Checked = true;
			Get<CheckBox>(page, "cbPumpDTR").Checked = false;
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("12", m_Api["[node],pcno"]);
			// format was not edited and keeps "1". The staff key takes the number of the checked
			// station radio, here "8".
			Assert.Equal("1", m_Api["[node],format"]);
			Assert.Equal("8", m_Api["[node],staff"]);
			Assert.Equal("0", m_Api["[node],pump,pump_dtr"]);
		}

		[Fact]
		public void BaseMachineLanPageKeepsTheNodeIPAddress()
		{
			Set("[node],IPAddress", "10.1.2.3");
			DriverControl page = Page("guimachinelan");
			IPControl ip = Get<IPControl>(page, "ipControl");
			Assert.Equal("10.1.2.3", ip.Text);
			// An octet above 255 is saved clamped to 255.
			ip.Text = "10.1.2.300";
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("10.1.2.255", m_Api["[node],IPAddress"]);
		}

		/// <summary>Compatible mode leaves out the extended settings; binary communication, the terminator.</summary>
		[Theory]
		[InlineData(new[] { "[sio],mode", "0", "[sio],machineno", "3", "[sio],txtimeout", "5", "[sio],checksum", "1", "[sio],parity", "4" },
			new[] { "Mode : Compatible", "Send Timeout : 5 sec", "Parity : Odd" }, new[] { "Machine No.", "Checksum", "Retry" })]
		[InlineData(new[] { "[sio],mode", "1", "[sio],machineno", "3", "[sio],communicationtype", "1", "[sio],checksum", "1" },
			new[] { "Machine No. : 3", "Communication : 1:1 Binary", "Checksum : ON" }, new[] { "Terminator" })]
		public void SerialSummaryLeavesOutWhatTheModeAndCommunicationDoNotUse(string[] pairs, string[] shown, string[] leftOut)
		{
			// pairs are flattened as key, value, key, value. Contains and DoesNotContain match
			// substrings, so a missing "Machine No." rules out any line holding it. In compatible
			// mode that line is absent even though machineno is stored.
			Set(pairs);
			string text = Summary("[sio,summary]");
			foreach (string line in shown)
			{
				Assert.Contains(line, text);
			}
			foreach (string line in leftOut)
			{
				Assert.DoesNotContain(line, text);
			}
		}

		[Fact]
		public void LanSummaryShowsThePollingCycleOnlyWhenPollingIsUsed()
		{
			Set("[lan],usepol", "1", "[lan],polcycle", "30", "[lan],txwait", "10");
			string text = Summary("[lan,summary]");
			Assert.Contains("Polling Cycle : 30 sec", text);
			Assert.Contains("Line Turn Around Delay : 10 ms", text);
			Assert.DoesNotContain("Retry", text);

			// Turning polling off changes the summary on the next call. The text is built from the
			// API each time, not cached.
			m_Api["[lan],usepol"] = "0";
			text = Summary("[lan,summary]");
			Assert.Contains("Use demand polling : OFF", text);
			Assert.DoesNotContain("Polling Cycle", text);
			// This driver gives no machine summary, so the [node,summary] key yields null.
			Assert.Null(Summary("[node,summary]"));
		}
	}
}
