/*
 * Edits an IPv4 address as four digit-only boxes; Text joins the boxes with dots on read and
 * splits a dotted string into them on write.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// IPv4 address field: four number boxes (0-255) between dots. Text is the dotted address,
	/// an empty box counting as 0; '.' moves to the next box.
	/// </summary>
	public class IPControl : System.Windows.Forms.UserControl
	{
		private TextBox[] m_Fields = new TextBox[4];

		public IPControl()
		{
			Size = new System.Drawing.Size(150, 22);
			for (int i = 0; i < 4; i++)
			{
				m_Fields[i] = DriverControl.Place(this, new TextBox(), "ipField" + i, null, i * 37, 0, 30, 20);
				m_Fields[i].MaxLength = 3;
				m_Fields[i].KeyPress += new KeyPressEventHandler(Field_KeyPress);
				if (i > 0)
				{
					DriverControl.Place(this, new Label(), "ipDot" + i, ".", i * 37 - 7, 2, 7, 18);
				}
			}
		}

		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get
			{
				string[] parts = new string[4];
				for (int i = 0; i < 4; i++)
				{
					int n;
					int.TryParse(m_Fields[i].Text, out n);
					// An empty or unparsable box reads as 0, and a value over 255 reads as 255.
					parts[i] = Math.Min(n, 255).ToString();
				}
				return string.Join(".", parts);
			}
			set
			{
				string[] parts = (value == null ? "" : value).Split('.');
				for (int i = 0; i < 4; i++)
				{
					m_Fields[i].Text = (i < parts.Length) ? parts[i].Trim() : "";
				}
			}
		}

		private void Field_KeyPress(object sender, KeyPressEventArgs e)
		{
			int i = Array.IndexOf(m_Fields, sender);
			if (e.KeyChar == '.')
			{
				if (i < 3)
				{
					m_Fields[i + 1].Focus();
					m_Fields[i + 1].SelectAll();
				}
				// The dot is never typed into a box; in the fourth box it does nothing.
				e.Handled = true;
			}
			else if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != '\b')
			{
				e.Handled = true;
			}
		}
	}
}
