/*
 * Skin collection together with the per-skin collectable record. Get finds a skin's record or
 * creates one with an empty duplicate counter. The constructor relies on this so the default skin
 * is present and unlocked from the start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Metagame
{
	[System.Serializable]
	public class VehicleSkinCollection : ItemCollection<VehicleSkinData>
	{
		public VehicleSkinCollection()
        {
            // AddItem(VehicleSkin) goes through Get, so this call both creates and returns the
            // default skin record.
            VehicleSkinData vehicleSkinData = this.AddItem(VehicleSkin.Default);
            vehicleSkinData.State = CollectableState.Unlocked;
            // Clearing the flag keeps the constructor's unlock from being reported as a state
            // change.
            vehicleSkinData.HadStateChange = false;
        }
		
		public VehicleSkinData Get(VehicleSkin skin)
		{
			for (int i = 0; i < this.Collection.Count; i++)
			{
				if (this.Collection[i].Skin == skin)
				{
					return this.Collection[i];
				}
			}

            VehicleSkinData newVehicleSkinData = new VehicleSkinData(skin);
            newVehicleSkinData.Duplicates = new Metagame.Currency();
			// The record is added straight to the list, so no collection-changed event is
			// dispatched.
			this.Collection.Add(newVehicleSkinData);
			return newVehicleSkinData;
		}

		public VehicleSkinData AddItem(VehicleSkin skin)
		{
            VehicleSkinData vehicleSkinData = this.Get(skin);
            
            if (vehicleSkinData == null)
            {
                vehicleSkinData = this.AddItem(new VehicleSkinData(skin));
            }
            
			return vehicleSkinData;
		}
		
		public List<VehicleSkin> GetPossibleSkins(VehicleConfig vehicleConfig)
		{
			// Only skins that already have a record here are considered, in list order, and each
			// is kept when CanApplyToVehicle accepts the config.
			List<VehicleSkin> possibleSkins = new List<VehicleSkin>();

			for (int i = 0; i < this.Collection.Count; i++)
			{
				if (this.Collection[i].Skin.CanApplyToVehicle(vehicleConfig))
				{
					possibleSkins.Add(this.Collection[i].Skin);
				}

			}
			
			return possibleSkins;
		}
	}

    public class VehicleSkinData : Collectable
    {
        [SerializeField] VehicleSkin skin;

        public VehicleSkinData()
        {

        }

        public VehicleSkinData(VehicleSkin skin)
            : base()
        {
            this.skin = skin;
        }
        
        public VehicleSkin Skin
        {
            get
            {
                return this.skin;
            }
        }

        public override bool HasEnoughDuplicates()
        {
            // The unlock check and GetMaxDuplicates share the skin's own cost for this record; for
            // example, a cost of 5 with 5 duplicates is enough.
            return this.skin.GetDuplicateCost(this) <= this.Duplicates.Amount;
        }

        public override int GetMaxDuplicates()
        {
            return skin.GetDuplicateCost(this);
        }
    }
}
