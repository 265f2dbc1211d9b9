using System;
using System.Collections.Generic;
using System.Text;

namespace BradeVel.BaseClasses.Utility
{
	/// <summary>
	/// Helpers for driver editors.
	/// </summary>
	public class EditDriver
	{
		/// <summary>
		/// One line of a CSV file split into its fields: fields are separated by commas; a field
		/// in double quotes may hold commas, and "" inside it stands for one quote.
		/// Example: <c>a,"b,c","say ""hi""",</c> gives a | b,c | say "hi" | (empty).
		/// </summary>
		public class CsvRecord
		{
			private List<string> m_Fields = new List<string>();

			public CsvRecord(string line)
			{
				StringBuilder field = new StringBuilder();
				bool bQuoted = false;
				for (int i = 0; i < line.Length; i++)
				{
					char ch = line[i];
					if (bQuoted)
					{
						if (ch != '"')
							field.Append(ch);
						else if (i + 1 < line.Length && line[i + 1] == '"')
							field.Append(line[++i]);
						else
							bQuoted = false;
					}
					else if (ch == '"')
						bQuoted = true;
					else if (ch == ',')
					{
						m_Fields.Add(field.ToString());
						field.Length = 0;
					}
					else
						field.Append(ch);
				}
				m_Fields.Add(field.ToString());
			}

			/// <summary>The number of fields.</summary>
			public int GetCols()
			{
				return m_Fields.Count;
			}

			public string this[int index]
			{
				get { return m_Fields[index]; }
			}
		}
	}
}
