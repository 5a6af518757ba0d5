/*
 * Holds one row of the difficulty table: a name, three block values, a car level string, and the
 * speed, reaction and look-ahead values. Each field is bound to a column and exposed through a
 * read-only property.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class DifficultyRecord
    {
        [SerializeField, Column(Name = "Name")] private string name;

        /// <summary>
        /// The easy, medium and hard block columns are read as floats.
        /// </summary>
        [SerializeField, Column(Name = "Easy Blocks")] private float easyBlocks;

        [SerializeField, Column(Name = "Medium Blocks")] private float mediumBlocks;

        [SerializeField, Column(Name = "Hard Blocks")] private float hardBlocks;

        /// <summary>
        /// The car level is kept as raw text, not as a number.
        /// </summary>
        [SerializeField, Column(Name = "Car Level")] private string carLevel;

        [SerializeField, Column(Name = "Speed Modifier")] private float speedModifier;

        [SerializeField, Column(Name = "Reaction Speed")] private float reactionSpeed;

        [SerializeField, Column(Name = "Look Ahead Distance")] private float lookAheadDistance;

        /// <summary>
        /// The pick-up use column is the only one stored as a double; the other numeric columns are
        /// float.
        /// </summary>
        [SerializeField, Column(Name = "Pick-up use")] private double pickUpUse;

        public string Name { get { return name; } }
		public float EasyBlocks { get { return easyBlocks; } }
		public float MediumBlocks { get { return mediumBlocks; } }
		public float HardBlocks { get { return hardBlocks; } }
		public string CarLevel { get { return carLevel; } }
		public float SpeedModifier { get { return speedModifier; } }
		public float ReactionSpeed { get { return reactionSpeed; } }
		public float LookAheadDistance { get { return lookAheadDistance; } }
		public double PickUpUse { get { return pickUpUse; } }
    }
}
