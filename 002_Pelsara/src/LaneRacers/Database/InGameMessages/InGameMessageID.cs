/*
 * Registry-backed enum of in-game message styles, each holding a background color, font material
 * and audio key. Values fetches the item collection from EnumRegistry and caches it, and Blue,
 * Green, Red and White each look up their item in it by a fixed key and cache it. Until a lookup
 * returns non-null, the accessor returns null and tries again on the next call. Show passes the
 * text and this item to InGameMessageWindow.
 */
using UnityEngine;

using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;

using Pelsara.Framework.Audio.Library;
using Pelsara.LaneRacers.UI.Popups;

namespace Pelsara.LaneRacers.Database.InGameMessages
{
	public class InGameMessageID : EnumItem
	{
		/// <summary>
		/// Only assigned inside Values, so a null result from the registry is fetched again on
		/// every access.
		/// </summary>
		static InGameMessageIDs values;

		static InGameMessageID blue;
		static InGameMessageID green;
		static InGameMessageID red;
		static InGameMessageID white;

		/// <summary>
		/// Set in the serialized asset; code reads them only through the getters below.
		/// </summary>
		[SerializeField]
		Color backgroundColor;
		[SerializeField]
		Material fontMaterial;
		[SerializeField]
		AudioKeyReference audioKeyReference;

		public static InGameMessageIDs Values
		{
			get
			{
				if (values == null)
				{
					values = EnumRegistry.GetEnum<InGameMessageIDs>("8a6f525f6032ba340adad1112500a7dd");
				}
				return values;
			}
		}

		public static InGameMessageID Blue
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((blue == null) && (Values != null))
				{
					// The Values check above lets this return null instead of throwing when the
					// registry has no collection.
					blue = Values.GetEnumItem<InGameMessageID>("90d5d2c0529cc124fb45be8b95513522");
				}
				return blue;
			}
		}

		public static InGameMessageID Green
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((green == null) && (Values != null))
				{
					green = Values.GetEnumItem<InGameMessageID>("faa3a995ffe5a5d4baa3011e5685681a");
				}
				return green;
			}
		}

		public static InGameMessageID Red
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((red == null) && (Values != null))
				{
					red = Values.GetEnumItem<InGameMessageID>("324f5adc0f701e04cabdf4f0c419d4fa");
				}
				return red;
			}
		}

		public static InGameMessageID White
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((white == null) && (Values != null))
				{
					white = Values.GetEnumItem<InGameMessageID>("3f96ecde7bb7f5f45804c7d604ba2fd6");
				}
				return white;
			}
		}

		public Color BackgroundColor
		{
			get { return backgroundColor; }
		}

		public Material FontMaterial
		{
			get { return fontMaterial; }
		}

		public AudioKeyReference AudioKeyReference
		{
			get { return audioKeyReference; }
		}


		/// <summary>
		/// Calling this on a null item from the accessors above throws before reaching the window.
		/// </summary>
		public void Show(string message)
		{
			InGameMessageWindow.Show(message, this);
		}
	}
}
