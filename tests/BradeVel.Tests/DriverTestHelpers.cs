using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.HostStubs;
using Xunit;

namespace BradeVel.Tests
{
	/// <summary>
	/// A driver as the host uses it: m_Driver with a FileDriverAPI in memory over the driver's
	/// device table, registered with DriverProperty.SetDriverAPI under an ID of each test's own;
	/// its pages (NewGUI) and summaries, and their controls found by name. devices null: the API
	/// has no device table.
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
			m_Api = new FileDriverAPI(null, devices == null ? null : FileDriverAPI.DeviceTableFile(devices));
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
	/// from its own message loop; records their titles and the message boxes' texts. An answer
	/// that throws cancels its window; Check reports it.
	/// </summary>
	internal sealed class Answers : IDisposable
	{
		private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
		private readonly Queue<Action<Form>> m_Steps;
		private readonly Queue<DialogResult> m_Replies;
		private readonly Action<Form> m_Answer;
		public readonly List<string> Titles = new List<string>();
		public readonly List<string> Messages = new List<string>();
		public int Unexpected;
		public Exception Error;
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
			: this(null, steps)
		{
		}

		/// <summary>
		/// With replies, message boxes take no step: they get the replies in turn, then Yes.
		/// </summary>
		public Answers(DialogResult[] replies, params Action<Form>[] steps)
		{
			m_Steps = new Queue<Action<Form>>(steps);
			m_Replies = replies == null ? null : new Queue<DialogResult>(replies);
			m_Answer = Next;
			Start();
		}

		/// <summary>The text of a message box; null for any other window.</summary>
		public static string MessageText(Form f)
		{
			FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			return text == null ? null : (string)text.GetValue(f);
		}

		private void Next(Form f)
		{
			if (m_Replies != null && MessageText(f) != null)
			{
				f.DialogResult = m_Replies.Count > 0 ? m_Replies.Dequeue() : DialogResult.Yes;
			}
			else if (m_Steps.Count > 0)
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
				string text = MessageText(top);
				if (text != null)
					Messages.Add(text);
				// run from the window's message loop, not inside Tick: a timer does not tick
				// again while its Tick runs, and an answer may open the next modal window
				m_Pending = true;
				top.BeginInvoke((MethodInvoker)delegate
				{
					m_Pending = false;
					try
					{
						m_Answer(top);
					}
					catch (Exception ex)
					{
						Error = Error ?? ex;
						top.DialogResult = DialogResult.Cancel;
					}
				});
			};
			m_Timer.Start();
		}

		public int Left
		{
			get { return m_Steps.Count; }
		}

		/// <summary>
		/// Fails when an answer threw, a step is left or a window came unexpected, saying the
		/// windows' titles and detail; gives the message boxes' texts.
		/// </summary>
		public List<string> Check(string detail = "")
		{
			if (Error != null)
			{
				throw new Exception("answer failed: " + Error.Message, Error);
			}
			Assert.True(Left == 0 && Unexpected == 0, "windows: " + string.Join(" / ", Titles.ToArray()) + detail);
			return Messages;
		}

		public void Dispose()
		{
			m_Timer.Dispose();
		}
	}
}
