/*
 * Tests for the TSMTC200 driver's serial port, machine and device pages, and its summaries. Each
 * test presets API keys with Set or m_Api and builds a page through Page. It then checks the
 * controls, changes them, calls DoDataExchange(true) and checks what was written back to the API
 * or what the summary text says.
 */
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Tests
{
	/// <summary>Driver 002 (TSMTC200) as the host uses it: NewGUI/GetPropertySummary with the stand-in API.</summary>
	public class Tsmtc200Tests : DriverTests
	{
		public Tsmtc200Tests()
			: base(new BradeVel.Drivers.TSMTC200.DriverProperty(), "TSMTC200")
		{
		}

		/// <summary>A machine record: station 5, format code (1), staff byte 9, pump on (2).</summary>
		private void SetMachine(string model)
		{
			Set("[node],model", model, "[node],pcno", "7", "[node],PCNo", "7", "[node],format", "0", "[node],staff", "3", "[node],pump,pump_dtr", "0");
			// These bytes conflict with the plain keys set above, which shows which source each
			// page and the summary read.
			m_Api["[node],mtcsio"] = new byte[] { 5, 1, 9, 2 };
		}

		[Fact]
		public void SerialPageLoadsEditsAndSavesEverySetting()
		{
			// The codes map to controls: siotype 2 is RS-422 two-wire, and "0576" is shown as
			// 57600.
			Set("[sio],siotype", "2", "[sio],speed", "0576", "[sio],length", "1", "[sio],parity", "4", "[sio],stop", "2",
				"[sio],flow", "4", "[sio],timeout", "9", "[sio],retry", "4", "[sio],txwait", "12");
			DriverControl page = Page("guiportsio");
			Assert.True(Get<RadioButton>(page, "rdRS422_2").Checked);
			Assert.Equal("57600", Get<ComboBox>(page, "cbSpeed").Text);
			Assert.True(Get<RadioButton>(page, "rdLength7").Checked);
			Assert.True(Get<RadioButton>(page, "rdParityOdd").Checked);
			Assert.True(Get<RadioButton>(page, "rdStop2").Checked);
			Assert.True(Get<RadioButton>(page, "rdFlowEr").Checked);
			Assert.Equal(9m, Get<NumericUpDown>(page, "udTimeout").Value);
			Assert.Equal(4m, Get<NumericUpDown>(page, "udRetry").Value);
			Assert.Equal(12m, Get<NumericUpDown>(page, "udTxWait").Value);
			Assert.False(Get<NumericUpDown>(page, "udStation").Visible);

			Get<RadioButton>(page, "rdRS422_4").Checked = true;
			// Speed index 0 is saved as "0024", and the extreme values 127, 0 and 255 are saved as
			// typed.
			Get<ComboBox>(page, "cbSpeed").SelectedIndex = 0;
			Get<RadioButton>(page, "rdLength8").Checked = true;
			Get<RadioButton>(page, "rdParityNone").Checked = true;
			Get<RadioButton>(page, "rdStop1").Checked = true;
			Get<RadioButton>(page, "rdFlowXONXOFF").Checked = true;
			Get<NumericUpDown>(page, "udTimeout").Value = 127;
			Get<NumericUpDown>(page, "udRetry").Value = 0;
			Get<NumericUpDown>(page, "udTxWait").Value = 255;
			Assert.Equal(0u, page.DoDataExchange(true));

			Assert.Equal("4", m_Api["[sio],siotype"]);
			Assert.Equal("0024", m_Api["[sio],speed"]);
			Assert.Equal("2", m_Api["[sio],length"]);
			Assert.Equal("1", m_Api["[sio],parity"]);
			Assert.Equal("1", m_Api["[sio],stop"]);
			Assert.Equal("2", m_Api["[sio],flow"]);
			Assert.Equal("127", m_Api["[sio],timeout"]);
			Assert.Equal("0", m_Api["[sio],retry"]);
			Assert.Equal("255", m_Api["[sio],txwait"]);
		}

		[Fact]
		public void MachinePageShowsTheMachineRecordAndSeriesAndSavesThem()
		{
			SetMachine("1");
			DriverControl page = Page("guimachinesio");
			// Station, format, staff and pump come from [node],mtcsio, not from their own keys.
			Assert.Equal(5m, Get<NumericUpDown>(page, "udStation").Value);
			// These come from the byte record: station 5, format byte 1 as Code, and pump byte 2
			// as the DTR checkbox.
			Assert.True(Get<RadioButton>(page, "rbCode").Checked);
			Assert.True(Get<RadioButton>(page, "rbStation8").Checked);
			Assert.True(Get<CheckBox>(page, "cbPumpDTR").Checked);
			Assert.Equal("FJ, MJ, UPV Series 1 Series 2 (no PC number)", Items(Get<ComboBox>(page, "cbSeries")));
			Assert.Equal(1, Get<ComboBox>(page, "cbSeries").SelectedIndex);
			Assert.Equal(7m, Get<NumericUpDown>(page, "udPCNo").Value);
			Assert.True(Get<NumericUpDown>(page, "udPCNo").Enabled);

			Get<ComboBox>(page, "cbSeries").SelectedIndex = 2;
			// Series 2 has no PC number, so the field and its label are disabled.
			Assert.False(Get<NumericUpDown>(page, "udPCNo").Enabled);
			Assert.False(Get<Label>(page, "lbPCNo").Enabled);
			Get<RadioButton>(page, "rbStation4").Checked = true;
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("2", m_Api["[node],model"]);
			// The station is saved into pcno as 5, the format as 1, the staff as 4 and the pump as
			// 2.
			Assert.Equal("5", m_Api["[node],pcno"]);
			Assert.Equal("1", m_Api["[node],format"]);
			Assert.Equal("4", m_Api["[node],staff"]);
			Assert.Equal("2", m_Api["[node],pump,pump_dtr"]);
		}

		[Fact]
		public void StationAndPcNumberAreSavedUnderTheirOwnKeys()
		{
			SetMachine("0");
			DriverControl page = Page("guimachinesio");
			Assert.True(Get<NumericUpDown>(page, "udPCNo").Enabled);
			Get<NumericUpDown>(page, "udPCNo").Value = 12;
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("5", m_Api["[node],pcno"]);
			// The station goes to the lowercase pcno key and the PC number to PCNo.
			Assert.Equal("12", m_Api["[node],PCNo"]);
		}

		[Theory]
		[InlineData("64", "64")]
		[InlineData("65", "7")]
		[InlineData("100", "7")]
		public void PcNumberOutsideItsRangeFallsBackToTheLastAccepted(string typed, string saved)
		{
			SetMachine("1");
			DriverControl page = Page("guimachinesio");
			// Typed into the field's text box: setting NumericUpDown.Text on Mono clamps at once.
			EditField(Get<NumericUpDown>(page, "udPCNo")).Text = typed;
			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal(saved, m_Api["[node],PCNo"]);
		}

		[Theory]
		[InlineData("guibitdevice", "0", "X Y R G H A L S E T C D B P V", ".")]
		[InlineData("guiworddevice", "2", "X Y R G H A L S E T C D B P V I O J K U M Q", "W")]
		[InlineData("guidsystemdevice", "0", "D B", null)]
		[InlineData("guidsystemdevice", "1", "D B U M Q", null)]
		public void DevicePagesListTheDevicesOfTheirGroupAndModel(string group, string model, string devices, string button)
		{
			Set("dev,model", model, "dev,address", "D100");
			DriverControl page = Page(group);
			// The device list depends on both the page and the model; BtnSep appears with "." on
			// the bit page, "W" on the word page, and not at all on the system page.
			Assert.Equal(devices, Items(Get<ComboBox>(page, "ComboDeviceType")));
			Assert.Equal(button != null, Get<Button>(page, "BtnSep").Visible);
			if (button != null)
			{
				Assert.Equal(button, Get<Button>(page, "BtnSep").Text);
			}
		}

		[Fact]
		public void DevicePagesLoadAndSaveTheAddressInCanonicalForm()
		{
			Set("dev,model", "1", "dev,address", "K010.3");
			DriverControl page = Page("guibitdevice");
			Assert.Equal("K", Get<ComboBox>(page, "ComboDeviceType").Text);
			// Leading zeros are dropped on load, so K010.3 shows as "10.3".
			Assert.Equal("10.3", Get<TextBox>(page, "EditAddress").Text);

			Get<ComboBox>(page, "ComboDeviceType").Text = "C";
			Get<TextBox>(page, "EditAddress").Text = "007.15";
			Assert.Equal(0u, page.DoDataExchange(true));
			// Saving joins the device and the address in the same form, so "007.15" is stored as
			// C7.15.
			Assert.Equal("C7.15", m_Api["dev,address"]);

			// An address the API cannot convert (bit 16) is refused, the stored one kept.
			Get<TextBox>(page, "EditAddress").Text = "7.16";
			// 0xffffffff is the failure result; the API keeps its old value.
			Assert.Equal(0xffffffffu, page.DoDataExchange(true));
			Assert.Equal("C7.15", m_Api["dev,address"]);
		}

		[Theory]
		[InlineData("guidsystemdevice", "1", "X10", "D0")]
		[InlineData("guibitdevice", "0", "I5", "X0.0")]
		[InlineData("guiworddevice", "0", null, "X0")]
		public void AddressThePageDoesNotListIsReplacedByTheDefault(string group, string model, string address, string replaced)
		{
			Set("dev,model", model, "dev,address", address);
			DriverControl page = Page(group);
			// An address the page does not list, or none at all, is replaced on load by the first
			// device at 0, written into the API and shown without its device letter.
			Assert.Equal(replaced, m_Api["dev,address"]);
			Assert.Equal(replaced.Substring(1), Get<TextBox>(page, "EditAddress").Text);
		}

		[Theory]
		[InlineData(31, "D1")]
		[InlineData(32, null)]
		public void DeviceStringOver32CharactersIsRefused(int length, string saved)
		{
			Set("dev,model", "1", "dev,address", "B2");
			DriverControl page = Page("guiworddevice");
			Get<ComboBox>(page, "ComboDeviceType").Text = "D";
			// 30 zeros and "1" plus "D" make 32 characters, which is accepted and stored as D1;
			// one more zero makes 33, which is refused, and B2 is kept.
			Get<TextBox>(page, "EditAddress").Text = new string('0', length - 1) + "1";
			Assert.Equal(saved != null ? 0u : 0xffffffffu, page.DoDataExchange(true));
			Assert.Equal(saved ?? "B2", m_Api["dev,address"]);
		}

		[Fact]
		public void SummariesOfPortAndNode()
		{
			Set("[sio],siotype", "1", "[sio],speed", "0096", "[sio],length", "2", "[sio],parity", "2", "[sio],stop", "1",
				"[sio],flow", "1", "[sio],timeout", "3", "[sio],retry", "2", "[sio],txwait", "0");
			Assert.Equal(Lines("SIO Type : RS-232C", "Speed : 9600", "Data Length : 8 bits", "Parity : Even", "Stop Bits : 1 bit",
				"Flow Control : None", "Timeout : 3 sec", "Retry : 2", "Transmission Wait : 0 ms"), Summary("[sio,summary]"));

			SetMachine("1");
			// The node summary reads the plain keys, not the byte record: Station No. shows pcno
			// 7, format 0 shows as SUM, staff 3 and pump 0.
			Assert.Equal(Lines("Station No. : 7", "Format : SUM", "Stations : 3", "Pump port DTR/ER control : OFF", "Series : Series 1",
				"PC No. : 7"), Summary("[node,summary]"));
			// This driver gives no LAN summary, so the result is null.
			Assert.Null(Summary("[lan,summary]"));
		}
	}
}
