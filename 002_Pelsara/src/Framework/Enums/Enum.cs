using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.Enums
{
	/// <summary>
	/// Untyped base of the enum assets, as returned by <see cref="EnumRegistry"/>. Items are found
	/// by their key, which is the name of the item's asset file (see EnumRegistry).
	/// </summary>
	public abstract class Enum : ScriptableObject
	{
		/// <summary>
		/// Gets the item whose asset has the given key.
		/// </summary>
		/// <returns>The item, or null if no such item belongs to this enum.</returns>
		public EnumItem GetEnumItem(string key)
		{
			EnumItem item = Resources.Load(EnumRegistry.Folder + key) as EnumItem;

			return item != null && this.Contains(item) ? item : null;
		}

		/// <summary>
		/// Gets the item with the given key as <typeparamref name="TItem"/>, or null if it is not
		/// in this enum or has another type.
		/// </summary>
		public TItem GetEnumItem<TItem>(string key) where TItem : EnumItem
		{
			return this.GetEnumItem(key) as TItem;
		}

		protected abstract bool Contains(EnumItem item);
	}

	/// <summary>
	/// An asset listing the items of one enum, in their declared order. Subclasses are the concrete
	/// assets (WindowIDs, RarityLibrary, ...).
	/// </summary>
	/// <typeparam name="T">The item type.</typeparam>
	public abstract class Enum<T> : Enum, IEnumerable<T> where T : EnumItem
	{
		#region Serialized Fields

		[SerializeField]
		private List<T> items = new List<T>();

		#endregion

		#region Properties

		private static Enum<T> values;

		/// <summary>
		/// Gets the enum asset whose items are of type T, found through the registry. Only a
		/// successful lookup is cached.
		/// </summary>
		public static Enum<T> Values
		{
			get
			{
				if (values == null)
				{
					values = (Enum<T>)EnumRegistry.GetEnum(typeof(Enum<T>));
				}
				return values;
			}
		}

		public int Count
		{
			get { return this.items.Count; }
		}

		public T this[int index]
		{
			get { return this.items[index]; }
		}

		#endregion

		#region Methods

		public IEnumerator<T> GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		protected override bool Contains(EnumItem item)
		{
			return this.items.Contains(item as T);
		}

		#endregion
	}
}
