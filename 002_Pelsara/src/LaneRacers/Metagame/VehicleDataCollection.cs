/*
 * Vehicle collection that looks entries up by config and creates missing ones on demand.
 * Construction ensures the start vehicle exists, unlocked at level 1 with the default skin and
 * trail.
 */
using System;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Trail;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
	[System.Serializable]
    public class VehicleDataCollection : ItemCollection<VehicleData>
    {
        public VehicleDataCollection()
        {
            // The config values are cast to VehicleConfigs so that StartVehicle can be read from
            // them.
            VehicleConfigs vehicleConfigs = (VehicleConfigs)Framework.Enums.Enum<VehicleConfig>.Values;
            VehicleData vehicleData = this.Get(vehicleConfigs.StartVehicle);
            vehicleData.SelectedSkin = VehicleSkin.Default;
            vehicleData.SelectedTrail = TrailConfig.Default;
            vehicleData.State = CollectableState.Unlocked;
            vehicleData.VehicleLevel = 1;
        }
		
		public int GetHighestLevel()
		{
			// Returns 0 for an empty collection or when no vehicle has a level above 0.
			int highestLevel = 0;
			
			for (int i = 0; i < this.Collection.Count; i++)
			{
				if (this.Collection[i].VehicleLevel > highestLevel)
				{
					highestLevel = this.Collection[i].VehicleLevel;
				}
			}
			
			return highestLevel;
		}
		
		public VehicleData Get(VehicleConfig vehicleConfig)
		{
			for (int i = 0; i < this.Collection.Count; i++)
			{
				VehicleData vehicleData = this.Collection[i];
				
				// The first match wins. A miss creates an entry with a fresh Currency and the
				// default skin and trail, adding it straight to the list, so Get never returns
				// null and raises no collection-changed event.
				if (vehicleData.Config == vehicleConfig)
				{
					return vehicleData;
				}
			}
			
			VehicleData newVehicleData = new VehicleData(vehicleConfig);
            newVehicleData.Duplicates = new Metagame.Currency();
            newVehicleData.SelectedSkin = VehicleSkin.Default;
            newVehicleData.SelectedTrail = TrailConfig.Default;
			this.Collection.Add(newVehicleData);
			return newVehicleData;
		}
    }
}
