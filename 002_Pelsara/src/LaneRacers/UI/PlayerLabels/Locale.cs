using System;
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.Localizations;
using static Scripts.UI.Widgets.UiScrollRectSnap;

namespace Pelsara.LaneRacers.UI.PlayerLabels
{
	/// <summary>
	/// A selectable player country with its flag, race flag, label key and country code. It
	/// supplies a title and image to scroll-snap widgets through ITitleAndImage.
	/// </summary>
	[Serializable]
	public class Locale : EnumItem, ITitleAndImage
	{
		static Locales values;

		static Locale australia;
		static Locale argentina;
		static Locale belgium;
		static Locale brazil;
		static Locale canada;
		static Locale china;
		static Locale denmark;
		static Locale france;
		static Locale jamaica;
		static Locale japan;
		static Locale netherlands;
		static Locale philipines;
		static Locale uk;
		static Locale usa;
		
		[SerializeField]
		Texture2D FlagTexture;
        /// <summary>
        /// This is kept separate from FlagTexture. GetTexture returns only FlagTexture, and the
        /// race flag is reached through RaceFlagTexture.
        /// </summary>
        [SerializeField]
        Texture2D raceFlagTexture;
        [SerializeField]
		string LocalizationKey;
		/// <summary>
		/// The only public field, so other code can read and write it directly.
		/// </summary>
		[SerializeField]
		public string CountryCode;
		/// <summary>
		/// Set per entry in the data. This code does not filter on it, so callers must check it
		/// before listing the entry.
		/// </summary>
		[SerializeField]
		bool availableForUserSelection;
		
		public static Locales Values
		{
			get
			{
				if (values == null)
				{
					// Null is not cached, and later calls retry the registry lookup.
					values = EnumRegistry.GetEnum<Locales>("2c69255030cec4d4288079bc85c8537b");
				}
				return values;
			}
		}

		public static Locale Australia
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((australia == null) && (Values != null))
				{
					australia = Values.GetEnumItem<Locale>("ab35d32621c7b4897b60d10a5ab477d6");
				}
				return australia;
			}
		}

		public static Locale Argentina
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((argentina == null) && (Values != null))
				{
					argentina = Values.GetEnumItem<Locale>("24801d1dd1b7344e39da5bd11f67d1e2");
				}
				return argentina;
			}
		}

		public static Locale Belgium
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((belgium == null) && (Values != null))
				{
					belgium = Values.GetEnumItem<Locale>("40d0fe720ba664eaf985e47d41f050a0");
				}
				return belgium;
			}
		}

		public static Locale Brazil
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((brazil == null) && (Values != null))
				{
					brazil = Values.GetEnumItem<Locale>("406ba0a8bc50f40d59c4fa1a6ca7fb69");
				}
				return brazil;
			}
		}

		public static Locale Canada
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((canada == null) && (Values != null))
				{
					canada = Values.GetEnumItem<Locale>("08b60aa39fc1c4876a1c17cc8ad74989");
				}
				return canada;
			}
		}

		public static Locale China
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((china == null) && (Values != null))
				{
					china = Values.GetEnumItem<Locale>("348d30f2322034f4ea3f04b1bc1ceb53");
				}
				return china;
			}
		}

		public static Locale Denmark
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((denmark == null) && (Values != null))
				{
					denmark = Values.GetEnumItem<Locale>("aed1a69e7c2304ece8d8030d5aec08c2");
				}
				return denmark;
			}
		}

		public static Locale France
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((france == null) && (Values != null))
				{
					france = Values.GetEnumItem<Locale>("01e82b6f5b17d4a73b140fd5d9f19cc1");
				}
				return france;
			}
		}

		public static Locale Jamaica
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((jamaica == null) && (Values != null))
				{
					jamaica = Values.GetEnumItem<Locale>("707627ecef4aa4db4978fa47de2881a5");
				}
				return jamaica;
			}
		}

		public static Locale Japan
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((japan == null) && (Values != null))
				{
					japan = Values.GetEnumItem<Locale>("a8d9153d485834832b63f9a952111c4c");
				}
				return japan;
			}
		}

		public static Locale Netherlands
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((netherlands == null) && (Values != null))
				{
					netherlands = Values.GetEnumItem<Locale>("848726f9bb94340bf9d4ed59d85b619c");
				}
				return netherlands;
			}
		}

		public static Locale Philipines
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((philipines == null) && (Values != null))
				{
					philipines = Values.GetEnumItem<Locale>("6c37abf21650247ffa80550106a88ab1");
				}
				return philipines;
			}
		}

		public static Locale Uk
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((uk == null) && (Values != null))
				{
					uk = Values.GetEnumItem<Locale>("28468c0984cd9463695a74789c063634");
				}
				return uk;
			}
		}

		public static Locale Usa
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((usa == null) && (Values != null))
				{
					usa = Values.GetEnumItem<Locale>("fb74b66c6ee4847e5a1490c3cf899848");
				}
				return usa;
			}
		}

		public bool AvailableForUserSelection
		{
			get
			{
				return availableForUserSelection;
			}
		}

        public Texture2D RaceFlagTexture
        {
            get
            {
                return raceFlagTexture;
            }
        }

		#region ITitleAndImage Members

		/// <summary>
		/// Localizes on every call, so the title follows the current language.
		/// </summary>
		public string GetTitle()
		{
			return Localization.Localize(LocalizationKey);
		}

		/// <summary>
		/// Returns the regular flag, not the race flag, for widget display.
		/// </summary>
		public Texture2D GetTexture()
		{
			return FlagTexture;
		}

		#endregion
	}
}
