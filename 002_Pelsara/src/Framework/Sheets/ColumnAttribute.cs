using System;

namespace Pelsara.Framework.Sheets
{
	/// <summary>
	/// Names the spreadsheet column (or, in a transposed sheet, the row label) that fills a record
	/// field when the sheet is imported.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ColumnAttribute : Attribute
	{
		public string Name { get; set; }
	}
}
