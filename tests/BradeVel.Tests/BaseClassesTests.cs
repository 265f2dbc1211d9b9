using System.Threading;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.HostStubs;
using Xunit;

namespace BradeVel.Tests
{
	/// <summary>The base library rules the driver pages rest on.</summary>
	public class BaseClassesTests
	{
		private static int s_NextID = 2000;
		private readonly FileDriverAPI m_Api = new FileDriverAPI(null, FileDriverAPI.DeviceTableFile("DIG_MTM"));

		/// <summary>A page with one control of each DDX form; the radios sit in a nested panel.</summary>
		private class TestPage : DriverControl
		{
			public CheckBox ck = new CheckBox();
			public RadioButton ra = new RadioButton();
			public RadioButton rb = new RadioButton();
			public ComboBox cb = new ComboBox();
			public NumericUpDown ud = new NumericUpDown();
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
				m_TitleTbl["k,ud"] = "Count";
				m_FooterTbl["k,ud"] = "pcs";
			}

			public override uint DoDataExchange(bool bSave)
			{
				Loads += bSave ? 0 : 1;
				DDX_Check(bSave, ck, "k,ck");
				DDX_Radio(bSave, ra, "k,r", "A");
				DDX_Radio(bSave, rb, "k,r", "B");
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
				m_Tbl = new System.Collections.Hashtable();
				m_Tbl[0] = "...";
				((ComboBox)ControlGet("ComboDeviceType")).Items.Add("...");
			}
		}

		private TestPage Loaded(params string[] pairs)
		{
			for (int i = 0; i < pairs.Length; i += 2)
			{
				m_Api[pairs[i]] = pairs[i + 1];
			}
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
			Assert.Equal("3", m_Api["K,TX"]);
		}

		[Fact]
		public void ALoadLeavesControlsOfMissingOrUnknownValuesAlone()
		{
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
			uint id = (uint)Interlocked.Increment(ref s_NextID);
			DriverProperty.SetDriverAPI(id, m_Api);
			Assert.Null(new DriverProperty().NewGUI(id, "guiportsio"));
			Assert.Null(new BradeVel.Drivers.DIG_MTM.DriverProperty().NewGUI(id, "guiunknown"));
		}

		[Fact]
		public void DefaultButtonLoadsTheHostDefaultsWithoutStoringThem()
		{
			uint id = (uint)Interlocked.Increment(ref s_NextID);
			DriverProperty.SetDriverAPI(id, m_Api);
			m_Api["[sio],mode"] = "1";
			m_Api["[sio],txtimeout"] = "9";
			m_Api["@default@[sio],mode"] = "0";
			m_Api["@default@[sio],txtimeout"] = "1";
			Control page = (Control)new BradeVel.Drivers.DIG_MTM.DriverProperty().NewGUI(id, "guiportsio");
			DigMtmTests.Get<Button>(page, "bnDefault").PerformClick();
			Assert.True(DigMtmTests.Get<RadioButton>(page, "rdCompatibility").Checked);
			Assert.Equal(1m, DigMtmTests.Get<NumericUpDown>(page, "udTxTimeout").Value);
			Assert.Equal("1", m_Api["[sio],mode"]);
		}
	}
}
