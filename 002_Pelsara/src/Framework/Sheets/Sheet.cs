using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.Framework.Sheets
{
	/// <summary>
	/// Untyped base of the sheet assets: where the sheet is imported from, and its rows.
	/// </summary>
	public abstract class Sheet : ScriptableObject
	{
		#region Properties

		/// <summary>
		/// Gets the URL of the spreadsheet document the rows are imported from.
		/// </summary>
		public abstract string DocumentUrl { get; }

		/// <summary>
		/// Gets the name of the worksheet (tab) inside the document.
		/// </summary>
		public abstract string WorksheetName { get; }

		/// <summary>
		/// Gets whether records run along the columns (each row is one field) instead of down the
		/// rows.
		/// </summary>
		public abstract bool IsTransposed { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Returns the records cast to <typeparamref name="U"/>; throws if a record is not one.
		/// </summary>
		public abstract List<U> GetRecordsAs<U>();

		#endregion
	}

	/// <summary>
	/// A sheet asset holding one record of type T per row. The asset's data file lists the rows in
	/// its <c>records</c> field; subclasses build their key index from them in OnEnable.
	/// </summary>
	/// <typeparam name="T">The [Serializable] record type.</typeparam>
	public abstract class Sheet<T> : Sheet, IEnumerable<T>
	{
		#region Serialized Fields

		[SerializeField]
		protected List<T> records = new List<T>();

		#endregion

		#region Properties

		public int Count
		{
			get { return this.records.Count; }
		}

		/// <summary>
		/// Gets the record at the given row position.
		/// </summary>
		public T this[int index]
		{
			get { return this.records[index]; }
		}

		#endregion

		#region Methods

		public override List<U> GetRecordsAs<U>()
		{
			return this.records.Cast<U>().ToList();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return this.records.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion
	}
}
