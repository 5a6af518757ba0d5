using System;
using UnityEngine;

using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Localizations;
using Pelsara.Framework.ResourceAssets.Loading;

using Pelsara.LaneRacers.Snapshots.Camera;

namespace Pelsara.LaneRacers.Database.Leagues
{
	/// <summary>
	/// One racing league with its localized name, tier and index, medal material, and a medal
	/// texture built lazily from a prefab.
	/// </summary>
	public class LeagueID : EnumItem
	{
		/// <summary>
		/// Shared by all leagues. It is used only when a medal texture has not been built yet.
		/// </summary>
		static ServiceReference<ThrottleLoaderService> throttleLoaderService;

		static LeagueIDs values;

		static LeagueID league1;
		static LeagueID league2;
		static LeagueID league3;
		static LeagueID league4;
		static LeagueID league5;
		static LeagueID league6;
		static LeagueID league7;
		static LeagueID league8;
		static LeagueID league9;
		static LeagueID league10;
		static LeagueID league11;
		static LeagueID league12;
		static LeagueID league13;
		static LeagueID league14;
		static LeagueID league15;

		[SerializeField, LocalizationKey]
		string nameLocalizationKey;

		[SerializeField]
		Material leagueMedalMaterial;

		/// <summary>
		/// leagueTierIndex and leagueIndex are exposed as set in the data. This code does not check
		/// that they are ordered or unique.
		/// </summary>
		[SerializeField]
		int leagueTierIndex;
		[SerializeField]
		int leagueIndex;
		[SerializeField]
		GameObject medalPrefab;

		/// <summary>
		/// Not serialized. It is filled by the first completed load and reused for every later
		/// request on this entry.
		/// </summary>
		Texture medalTexture;

		public static LeagueIDs Values
		{
			get
			{
				if (values == null)
				{
					// Null is not cached, so the registry is asked again on each call until it
					// returns the enum.
					values = EnumRegistry.GetEnum<LeagueIDs>("452ed368f70d6d34ebe43d5910402210");
				}
				return values;
			}
		}

		public static LeagueID League1
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league1 == null) && (Values != null))
				{
					league1 = Values.GetEnumItem<LeagueID>("6ae55f859e19d044bbb7209b584e3d4d");
				}
				return league1;
			}
		}

		public static LeagueID League2
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league2 == null) && (Values != null))
				{
					league2 = Values.GetEnumItem<LeagueID>("1d3f7fd2eb212d247a109e3f69d9a138");
				}
				return league2;
			}
		}

		public static LeagueID League3
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league3 == null) && (Values != null))
				{
					league3 = Values.GetEnumItem<LeagueID>("c18e1734783f17b4cab25e1f47410af2");
				}
				return league3;
			}
		}

		public static LeagueID League4
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league4 == null) && (Values != null))
				{
					league4 = Values.GetEnumItem<LeagueID>("49ed1c647c27aee4e89bd7d00d9403e4");
				}
				return league4;
			}
		}

		public static LeagueID League5
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league5 == null) && (Values != null))
				{
					league5 = Values.GetEnumItem<LeagueID>("45c6ddbbaf40fda4c9663641677b00d4");
				}
				return league5;
			}
		}

		public static LeagueID League6
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league6 == null) && (Values != null))
				{
					league6 = Values.GetEnumItem<LeagueID>("eaaf2547a110c0a44bb9198641ee0f1a");
				}
				return league6;
			}
		}

		public static LeagueID League7
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league7 == null) && (Values != null))
				{
					league7 = Values.GetEnumItem<LeagueID>("a7c6d48e316536c47a057449acb3ccc8");
				}
				return league7;
			}
		}

		public static LeagueID League8
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league8 == null) && (Values != null))
				{
					league8 = Values.GetEnumItem<LeagueID>("21531506c16231746927b8d0e6a1cfbd");
				}
				return league8;
			}
		}

		public static LeagueID League9
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league9 == null) && (Values != null))
				{
					league9 = Values.GetEnumItem<LeagueID>("025d17a971f3dc642b54adc701bc6e95");
				}
				return league9;
			}
		}

		public static LeagueID League10
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league10 == null) && (Values != null))
				{
					league10 = Values.GetEnumItem<LeagueID>("d0cf01a8228a837448585f950c59f71b");
				}
				return league10;
			}
		}

		public static LeagueID League11
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league11 == null) && (Values != null))
				{
					league11 = Values.GetEnumItem<LeagueID>("57e1b3325e18ff14fbd27a9e7f2daafb");
				}
				return league11;
			}
		}

		public static LeagueID League12
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league12 == null) && (Values != null))
				{
					league12 = Values.GetEnumItem<LeagueID>("f7becdccddda2b54aad2740822dd0b8f");
				}
				return league12;
			}
		}

		public static LeagueID League13
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league13 == null) && (Values != null))
				{
					league13 = Values.GetEnumItem<LeagueID>("c3f038bf546ecf148b283ed1788d25f0");
				}
				return league13;
			}
		}

		public static LeagueID League14
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league14 == null) && (Values != null))
				{
					league14 = Values.GetEnumItem<LeagueID>("e51e8a0e6eccf494a9ed4e2f2f149c63");
				}
				return league14;
			}
		}

		public static LeagueID League15
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((league15 == null) && (Values != null))
				{
					league15 = Values.GetEnumItem<LeagueID>("27b2358e2bfac704f83efc44949cb7be");
				}
				return league15;
			}
		}

		public Material LeagueMedalMaterial
		{
			get { return leagueMedalMaterial; }
		}

		public int LeagueTierIndex
		{
			get { return leagueTierIndex; }
		}

		public int LeagueIndex
		{
			get { return leagueIndex; }
		}

		/// <summary>
		/// The callback runs at once if the texture is cached. Otherwise it runs when the loader
		/// finishes, which may be after this method returns.
		/// </summary>
		public void LoadMedalTexture(Action<Texture> OnTextureLoadedCallback)
		{
			if (medalTexture != null)
			{
				OnTextureLoadedCallback(medalTexture);
			}
			else
			{
				// Renders the medal prefab at the default snapshot camera location and medium size
				// to produce a texture. If several calls arrive before the first load finishes,
				// each one starts its own load.
				throttleLoaderService.Reference.LoadObject(medalPrefab, SnapshotCameraLocationID.Default, true, null, Snapshots.Snapshots.SnapshotSize.Medium, null, encapsulateObject =>
				{
					// Caching here lets later calls skip the loader. The last load to finish sets
					// the final value.
					medalTexture = encapsulateObject.Texture;
					OnTextureLoadedCallback(medalTexture);
				});
			}
		}

		/// <summary>
		/// Localizes the key on every read, so the name follows the current language.
		/// </summary>
		public string LocalizatedName
		{
			get { return (Localization.Localize(nameLocalizationKey)); }
		}

		/// <summary>
		/// Returns the raw key, not the translated text. Use LocalizatedName for display.
		/// </summary>
		public override string ToString()
		{
			return (nameLocalizationKey);
		}
	}
}
