/*
 * Holds one row of the cup chest table: a chest number and how many units of each reward kind that
 * chest grants. Each private field is tagged with the Column name it is bound to and is exposed
 * only through a read-only property, so code can read a row but never change it.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;

namespace Pelsara.LaneRacers.Sheets
{
	/// <summary>
	/// Serializable lets Unity store these rows inside the list kept by a sheet asset; without it
	/// the rows would not be saved with the asset.
	/// </summary>
	[Serializable]
	public class CupChestRecord
    {
        /// <summary>
        /// CupChestSheet uses this value as the dictionary key, so it must be unique across the
        /// rows of the worksheet.
        /// </summary>
        [SerializeField, Column(Name = "Chest")] private int chest;

        /// <summary>
        /// The currency and reward fields hold plain counts taken from the row; nothing here checks
        /// their range.
        /// </summary>
        [SerializeField, Column(Name = "Soft Currency")] private int softCurrency;

        [SerializeField, Column(Name = "Hard Currency")] private int hardCurrency;

        /// <summary>
        /// The car card, customization item and car skin counts each come in four rarities:
        /// Uncommon, Rare, Epic and Legendary.
        /// </summary>
        [SerializeField, Column(Name = "Car Card Uncommon")] private int carCardUncommon;

        [SerializeField, Column(Name = "Car Card Rare")] private int carCardRare;

        [SerializeField, Column(Name = "Car Card Epic")] private int carCardEpic;

        [SerializeField, Column(Name = "Car Card Legendary")] private int carCardLegendary;

        [SerializeField, Column(Name = "Customization Item Uncommon")] private int customizationItemUncommon;

        [SerializeField, Column(Name = "Customization Item Rare")] private int customizationItemRare;

        [SerializeField, Column(Name = "Customization Item Epic")] private int customizationItemEpic;

        [SerializeField, Column(Name = "Customization Item Legendary")] private int customizationItemLegendary;

        [SerializeField, Column(Name = "Car Skin Uncommon")] private int carSkinUncommon;

        [SerializeField, Column(Name = "Car Skin Rare")] private int carSkinRare;

        [SerializeField, Column(Name = "Car Skin Epic")] private int carSkinEpic;

        [SerializeField, Column(Name = "Car Skin Legendary")] private int carSkinLegendary;

        /// <summary>
        /// Lookups in CupChestSheet match against this value.
        /// </summary>
        public int Chest { get { return chest; } }
		public int SoftCurrency { get { return softCurrency; } }
		public int HardCurrency { get { return hardCurrency; } }
		public int CarCardUncommon { get { return carCardUncommon; } }
		public int CarCardRare { get { return carCardRare; } }
		public int CarCardEpic { get { return carCardEpic; } }
		public int CarCardLegendary { get { return carCardLegendary; } }
		public int CustomizationItemUncommon { get { return customizationItemUncommon; } }
		public int CustomizationItemRare { get { return customizationItemRare; } }
		public int CustomizationItemEpic { get { return customizationItemEpic; } }
		public int CustomizationItemLegendary { get { return customizationItemLegendary; } }
		public int CarSkinUncommon { get { return carSkinUncommon; } }
		public int CarSkinRare { get { return carSkinRare; } }
		public int CarSkinEpic { get { return carSkinEpic; } }
		public int CarSkinLegendary { get { return carSkinLegendary; } }
    }
}
