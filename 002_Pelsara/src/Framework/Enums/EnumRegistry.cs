using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.Enums
{
	/// <summary>
	/// Finds enum assets by the 32-hex key the code names, or by their type. Keys are used as they
	/// stand in the code. Every file lives in the Resources folder "Enums":
	/// <list type="bullet">
	/// <item><description><c>Enums/&lt;enum key&gt;.json</c>: the <see cref="Enum{T}"/> asset; its
	/// <c>items</c> field lists the keys of its items in order:
	/// <c>{ "$type": "Pelsara.Framework.UserInterface.WindowLayers", "name": "WindowLayers",
	/// "items": [ "77c5267b38b3b1740bcfd7ff1012b9e3", "bb183a4dc24412b4e82a5cccf7dcc400" ] }</c></description></item>
	/// <item><description><c>Enums/&lt;item key&gt;.json</c>: one <see cref="EnumItem"/> asset;
	/// <c>name</c> is the item's Name, the other fields are the item type's serialized fields:
	/// <c>{ "$type": "Pelsara.Framework.UserInterface.WindowLayer", "name": "Background",
	/// "order": 0, "historyMode": "Ignore" }</c></description></item>
	/// <item><description><c>Enums/EnumRegistry.json</c>: this asset; it names the type and key of
	/// each enum, for the lookups by type (<see cref="Enum{T}.Values"/>):
	/// <c>{ "$type": "Pelsara.Framework.Enums.EnumRegistry", "enums": [ { "type":
	/// "Pelsara.Framework.UserInterface.WindowLayers", "key": "9b9a4fc7efe1eda4a8e8b06c97220b7c" } ] }</c></description></item>
	/// </list>
	/// An item or enum refers to another item by its bare key (the same folder); assets outside
	/// "Enums" use the path from the Resources root, e.g. "Enums/77c5267b38b3b1740bcfd7ff1012b9e3".
	/// </summary>
	public class EnumRegistry : ScriptableObject
	{
		#region Types

		[Serializable]
		private class Entry
		{
			/// <summary>
			/// Full name of the enum asset's type.
			/// </summary>
			public string type;

			public string key;
		}

		#endregion

		/// <summary>
		/// Resources folder of the enum and item assets.
		/// </summary>
		internal const string Folder = "Enums/";

		#region Serialized Fields

		[SerializeField]
		private List<Entry> enums = new List<Entry>();

		#endregion

		private static EnumRegistry instance;

		#region Methods

		/// <summary>
		/// Gets the enum asset with the given key, or null if there is none.
		/// </summary>
		public static Enum GetEnum(string key)
		{
			return Resources.Load(Folder + key) as Enum;
		}

		/// <summary>
		/// Gets the enum asset with the given key as <typeparamref name="T"/>, or null.
		/// </summary>
		public static T GetEnum<T>(string key) where T : Enum
		{
			return GetEnum(key) as T;
		}

		/// <summary>
		/// Gets the first listed enum asset whose type is the given type or derives from it, or
		/// null. Only that asset is loaded.
		/// </summary>
		public static Enum GetEnum(Type type)
		{
			if (instance == null)
			{
				instance = Resources.Load<EnumRegistry>(Folder + typeof(EnumRegistry).Name);
				if (instance == null)
				{
					return null;
				}
			}

			foreach (Entry entry in instance.enums)
			{
				Type entryType = FindType(entry.type);
				if (entryType != null && type.IsAssignableFrom(entryType))
				{
					return GetEnum(entry.key);
				}
			}

			return null;
		}

		private static Type FindType(string fullName)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(fullName);
				if (type != null)
				{
					return type;
				}
			}

			return null;
		}

		#endregion
	}
}
