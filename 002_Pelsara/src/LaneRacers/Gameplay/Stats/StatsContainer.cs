using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Stats
{
	/// <summary>
	/// This holds one stat per StatsType and forwards every change through Dispatcher when one is
	/// set.
	/// </summary>
	public class StatsContainer : MonoBehaviour
	{
		public IEventTracker Dispatcher { get; set; }
		private readonly Dictionary<StatsType, BaseStat> statCollection = new Dictionary<StatsType, BaseStat>();

		#region Public Methods

		/// <summary>
		/// Gets the specified stat of the vehicle
		/// </summary>
		public BaseStat this[StatsType type]
		{
			// Returns null for a type that was never added.
			get { return GetStats(type); }
		}

		/// <summary>
		/// Gets the specified stat of the vehicle
		/// </summary>
		public BaseStat GetStats(StatsType index)
		{
			return !statCollection.ContainsKey(index) ? null : statCollection[index];
		}

		/// <summary>
		/// Adds the specified stat of the vehicle to the existing collection of stats
		/// </summary>
		public BaseStat AddStats(StatsType index, float baseValue)
		{
			return AddStats<BaseStat>(index, baseValue);
		}

		/// <summary>
		/// Adds the specified stat of the vehicle of a specified stat type to the exixting collection of stats
		/// </summary>
		public BaseStat AddStats<S>(StatsType index, float baseValue) where S : BaseStat
		{
			// Re-adding an existing type only updates its base value, scaling the current value;
			// the requested subclass S is ignored.
			if(statCollection.ContainsKey(index))
			{
				statCollection[index].SetBaseValue(baseValue);
				return statCollection[index];
			}

			// Create a new instance of the specified type
			var instance = (S)Activator.CreateInstance(typeof(S), index, baseValue);
			return AddStatsInstance(index, instance);
		}

		/// <summary>
		/// Removes all current modifiers from all Stats
		/// </summary>
		public void RemoveAllModifiers()
		{
			foreach(var pair in statCollection)
			{
				pair.Value.RemoveAllModifiers();
			}
		}

		/// <summary>
		/// Gets the specified stat of the vehicle of the specified stat type
		/// </summary>
		public BaseStat GetStats<S>(StatsType index) where S : BaseStat
		{
			// Returns null if the stored stat is not an S.
			return !statCollection.ContainsKey(index) ? null : statCollection[index] as S;
		}

		/// <summary>
		/// Removes the specified stat type
		/// </summary>
		public bool RemoveStats(StatsType index)
		{
			// The removed stat keeps its handler subscribed, so any later change on it still
			// dispatches from this container.
			return statCollection.Remove(index);
		}

		/// <summary>
		/// Adds the instance  of the specified stat of the vehicle of a specified stat type to the existing collection of stats
		/// </summary>
		private BaseStat AddStatsInstance(StatsType index, BaseStat instance)
		{
			statCollection.Add(index, instance);
			instance.OnStatChangedEvent += DispatchOnStatChanged;
			return instance;
		}

		/// <summary>
		/// Without a Dispatcher, stat changes go unreported but are still applied.
		/// </summary>
		private void DispatchOnStatChanged(BaseStat stat)
		{
			if(Dispatcher == null)
			{
				return;
			}

			Dispatcher.Dispatch(this,
				new OnStatChangedEvent() {
				stat = stat 
			});
		}
		#endregion
	}
}
