/*
 * Trail counterpart of the skin collection. Records are keyed by TrailConfig and created on demand
 * by Get with an empty duplicate counter. The constructor makes the default trail present and
 * unlocked.
 */
using Pelsara.LaneRacers.Gameplay.Trail;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    public class VehicleTrailCollection : ItemCollection<VehicleTrailData>
    {
        public VehicleTrailCollection()
        {
            VehicleTrailData vehicleTrailData = this.AddItem(TrailConfig.Default);
            vehicleTrailData.State = CollectableState.Unlocked;
            // Resetting the flag keeps the constructor's unlock from counting as a state change.
            vehicleTrailData.HadStateChange = false;
        }

        public VehicleTrailData AddItem(TrailConfig config)
        {
            VehicleTrailData trailData = this.Get(config);

            if (trailData == null)
            {
                trailData = this.AddItem(new VehicleTrailData(config));
            }

            return trailData;
        }

        public VehicleTrailData Get(TrailConfig config)
        {
            // Matches by ==. A miss adds a new record directly to the list without a
            // collection-changed event, so Get never returns null.
            for (int i = 0; i < this.Collection.Count; i++)
            {
                if (this.Collection[i].Config == config)
                {
                    return this.Collection[i];
                }
            }

            VehicleTrailData newVehicleTrailData = new VehicleTrailData(config);
            newVehicleTrailData.Duplicates = new Metagame.Currency();
            this.Collection.Add(newVehicleTrailData);
            return newVehicleTrailData;
        }
    }

    public class VehicleTrailData : Collectable
    {
        [SerializeField] TrailConfig config;

        public VehicleTrailData()
        {

        }

        public VehicleTrailData(TrailConfig config)
            : base()
        {
            this.config = config;
        }

        public TrailConfig Config
        {
            get
            {
                return this.config;
            }
        }

        public override bool HasEnoughDuplicates()
        {
            // The threshold comes from the trail's rarity through GetVehicleSkinDuplicateCost, so
            // a trail's cost depends only on its rarity; the same value caps duplicates in
            // GetMaxDuplicates.
            return this.config.Rarity.GetVehicleSkinDuplicateCost() <= this.Duplicates.Amount;
        }

        public override int GetMaxDuplicates()
        {
            return this.config.Rarity.GetVehicleSkinDuplicateCost();
        }
    }
}
