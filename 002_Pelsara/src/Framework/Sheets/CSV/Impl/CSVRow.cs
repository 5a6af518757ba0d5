/*
 * Row wrappers for CSV tables: the base class holds its element as object, and the generic
 * subclass exposes it typed by casting on each read.
 */
namespace Pelsara.Framework.Sheets.CSV.Impl
{
	public class CSVRow : IRow
	{
		public CSVRow(object element)
		{
			Element = element;
		}

		public object Element
		{
			get;
			set;
		}

		public void Update()
		{
			throw new System.NotImplementedException();
		}

		public void Delete()
		{
			throw new System.NotImplementedException();
		}
	}

	public class CSVRow<T> : CSVRow, IRow<T>
	{
		public CSVRow(T element) : base(element)
		{
		}

		public new T Element
		{
			// Throws InvalidCastException if the base Element was set to something that isn't a T.
			get { return (T) base.Element; }
			set { base.Element = value; }
		}
	}
}
