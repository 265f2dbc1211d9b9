/*
 * Tests the DDX rules of DriverControl through TestPage, a small page with one control for each
 * exchange form; DIG_MTM is the driver behind the inherited helpers and the API store. Loaded
 * writes key/value pairs into the store first and only then gives the page its API and Group,
 * because setting Group with an API set is what loads the page. The remaining tests cover summary
 * text, nested lookup by name, loading once, unknown groups, the host default button and each
 * driver's own name and maker.
 */
using System;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Tests
{
	/// <summary>The base library rules the driver pages rest on; where a driver is wanted, DIG_MTM.</summary>
	public class BaseClassesTests : DriverTests
	{
		public BaseClassesTests()
			: base(new BradeVel.Drivers.DIG_MTM.DriverProperty(), "DIG_MTM")
		{
		}

		/// <summary>A page with one control of each DDX form; the radios sit in a nested panel.</summary>
		private class TestPage : DriverControl
		{
			public CheckBox ck = new CheckBox();
			public RadioButton ra = new RadioButton();
			public RadioButton rb = new RadioButton();
			public ComboBox cb = new ComboBox();
			public NumericUpDown ud = new NumericUpDown();
			/// <summary>
			/// tx is exchanged by its name with default "5" and range "1" to "9", whereas ud is
			/// bound to the control object and limited only by its Maximum of 10.
			/// </summary>
			public NumericUpDown tx = new NumericUpDown();
			public int Loads;

			public TestPage()
			{
				ck.Name = "ck";
				ck.Text = "Check";
				ra.Name = "ra";
				ra.Text = "Alpha";
				rb.Name = "rb";
				rb.Text = "Beta";
				cb.Items.AddRange(new object[] { "x", "y" });
				ud.Maximum = 10;
				tx.Name = "tx";
				Panel pn = new Panel();
				pn.Controls.AddRange(new Control[] { ra, rb });
				Controls.AddRange(new Control[] { ck, pn, cb, ud, tx });
				// With this title and footer, k,ud appears in the summary as "Count : 4 pcs"; keys
				// that have no title show the key itself, as k,r does.
				m_TitleTbl["k,ud"] = "Count";
				m_FooterTbl["k,ud"] = "pcs";
			}

			public override uint DoDataExchange(bool bSave)
			{
				// Only load passes (bSave false) are counted, so a test can see how often setting
				// Group loaded the page.
				Loads += bSave ? 0 : 1;
				DDX_Check(bSave, ck, "k,ck");
				// Both radios share k,r: a save stores "A" or "B" for whichever one is checked,
				// and a load checks the radio whose value matches.
				DDX_Radio(bSave, ra, "k,r", "A");
				DDX_Radio(bSave, rb, "k,r", "B");
				// The combo's index maps to the stored strings: index 0 is "cx" and index 1 is
				// "cy".
				DDX_Combo(bSave, cb, "k,cb", new string[] { "cx", "cy" });
				DDX_Text(bSave, ud, "k,ud");
				DDX_Text(bSave, "tx", "k,tx", "5", "1", "9");
				return 0;
			}

			public Control Get(string name)
			{
				return ControlGet(name);
			}

			public void Show(string name, bool visible)
			{
				ControlShow(name, visible);
			}
		}

		private class CountingDevice : DeviceControl
		{
			public int Initializes;

			public override void ControlInitialize(string strGroup, ushort usModel, string strAddress)
			{
				Initializes++;
				// Gives device code 0 a matching "..." combo entry; Initializes lets the test
				// prove that repeating the same Group runs this only once.
				m_Tbl = new System.Collections.Hashtable();
				m_Tbl[0] = "...";
				((ComboBox)ControlGet("ComboDeviceType")).Items.Add("...");
			}
		}

		private TestPage Loaded(params string[] pairs)
		{
			Set(pairs);
			TestPage page = new TestPage();
			page.DriverAPIs = m_Api;
			page.Group = "guitest";
			return page;
		}

		[Fact]
		public void DdxFormsMoveValuesBothWays()
		{
			TestPage page = Loaded("k,ck", "1", "k,r", "B", "k,cb", "cy", "k,ud", "50", "k,tx", "12");
			Assert.True(page.ck.Checked);
			Assert.True(page.rb.Checked);
			Assert.Equal(1, page.cb.SelectedIndex);
			// ud loaded "50" and is capped at its Maximum of 10; tx loaded "12", which is above 9,
			// and falls back to its default of 5.
			Assert.Equal(10m, page.ud.Value);
			Assert.Equal(5m, page.tx.Value);

			page.ck.Checked = false;
			page.ra.Checked = true;
			page.cb.SelectedIndex = 0;
			page.ud.Value = 7;
			page.tx.Value = 3;
			page.DoDataExchange(true);
			Assert.Equal("0", m_Api["k,ck"]);
			Assert.Equal("A", m_Api["k,r"]);
			Assert.Equal("cx", m_Api["k,cb"]);
			Assert.Equal("7", m_Api["k,ud"]);
			Assert.Equal("3", m_Api["k,tx"]);
		}

		[Fact]
		public void ALoadLeavesControlsOfMissingOrUnknownValuesAlone()
		{
			// "Z" matches neither radio, "cz" matches no combo string and k,tx is missing, so the
			// load keeps the current choices and tx takes its default.
			TestPage page = Loaded("k,r", "Z", "k,cb", "cz");
			page.ra.Checked = true;
			page.cb.SelectedIndex = 1;
			page.DoDataExchange(false);
			Assert.True(page.ra.Checked);
			Assert.Equal(1, page.cb.SelectedIndex);
			Assert.Equal(5m, page.tx.Value);
		}

		[Fact]
		public void SummaryUsesTitlesAndFootersTheCheckedRadioAndShownControlsOnly()
		{
			TestPage page = Loaded("k,ck", "1", "k,r", "B", "k,cb", "cx", "k,ud", "4");
			// Hiding tx drops its line from the summary; the unchecked Alpha radio is left out as
			// well.
			page.Show("tx", false);
			string text = (string)page.GetSummary();
			Assert.Contains("Count : 4 pcs", text);
			Assert.Contains("Check : ON", text);
			Assert.Contains("k,r : Beta", text);
			Assert.Contains("k,cb : x", text);
			Assert.DoesNotContain("Alpha", text);
			Assert.DoesNotContain("k,tx", text);
		}

		[Fact]
		public void ControlGetFindsNestedControlsByName()
		{
			TestPage page = new TestPage();
			Assert.Same(page.rb, page.Get("rb"));
			Assert.Null(page.Get("nothing"));
		}

		[Fact]
		public void PageLoadsOnceWhenGroupIsSetWithAnApi()
		{
			TestPage page = new TestPage();
			page.Group = "guitest";
			// Without an API, setting Group loads nothing; once the API is set, repeating the same
			// Group loads only once.
			Assert.Equal(0, page.Loads);
			page.DriverAPIs = m_Api;
			page.Group = "guitest";
			page.Group = "guitest";
			Assert.Equal(1, page.Loads);

			m_Api["dev,address"] = "7";
			CountingDevice device = new CountingDevice();
			device.DriverAPIs = m_Api;
			device.Group = "guiworddevice";
			device.Group = "guiworddevice";
			Assert.Equal(1, device.Initializes);
			Assert.Equal("7", ((TextBox)device.Controls.Find("EditAddress", true)[0]).Text);
		}

		[Fact]
		public void UnknownGroupGivesNoPage()
		{
			Assert.Null(new DriverProperty().NewGUI(m_ID, "guiportsio"));
			Assert.Null(Page("guiunknown"));
		}

		[Fact]
		public void DefaultButtonLoadsTheHostDefaultsWithoutStoringThem()
		{
			// The stored values differ from the @default@ values, so the test can see the button
			// load 0 and 1 into the controls while the store still holds mode "1".
			Set("[sio],mode", "1", "[sio],txtimeout", "9", "@default@[sio],mode", "0", "@default@[sio],txtimeout", "1");
			Control page = Page("guiportsio");
			Get<Button>(page, "bnDefault").PerformClick();
			Assert.True(Get<RadioButton>(page, "rdCompatibility").Checked);
			Assert.Equal(1m, Get<NumericUpDown>(page, "udTxTimeout").Value);
			Assert.Equal("1", m_Api["[sio],mode"]);
		}

		[Theory]
		[InlineData(typeof(BradeVel.Drivers.DIG_MTM.DriverProperty), "DIG MTM", "DIG")]
		[InlineData(typeof(BradeVel.Drivers.TSMTC200.DriverProperty), "TS MTC200", "TS")]
		[InlineData(typeof(BradeVel.Drivers.GARNEREX_INVS.DriverProperty), "GARNEREX Inverter", "GARNEREX")]
		public void EachDriverNamesItselfFromItsStringResource(Type driver, string name, string maker)
		{
			DriverProperty property = (DriverProperty)Activator.CreateInstance(driver);
			Assert.Equal(name, property.GetPropertyName(m_ID));
			Assert.Equal(maker, property.GetPropertyMakerName(m_ID));
		}
	}
}
