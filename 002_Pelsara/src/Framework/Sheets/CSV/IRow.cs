/*
 * Defines CSV rows and tables with untyped and typed views. The generic interfaces hide the
 * untyped members with new, so callers get typed rows and elements.
 */
using System.Collections.Generic;

namespace Pelsara.Framework.Sheets.CSV
{
	public interface IRow
	{
		object Element { get; set; }

		void Update();

		void Delete();
	}

	public interface IRow<T> : IRow
	{
		new T Element { get; set; }
	}

	public interface ITable
	{
		IRow Get(int rowNumber);

		IList<IRow> GetAllRows();
	}

	public interface ITable<T> : ITable
	{
		new IRow<T> Get(int rowNumber);

		new IList<IRow<T>> GetAllRows();
	}
}
