/*
 * Per-vehicle progress record holding its config, chosen skin and trail, level and a duplicate
 * counter. Duplicates build up until they reach the config's duplicate cost for this vehicle. At
 * that point UnlockIfEnoughDuplicates spends them and unlocks the vehicle at level 1.
 */
using UnityEngine;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Trail;

namespace Pelsara.LaneRacers.Metagame
{
    [System.Serializable]
    public class VehicleData : Collectable
    {
        public static int MAX_VEHICLE_LEVEL=10;
       
        [SerializeField] VehicleConfig config;

        public VehicleSkin SelectedSkin;
        public TrailConfig SelectedTrail;
        
        public int VehicleLevel;
        
        public VehicleData()
        {
            
        }

        public VehicleData(VehicleConfig config)
            : base()
        {
            this.config = config;
        }
        
        public VehicleConfig Config{ get { return this.config; } }
        
        public override CollectableState State
        {
            get
            {
                return this.state;
            }
            set
            {
                // Assigning the current state is ignored, so hadStateChange is set only by a real
                // transition.
                if (this.state == value)
                {
                    return;
                }
                
                this.state = value;
                this.hadStateChange = true;
            }
        }

        public bool IsMaxLevel()
        {
            // Any level at or above MAX_VEHICLE_LEVEL counts as max, so with the value 10 both
            // levels 10 and 11 return true.
            return (this.VehicleLevel >= MAX_VEHICLE_LEVEL);
        }

        public override bool HasEnoughDuplicates()
        {
            return this.config.GetDuplicateCost(this)<=this.Duplicates.Amount;
        }
        
        public override void UnlockIfEnoughDuplicates()
        {
            // An already unlocked vehicle is never charged again.
            if (this.state != CollectableState.Unlocked)
            {
                if (this.HasEnoughDuplicates())
                {
                    this.State = CollectableState.Unlocked;
                    // Example: with a cost of 10 and 12 duplicates, the vehicle unlocks, keeps 2
                    // duplicates and is set to level 1.
                    int cost = this.config.GetDuplicateCost(this);
                    this.Duplicates.RemoveAmount(cost);
                    this.VehicleLevel = 1;
                }    
            }
        }

        public override void ForceUnlock()
        {
            base.ForceUnlock();

            // An existing level is kept; only a vehicle still at level 0 is raised to 1.
            if (this.VehicleLevel==0)
            {
                this.VehicleLevel = 1;
            }
        }

        public override int GetMaxDuplicates()
        {
            // The cap equals the unlock threshold, which is the same cost HasEnoughDuplicates
            // compares against.
            return this.config.GetDuplicateCost(this);
        }

        public override string ToString()
        {
            return "[ "+ this.Config +", "+this.VehicleLevel +", "+ this.Duplicates.Amount+  "]";
        }
    }
}
