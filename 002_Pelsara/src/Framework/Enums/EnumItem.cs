using System;
using UnityEngine;

namespace Pelsara.Framework.Enums
{
	/// <summary>
	/// One value of an <see cref="Enum{T}"/> list. Each item is an asset of its own, so subclasses
	/// carry the data that belongs to the value. Items compare by their serialized order.
	/// </summary>
	public class EnumItem : ScriptableObject, IComparable<EnumItem>
	{
		#region Serialized Fields

		/// <summary>
		/// Sort position of the item; subclasses expose it, for example as a render order.
		/// </summary>
		[SerializeField]
		protected int order;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the asset name of the item.
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Gets the name qualified with the item type, for example "LocationID.Garage", for logs.
		/// </summary>
		public string FullName
		{
			get { return this.GetType().Name + "." + this.name; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Orders items by their order field, lowest first.
		/// </summary>
		public int CompareTo(EnumItem other)
		{
			return this.order.CompareTo(other.order);
		}

		#endregion
	}
}
