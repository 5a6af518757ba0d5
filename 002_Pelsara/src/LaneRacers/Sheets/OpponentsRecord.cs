/*
 * Holds one opponent row: a string ID, a name, a country as a Locale, a gender string, head, shirt
 * and pants customization items, a vehicle config and a vehicle skin. Each field is bound to a
 * column and exposed through a read-only property.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.UI.PlayerLabels;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class OpponentsRecord
    {
        [SerializeField, Column(Name = "ID")] private string iD;

        [SerializeField, Column(Name = "Name")] private string name;

        /// <summary>
        /// The country column is typed as Locale rather than plain text.
        /// </summary>
        [SerializeField, Column(Name = "Country")] private Locale country;

        /// <summary>
        /// Gender is kept as a raw string, unlike the typed country and outfit columns.
        /// </summary>
        [SerializeField, Column(Name = "Gender")] private string gender;

        /// <summary>
        /// Head, shirt and pants each use CustomizationItem, so one type covers all three outfit
        /// slots.
        /// </summary>
        [SerializeField, Column(Name = "Head")] private CustomizationItem head;

        [SerializeField, Column(Name = "Shirt")] private CustomizationItem shirt;

        [SerializeField, Column(Name = "Pants")] private CustomizationItem pants;

        /// <summary>
        /// The vehicle and its skin are held as separate typed values: VehicleConfig and
        /// VehicleSkin.
        /// </summary>
        [SerializeField, Column(Name = "Vehicle")] private VehicleConfig vehicle;

        [SerializeField, Column(Name = "Skin")] private VehicleSkin skin;

        public string ID { get { return iD; } }
		public string Name { get { return name; } }
		public Locale Country { get { return country; } }
		public string Gender { get { return gender; } }
		public CustomizationItem Head { get { return head; } }
		public CustomizationItem Shirt { get { return shirt; } }
		public CustomizationItem Pants { get { return pants; } }
		public VehicleConfig Vehicle { get { return vehicle; } }
		public VehicleSkin Skin { get { return skin; } }
    }
}
