/*
 * Describes window layers as enum items that carry a history mode and a render order. Named static
 * accessors resolve each layer from the WindowLayers asset by a fixed key and cache it. Values
 * loads the collection from EnumRegistry, and each layer getter returns null until both the
 * collection and its item are found.
 */
namespace Pelsara.Framework.UserInterface
{
	using Pelsara.Framework.Enums;
	using UnityEngine;

	public class WindowLayer : EnumItem
	{
		#region Serialized Fields

		/// <summary>
		/// Set per layer in the asset. No code here changes it, so HistoryMode reports whatever the
		/// asset holds.
		/// </summary>
		[SerializeField]
		private HistoryMode historyMode;

		#endregion
		#region Properties

		/// <summary>
		/// Gets the history mode of this window layer.
		/// </summary>
		public HistoryMode HistoryMode
		{
			get
			{
				return this.historyMode;
			}
		}

		/// <summary>
		/// Gets the render order of the layer.
		/// </summary>
		public int Order
		{
			get
			{
				// order is not declared in this class, so it comes from the EnumItem base. This
				// property only exposes it read-only.
				return this.order;
			}
		}

		#endregion

		#region Values

		private static WindowLayers values;
		public static WindowLayers Values
		{
			get
			{
				if (values == null)
				{
					values = (WindowLayers)EnumRegistry.GetEnum("9b9a4fc7efe1eda4a8e8b06c97220b7c");
				}
				return values;
			}
		}

		private static WindowLayer background;
		public static WindowLayer Background
		{
			get
			{
				if (background == null && Values != null)
				{
					// As with the other layer getters, the explicit cast throws if the key maps to
					// an item that is not a WindowLayer.
					background = (WindowLayer)Values.GetEnumItem("77c5267b38b3b1740bcfd7ff1012b9e3");
				}
				return background;
			}
		}

		private static WindowLayer main;
		public static WindowLayer Main
		{
			get
			{
				if (main == null && Values != null)
				{
					main = (WindowLayer)Values.GetEnumItem("bb183a4dc24412b4e82a5cccf7dcc400");
				}
				return main;
			}
		}

		private static WindowLayer foreground;
		public static WindowLayer Foreground
		{
			get
			{
				if (foreground == null && Values != null)
				{
					foreground = (WindowLayer)Values.GetEnumItem("7fc724b3d20c2074babd42e9c480b226");
				}
				return foreground;
			}
		}

		private static WindowLayer tutorial;
		public static WindowLayer Tutorial
		{
			get
			{
				if (tutorial == null && Values != null)
				{
					tutorial = (WindowLayer)Values.GetEnumItem("9d88bbd0d49835c4294530a9aeb53f22");
				}
				return tutorial;
			}
		}

		private static WindowLayer topBar;
		public static WindowLayer TopBar
		{
			get
			{
				if (topBar == null && Values != null)
				{
					topBar = (WindowLayer)Values.GetEnumItem("4d2efad022798d8428e27bd53e831b88");
				}
				return topBar;
			}
		}

		private static WindowLayer popup;
		public static WindowLayer Popup
		{
			get
			{
				if (popup == null && Values != null)
				{
					popup = (WindowLayer)Values.GetEnumItem("499e4b01e1f85034ba65495e70a81ccb");
				}
				return popup;
			}
		}

		#endregion
	}
}
