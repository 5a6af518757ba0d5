using System.Collections.Generic;
using System.Text;

namespace Pelsara.Framework.Helpers.CommaSeperatedValues
{
	/// <summary>
	/// Reads comma-separated text as RFC 4180 describes it: cells split by commas, rows by CRLF,
	/// LF or CR; a cell may be enclosed in double quotes, and then holds commas, line breaks and
	/// doubled quotes ("") as text. A quote anywhere else in a cell is kept as text.
	/// </summary>
	public static class CsvReader
	{
		/// <summary>
		/// Appends one list of cells per row of the text to rows. Empty cells are empty strings; an
		/// empty line is a row with one empty cell, and a line break at the very end adds no row.
		/// </summary>
		public static void Parse(string text, List<List<string>> rows)
		{
			var row = new List<string>();
			var cell = new StringBuilder();
			bool inRow = false;
			bool inQuotes = false;
			bool wasQuoted = false;

			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				CharType type = GetCharType(c);
				inRow = true;

				if (inQuotes)
				{
					if (type != CharType.Encapsulation)
					{
						cell.Append(c);
					}
					else if (i + 1 < text.Length && text[i + 1] == '"')
					{
						cell.Append('"');
						i++;
					}
					else
					{
						inQuotes = false;
					}
				}
				else if (type == CharType.Encapsulation && cell.Length == 0 && !wasQuoted)
				{
					inQuotes = true;
					wasQuoted = true;
				}
				else if (type == CharType.Seperator)
				{
					row.Add(cell.ToString());
					cell.Length = 0;
					wasQuoted = false;
				}
				else if (c == '\r' || c == '\n')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					row.Add(cell.ToString());
					rows.Add(row);
					row = new List<string>();
					cell.Length = 0;
					wasQuoted = false;
					inRow = false;
				}
				else
				{
					cell.Append(c);
				}
			}

			if (inRow)
			{
				row.Add(cell.ToString());
				rows.Add(row);
			}
		}

		private static CharType GetCharType(char c)
		{
			switch (c)
			{
				case ',':
					return CharType.Seperator;
				case '"':
					return CharType.Encapsulation;
				default:
					return CharType.Normal;
			}
		}
	}
}
