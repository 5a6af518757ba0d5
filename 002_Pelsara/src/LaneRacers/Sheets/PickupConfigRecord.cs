/*
 * Holds one row of pickup tuning: a HumanPlayer flag plus float values for the horn, stun, rocket,
 * oil slick and ram effects, each tied to a column header. PickupConfigSheet keeps these rows but
 * builds no key lookup over them.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class PickupConfigRecord 
	{
		/// <summary>
		/// HumanPlayer is the only non-float column; no code here indexes rows by it.
		/// </summary>
		[SerializeField, Column(Name = "HumanPlayer")]
		private bool humanPlayer;
		/// <summary>
		/// Field names follow the header with the spaces and hyphen dropped, so "Big Horn - Radius"
		/// becomes bigHornRadius. The Column name, not the field name, is what names the header.
		/// </summary>
		[SerializeField, Column(Name = "Big Horn - Radius")]
		private float bigHornRadius;
		[SerializeField, Column(Name = "Big Horn - Duration")]
		private float bigHornDuration;
		[SerializeField, Column(Name = "Stunned - Duration")]
		private float stunnedDuration;
		[SerializeField, Column(Name = "Stunned - Slowdown Value")]
		private float stunnedSlowdownValue;
		[SerializeField, Column(Name = "Rocket - Speed")]
		private float rocketSpeed;
		[SerializeField, Column(Name = "Rocket - Homing Distance")]
		private float rocketHomingDistance;
		[SerializeField, Column(Name = "Rocket - Lane Switch Frequency")]
		private float rocketLaneSwitchFrequency;
		[SerializeField, Column(Name = "OilSlick - Speed Reduction")]
		private float oilSlickSpeedReduction;
		[SerializeField, Column(Name = "OilSlick - Duration")]
		private float oilSlickDuration;
		[SerializeField, Column(Name = "Stun - Radius")]
		private float stunRadius;
		/// <summary>
		/// The Ram headers are written without spaces or a " - " separator, unlike the other
		/// columns, for example "RamSpeed".
		/// </summary>
		[SerializeField, Column(Name = "RamDuration")]
		private float ramDuration;
		[SerializeField, Column(Name = "RamDistance")]
		private float ramDistance;
		[SerializeField, Column(Name = "RamSpeed")]
		private float ramSpeed;
		
		/// <summary>
		/// Getter-only; units and ranges are not fixed by this class.
		/// </summary>
		public bool HumanPlayer { get { return this.humanPlayer; } }
		public float BigHornRadius { get { return this.bigHornRadius; } }
		public float BigHornDuration { get { return this.bigHornDuration; } }
		public float StunnedDuration { get { return this.stunnedDuration; } }
		public float StunnedSlowdownValue { get { return this.stunnedSlowdownValue; } }
		public float RocketSpeed { get { return this.rocketSpeed; } }
		public float RocketHomingDistance { get { return this.rocketHomingDistance; } }
		public float RocketLaneSwitchFrequency { get { return this.rocketLaneSwitchFrequency; } }
		public float OilSlickSpeedReduction { get { return this.oilSlickSpeedReduction; } }
		public float OilSlickDuration { get { return this.oilSlickDuration; } }
		public float StunRadius { get { return this.stunRadius; } }
		public float RamDuration { get { return this.ramDuration; } }
		public float RamDistance { get { return this.ramDistance; } }
		public float RamSpeed { get { return this.ramSpeed; } }
	}
}
