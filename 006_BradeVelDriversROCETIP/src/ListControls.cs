using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.Drivers.ROC_ETIP
{
	/// <summary>
	/// A list or combo entry showing a text and carrying an index (a data type index, or -1 for
	/// "All").
	/// </summary>
	public class ListBoxItem
	{
		private string m_Text;
		private int m_Index;

		public ListBoxItem(string text, int index)
		{
			m_Text = text;
			m_Index = index;
		}

		public int Index
		{
			get { return m_Index; }
		}

		public override string ToString()
		{
			return m_Text;
		}
	}

	/// <summary>Orders items by their text, ignoring case.</summary>
	public class UpperCompare : IComparer
	{
		public int Compare(object x, object y)
		{
			return String.CompareOrdinal(x.ToString().ToUpper(), y.ToString().ToUpper());
		}
	}

	/// <summary>Orders ComboData items by data type name, ignoring case.</summary>
	public class CompareClass : IComparer
	{
		public int Compare(object x, object y)
		{
			return String.Compare(((ComboData)x).DataType, ((ComboData)y).DataType, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>A data type name bound to a combo box (display and value member "DataType").</summary>
	public class ComboData
	{
		private string m_DataType;

		public ComboData(string dataType)
		{
			m_DataType = dataType;
		}

		public string DataType
		{
			get { return m_DataType; }
		}

		public override string ToString()
		{
			return m_DataType;
		}
	}

	/// <summary>
	/// A data grid column edited through a drop-down list: while a cell is edited the combo box is
	/// laid over it (as a child of the grid), and a picked item is written to the cell at once. The
	/// combo hides when it loses the focus.
	/// </summary>
	public class DataGridComboBoxColumn : DataGridColumnStyle
	{
		public ComboBox comboBox;
		private CurrencyManager m_Source;
		private int m_Row;
		private bool m_bEditing;

		public DataGridComboBoxColumn()
		{
			comboBox = new CellComboBox();
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox.Visible = false;
			comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
			comboBox.Leave += new EventHandler(comboBox_Leave);
		}

		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_bEditing || comboBox.SelectedIndex == -1)
				return;
			ColumnStartedEditing(comboBox);
			if (m_Row < m_Source.Count)
			{
				SetColumnValueAtRow(m_Source, m_Row, comboBox.Text);
				Invalidate();
			}
		}

		private void comboBox_Leave(object sender, EventArgs e)
		{
			m_bEditing = false;
			comboBox.Visible = false;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
			DataGrid grid = DataGridTableStyle.DataGrid;
			if (readOnly || ReadOnly || !comboBox.Enabled || !cellIsVisible || grid == null)
			{
				comboBox.Visible = false;
				return;
			}
			m_bEditing = false;
			m_Source = source;
			m_Row = rowNum;
			comboBox.Parent = grid;
			comboBox.Bounds = bounds;
			object value = (rowNum < source.Count) ? GetColumnValueAtRow(source, rowNum) : NullText;
			comboBox.SelectedIndex = comboBox.FindStringExact(value.ToString());
			m_bEditing = true;
			comboBox.Visible = true;
			comboBox.BringToFront();
			comboBox.Focus();
		}

		/// <summary>The value is already in the cell; the combo stays while it has the focus.</summary>
		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			if (!comboBox.Focused)
				comboBox_Leave(comboBox, EventArgs.Empty);
			return true;
		}

		protected override void Abort(int rowNum)
		{
			comboBox_Leave(comboBox, EventArgs.Empty);
		}

		protected override void ConcedeFocus()
		{
			if (!comboBox.Focused)
				comboBox_Leave(comboBox, EventArgs.Empty);
		}

		/// <summary>Keeps its keys from the grid, so the arrows move in the list, not between rows.</summary>
		private class CellComboBox : ComboBox
		{
			protected override bool ProcessKeyMessage(ref Message m)
			{
				return ProcessKeyEventArgs(ref m);
			}
		}

		protected override int GetMinimumHeight()
		{
			return comboBox.PreferredHeight;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return comboBox.PreferredHeight;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			return new Size(Width, comboBox.PreferredHeight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Paint(g, bounds, source, rowNum, Brushes.White, Brushes.Black, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			g.FillRectangle(backBrush, bounds);
			object value = (rowNum < source.Count) ? GetColumnValueAtRow(source, rowNum) : null;
			string text = (value == null || value is DBNull) ? NullText : value.ToString();
			g.DrawString(text, DataGridTableStyle.DataGrid.Font, foreBrush, bounds);
		}
	}

	/// <summary>
	/// The first array dimension of a tag. While the data type combo given to SetDTCombo shows
	/// BOOL, the arrows step to the next multiple of 32, since BOOL arrays come in blocks of 32.
	/// </summary>
	public class MyNumUpDown : NumericUpDown
	{
		private ComboBox m_DTCombo;

		public void SetDTCombo(ComboBox combo)
		{
			m_DTCombo = combo;
		}

		private bool IsBool
		{
			get { return m_DTCombo != null && m_DTCombo.Text == "BOOL"; }
		}

		public override void UpButton()
		{
			if (!IsBool)
			{
				base.UpButton();
				return;
			}
			if (UserEdit)
				ValidateEditText();
			Value = Math.Min(Maximum, (Math.Floor(Value / 32) + 1) * 32);
		}

		public override void DownButton()
		{
			if (!IsBool)
			{
				base.DownButton();
				return;
			}
			if (UserEdit)
				ValidateEditText();
			Value = Math.Max(Minimum, (Math.Ceiling(Value / 32) - 1) * 32);
		}
	}
}
