using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// Base of every settings page. The page moves its control values to and from the driver API's
	/// property store (m_api[key]) with the DDX_* forms inside DoDataExchange(bSave): bSave false
	/// loads the controls from the store, true saves them into it; 0 means success.
	/// NewGUI sets DriverAPIs, then Group; the first Group set with an API loads the page once.
	/// </summary>
	public class DriverControl : System.Windows.Forms.UserControl, IDriverControl
	{
		protected DriverAPI m_api;
		/// <summary>Property key to the title the summary shows for it (default: the key itself).</summary>
		protected Hashtable m_TitleTbl = new Hashtable();
		/// <summary>Property key to the text the summary shows after its value (a unit).</summary>
		protected Hashtable m_FooterTbl = new Hashtable();
		/// <summary>True while GetSummary runs DoDataExchange(false).</summary>
		protected bool m_IsSummary;

		private string m_strGroup;
		private bool m_bLoaded;
		private bool m_bDefault;
		private StringBuilder m_Summary = new StringBuilder();

		/// <summary>Raised by PerformClosed when the page goes away.</summary>
		public event EventHandler Closed;

		public DriverAPI DriverAPIs
		{
			get
			{
				return m_api;
			}
			set
			{
				m_api = value;
			}
		}

		public virtual string Group
		{
			get
			{
				return m_strGroup;
			}
			set
			{
				m_strGroup = value;
				if (m_api != null && !m_bLoaded)
				{
					m_bLoaded = true;
					FirstLoad();
				}
			}
		}

		/// <summary>The first load of the page from the store.</summary>
		internal virtual void FirstLoad()
		{
			UpdateData(false);
		}

		public virtual uint DoDataExchange(bool bSave)
		{
			return 0;
		}

		protected uint UpdateData(bool bSave)
		{
			return DoDataExchange(bSave);
		}

		/// <summary>
		/// The page's settings as text, one "title : value [footer]" line per shown setting, made by
		/// running DoDataExchange(false) with m_IsSummary set.
		/// </summary>
		public object GetSummary()
		{
			m_Summary = new StringBuilder();
			m_IsSummary = true;
			try
			{
				DoDataExchange(false);
			}
			finally
			{
				m_IsSummary = false;
			}
			return m_Summary.ToString();
		}

		/// <summary>strTitle is a property key (its m_TitleTbl entry is shown) or a title.</summary>
		public virtual void AddSummary(string strTitle, string strValue)
		{
			string strName = m_TitleTbl[strTitle] as string;
			string strFooter = m_FooterTbl[strTitle] as string;
			m_Summary.Append(strName != null ? strName : strTitle).Append(" : ").Append(strValue);
			if (strFooter != null && strFooter.Length > 0)
			{
				m_Summary.Append(" ").Append(strFooter);
			}
			m_Summary.Append(Environment.NewLine);
		}

		/// <summary>The control of that Name anywhere on the page, or null.</summary>
		protected Control ControlGet(string name)
		{
			return FindControl(this, name);
		}

		private static Control FindControl(Control parent, string name)
		{
			foreach (Control ctrl in parent.Controls)
			{
				if (ctrl.Name == name)
				{
					return ctrl;
				}
				Control found = FindControl(ctrl, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		protected void ControlShow(string name, bool visible)
		{
			Control ctrl = ControlGet(name);
			if (ctrl != null)
			{
				ctrl.Visible = visible;
			}
		}

		protected void ControlEnable(string name, bool enabled)
		{
			Control ctrl = ControlGet(name);
			if (ctrl != null)
			{
				ctrl.Enabled = enabled;
			}
		}

		/// <summary>Loads the host's defaults (DriverAPI.GetDefaultProperty) into the controls.</summary>
		protected void SetDefaultValue()
		{
			SetDefaultValue(false);
		}

		/// <summary>
		/// Loads the host's default of each key the page exchanges into its control (a key without
		/// a default keeps its value); with bSave true they are also stored at once.
		/// </summary>
		protected void SetDefaultValue(bool bSave)
		{
			m_bDefault = true;
			try
			{
				DoDataExchange(false);
			}
			finally
			{
				m_bDefault = false;
			}
			if (bSave)
			{
				DoDataExchange(true);
			}
		}

		protected void PerformClosed(object sender, EventArgs e)
		{
			if (Closed != null)
			{
				Closed(sender, e);
			}
		}

		/// <summary>The value a load shows for key: stored, or the host default in SetDefaultValue.</summary>
		private string LoadValue(string key)
		{
			object obj;
			if (m_bDefault)
			{
				string strDefault;
				m_api.GetDefaultProperty(key, out strDefault);
				obj = strDefault;
			}
			else
			{
				obj = m_api[key];
			}
			return obj == null ? null : Convert.ToString(obj, CultureInfo.InvariantCulture);
		}

		private bool InSummary(Control ctrl)
		{
			return m_IsSummary && ctrl.Visible;
		}

		private static string TextOf(Control ctrl)
		{
			NumericUpDown ud = ctrl as NumericUpDown;
			if (ud != null)
			{
				return ud.Value.ToString(CultureInfo.InvariantCulture);
			}
			return ctrl.Text;
		}

		private void LoadText(Control ctrl, string key, string str)
		{
			if (str != null)
			{
				NumericUpDown ud = ctrl as NumericUpDown;
				decimal dec;
				if (ud == null)
				{
					ctrl.Text = str;
				}
				else if (decimal.TryParse(str, NumberStyles.Number, CultureInfo.InvariantCulture, out dec))
				{
					ud.Value = Math.Min(ud.Maximum, Math.Max(ud.Minimum, dec));
				}
			}
			if (InSummary(ctrl))
			{
				AddSummary(key, TextOf(ctrl));
			}
		}

		/// <summary>A control's text (a NumericUpDown's value) and m_api[key].</summary>
		protected void DDX_Text(bool bSave, Control ctrl, string key)
		{
			if (bSave)
			{
				m_api[key] = TextOf(ctrl);
				return;
			}
			LoadText(ctrl, key, LoadValue(key));
		}

		/// <summary>As DDX_Text, with def taking the place of a value missing or outside min..max.</summary>
		protected void DDX_Text(bool bSave, string ctrlName, string key, string def, string min, string max)
		{
			Control ctrl = ControlGet(ctrlName);
			string str = bSave ? TextOf(ctrl) : LoadValue(key);
			decimal dec;
			if (str == null || !decimal.TryParse(str, NumberStyles.Number, CultureInfo.InvariantCulture, out dec)
				|| dec < decimal.Parse(min, CultureInfo.InvariantCulture) || dec > decimal.Parse(max, CultureInfo.InvariantCulture))
			{
				str = def;
			}
			if (bSave)
			{
				m_api[key] = str;
				return;
			}
			LoadText(ctrl, key, str);
		}

		/// <summary>Checked is stored as "1", unchecked as "0".</summary>
		protected void DDX_Check(bool bSave, CheckBox ctrl, string key)
		{
			if (bSave)
			{
				m_api[key] = ctrl.Checked ? "1" : "0";
				return;
			}
			string str = LoadValue(key);
			if (str != null)
			{
				ctrl.Checked = (str == "1");
			}
			if (InSummary(ctrl))
			{
				AddSummary(ctrl.Text, ctrl.Checked ? "ON" : "OFF");
			}
		}

		/// <summary>One of the radio buttons sharing key: saving a checked one stores its value.</summary>
		protected void DDX_Radio(bool bSave, RadioButton ctrl, string key, string value)
		{
			if (bSave)
			{
				if (ctrl.Checked)
				{
					m_api[key] = value;
				}
				return;
			}
			string str = LoadValue(key);
			if (str == value)
			{
				ctrl.Checked = true;
			}
			if (InSummary(ctrl) && (str != null ? str == value : ctrl.Checked))
			{
				AddSummary(key, ctrl.Text);
			}
		}

		protected void DDX_Radio(bool bSave, string ctrlName, string key, string value)
		{
			DDX_Radio(bSave, (RadioButton)ControlGet(ctrlName), key, value);
		}

		/// <summary>The selected item stores values[SelectedIndex].</summary>
		protected void DDX_Combo(bool bSave, ComboBox ctrl, string key, string[] values)
		{
			if (bSave)
			{
				if (ctrl.SelectedIndex >= 0 && ctrl.SelectedIndex < values.Length)
				{
					m_api[key] = values[ctrl.SelectedIndex];
				}
				return;
			}
			int index = Array.IndexOf(values, LoadValue(key));
			if (index >= 0 && index < ctrl.Items.Count)
			{
				ctrl.SelectedIndex = index;
			}
			if (InSummary(ctrl))
			{
				AddSummary(key, ctrl.Text);
			}
		}

		protected void DDX_Combo(bool bSave, string ctrlName, string key, params string[] values)
		{
			DDX_Combo(bSave, (ComboBox)ControlGet(ctrlName), key, values);
		}

		/// <summary>Adds a control to parent at (x, y) with size (w, h); the base pages are laid out with it.</summary>
		internal static T Place<T>(Control parent, T ctrl, string name, string text, int x, int y, int w, int h) where T : Control
		{
			ctrl.Name = name;
			if (text != null)
			{
				ctrl.Text = text;
			}
			ctrl.Location = new Point(x, y);
			ctrl.Size = new Size(w, h);
			parent.Controls.Add(ctrl);
			return ctrl;
		}

		internal static NumericUpDown PlaceUpDown(Control parent, string name, int x, int y, int min, int max, int value)
		{
			NumericUpDown ud = Place(parent, new NumericUpDown(), name, null, x, y, 70, 20);
			ud.Minimum = min;
			ud.Maximum = max;
			ud.Value = value;
			return ud;
		}
	}
}
