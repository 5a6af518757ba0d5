/*
 * Describes one opponent row. Each private serialized field is tied by a Column attribute to a
 * header name, and a getter-only property exposes it. OpponentsSheet files these rows by ID, and
 * its static helpers read the properties.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.UI;
using Pelsara.LaneRacers.Gameplay.Characters;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class OpponentsRecord 
	{
		/// <summary>
		/// ID is the key OpponentsSheet indexes on. If an ID repeats, only its first row is kept
		/// there.
		/// </summary>
		[SerializeField, Column(Name = "ID")]
		private string id;
		[SerializeField, Column(Name = "Name")]
		private string name;
		[SerializeField, Column(Name = "Country")]
		private PlayerLabels.Locale country;
		[SerializeField, Column(Name = "Gender")]
		private string gender;
		[SerializeField, Column(Name = "Head")]
		private CustomizationItem head;
		[SerializeField, Column(Name = "Shirt")]
		private CustomizationItem shirt;
		[SerializeField, Column(Name = "Pants")]
		private CustomizationItem pants;
		[SerializeField, Column(Name = "Vehicle")]
		private VehicleConfig vehicle;
		[SerializeField, Column(Name = "Skin")]
		private VehicleSkin skin;
		
		/// <summary>
		/// There are no setters, so values change only through Unity serialization of the fields.
		/// </summary>
		public string ID { get { return this.id; } }
		public string Name { get { return this.name; } }
		public PlayerLabels.Locale Country { get { return this.country; } }
		public string Gender { get { return this.gender; } }
		public CustomizationItem Head { get { return this.head; } }
		public CustomizationItem Shirt { get { return this.shirt; } }
		public CustomizationItem Pants { get { return this.pants; } }
		public VehicleConfig Vehicle { get { return this.vehicle; } }
		public VehicleSkin Skin { get { return this.skin; } }
	}
}
