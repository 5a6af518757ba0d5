using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Helpers.CommaSeperatedValues;

namespace Pelsara.Framework.Sheets.CSV.Impl
{
	/// <summary>
	/// One worksheet downloaded as CSV and read into records of the target type. The first row
	/// (the first column when transposed) holds the names that [Column] attributes refer to; each
	/// further row fills one record. A cell converts to the field's type: text, numbers and bools
	/// as written (invariant culture), enums and enum items by name, DateTimeUnity from a date, and
	/// arrays from comma-separated values in one cell. Empty cells leave the default value.
	/// </summary>
	public class CSVTable : ITable
	{
		private readonly List<IRow> rows = new List<IRow>();

		/// <param name="documentUrl">The document URL ending with "/d/&lt;id&gt;/".</param>
		public CSVTable(Type targetSheetRecordType, string documentUrl, string worksheetName, bool isTransposed)
		{
			List<List<string>> cells = Download(documentUrl, worksheetName, isTransposed);
			if (cells.Count == 0)
			{
				return;
			}

			List<string> names = cells[0];
			for (int i = 1; i < cells.Count; i++)
			{
				if (cells[i].All(string.IsNullOrEmpty))
				{
					continue;
				}
				this.rows.Add(new CSVRow(ReadRecord(targetSheetRecordType, names, cells[i])));
			}
		}

		public static List<string> GetColumnNames(string documentUrl, string worksheetName, bool isTransposed)
		{
			List<List<string>> cells = Download(documentUrl, worksheetName, isTransposed);
			return cells.Count > 0 ? cells[0] : new List<string>();
		}

		public IRow Get(int rowNumber)
		{
			return this.rows[rowNumber];
		}

		public IList<IRow> GetAllRows()
		{
			return this.rows;
		}

		/// <summary>
		/// Fetches the worksheet through the document's CSV query and returns it row by row, the
		/// grid turned around first when the sheet is transposed.
		/// </summary>
		private static List<List<string>> Download(string documentUrl, string worksheetName, bool isTransposed)
		{
			string text;
			using (var client = new HttpClient())
			{
				text = client.GetStringAsync(documentUrl + "gviz/tq?tqx=out:csv&sheet=" + Uri.EscapeDataString(worksheetName)).GetAwaiter().GetResult();
			}

			var cells = new List<List<string>>();
			CsvReader.Parse(text, cells);
			if (!isTransposed)
			{
				return cells;
			}

			var transposed = new List<List<string>>();
			int width = cells.Count == 0 ? 0 : cells.Max(row => row.Count);
			for (int column = 0; column < width; column++)
			{
				transposed.Add(cells.Select(row => column < row.Count ? row[column] : "").ToList());
			}
			return transposed;
		}

		private static object ReadRecord(Type type, List<string> names, List<string> cells)
		{
			object record = Activator.CreateInstance(type);
			for (Type declaring = type; declaring != null; declaring = declaring.BaseType)
			{
				foreach (FieldInfo field in declaring.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var column = field.GetCustomAttribute<ColumnAttribute>();
					int index = column == null ? -1 : names.IndexOf(column.Name);
					if (index >= 0 && index < cells.Count && cells[index].Trim().Length > 0)
					{
						field.SetValue(record, Convert(cells[index].Trim(), field.FieldType));
					}
				}
			}
			return record;
		}

		private static object Convert(string cell, Type type)
		{
			if (type == typeof(string))
			{
				return cell;
			}
			if (type.IsArray)
			{
				string[] parts = cell.Split(',').Select(part => part.Trim()).Where(part => part.Length > 0).ToArray();
				Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++)
				{
					array.SetValue(Convert(parts[i], type.GetElementType()), i);
				}
				return array;
			}
			if (type.IsEnum)
			{
				return System.Enum.Parse(type, cell, true);
			}
			if (type == typeof(DateTimeUnity))
			{
				return (DateTimeUnity)DateTime.Parse(cell, CultureInfo.InvariantCulture);
			}
			if (typeof(EnumItem).IsAssignableFrom(type))
			{
				return FindEnumItem(cell, type);
			}
			return System.Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Looks the name up in the enum of the item type or of its nearest base item type that has
		/// one; throws if no item of that type has the name.
		/// </summary>
		private static EnumItem FindEnumItem(string name, Type type)
		{
			for (Type itemType = type; itemType != typeof(EnumItem); itemType = itemType.BaseType)
			{
				var values = EnumRegistry.GetEnum(typeof(Enum<>).MakeGenericType(itemType)) as IEnumerable;
				if (values == null)
				{
					continue;
				}
				foreach (EnumItem item in values)
				{
					if (type.IsInstanceOfType(item) && string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
					{
						return item;
					}
				}
			}
			throw new FormatException("No " + type.Name + " is named '" + name + "'");
		}
	}
}
