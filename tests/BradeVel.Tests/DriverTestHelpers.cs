using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.HostStubs;

namespace BradeVel.Tests
{
	/// <summary>
	/// A driver as the host uses it: m_Driver with a FileDriverAPI in memory over the driver's
	/// device table, registered with DriverProperty.SetDriverAPI under an ID of each test's own;
	/// its pages (NewGUI) and summaries, and their controls found by name.
	/// </summary>
	public abstract class DriverTests
	{
		private static int s_NextID = 1000;
		protected readonly DriverProperty m_Driver;
		protected readonly FileDriverAPI m_Api;
		protected readonly uint m_ID = (uint)Interlocked.Increment(ref s_NextID);

		protected DriverTests(DriverProperty driver, string devices)
		{
			m_Driver = driver;
			m_Api = new FileDriverAPI(null, FileDriverAPI.DeviceTableFile(devices));
			DriverProperty.SetDriverAPI(m_ID, m_Api);
		}

		/// <summary>Stores key, value, key, value, ... in the API.</summary>
		protected void Set(params string[] pairs)
		{
			for (int i = 0; i < pairs.Length; i += 2)
			{
				m_Api[pairs[i]] = pairs[i + 1];
			}
		}

		protected DriverControl Page(string group)
		{
			return (DriverControl)m_Driver.NewGUI(m_ID, group);
		}

		protected string Summary(string key)
		{
			return (string)m_Driver.GetPropertySummary(m_ID, key);
		}

		protected static T Get<T>(Control page, string name) where T : Control
		{
			return (T)page.Controls.Find(name, true)[0];
		}

		/// <summary>The combo box's items, joined by spaces.</summary>
		protected static string Items(ComboBox cb)
		{
			string[] items = new string[cb.Items.Count];
			cb.Items.CopyTo(items, 0);
			return string.Join(" ", items);
		}

		/// <summary>A summary's text: each line ended by a new line.</summary>
		protected static string Lines(params string[] lines)
		{
			return string.Join(Environment.NewLine, lines) + Environment.NewLine;
		}

		/// <summary>The text box inside the up-down box: what is typed there is not yet its value.</summary>
		protected static Control EditField(NumericUpDown ud)
		{
			foreach (Control child in ud.Controls)
			{
				if (child is TextBox)
				{
					return child;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Answers the modal windows opened on this thread while it lives, the topmost first, each
	/// from its own message loop; records their titles.
	/// </summary>
	internal sealed class Answers : IDisposable
	{
		private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
		private readonly Queue<Action<Form>> m_Steps;
		private readonly Action<Form> m_Answer;
		public readonly List<string> Titles = new List<string>();
		public int Unexpected;
		private bool m_Pending;

		/// <summary>Every window goes to answer.</summary>
		public Answers(Action<Form> answer)
		{
			m_Steps = new Queue<Action<Form>>();
			m_Answer = answer;
			Start();
		}

		/// <summary>
		/// One step per window, in order; one window more than expected is closed and counted in
		/// Unexpected, so that the test fails, not hangs.
		/// </summary>
		public Answers(Action<Form>[] steps)
		{
			m_Steps = new Queue<Action<Form>>(steps);
			m_Answer = Next;
			Start();
		}

		private void Next(Form f)
		{
			if (m_Steps.Count > 0)
			{
				m_Steps.Dequeue()(f);
			}
			else
			{
				Unexpected++;
				f.Close();
			}
		}

		private void Start()
		{
			m_Timer.Interval = 100;
			m_Timer.Tick += delegate
			{
				Form top = null;
				foreach (Form f in Application.OpenForms)
					if (f.Visible && f.Modal)
						top = f;
				if (top == null || m_Pending)
					return;
				Titles.Add(top.Text);
				// run from the window's message loop, not inside Tick: a timer does not tick
				// again while its Tick runs, and an answer may open the next modal window
				m_Pending = true;
				top.BeginInvoke((MethodInvoker)delegate
				{
					m_Pending = false;
					m_Answer(top);
				});
			};
			m_Timer.Start();
		}

		public int Left
		{
			get { return m_Steps.Count; }
		}

		public void Dispose()
		{
			m_Timer.Dispose();
		}
	}
}
