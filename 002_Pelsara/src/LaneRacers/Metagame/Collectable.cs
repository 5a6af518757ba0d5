/*
 * Base for unlockable items with a lock state and a count of duplicates. Setting State to a new
 * value raises hadStateChange, which stays set until a caller clears it through HadStateChange.
 * Adding duplicates unlocks the item once the subclass says there are enough.
 */
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame {
    public abstract class Collectable
    {
        [SerializeField] protected bool hadStateChange;
        [SerializeField] protected CollectableState state = CollectableState.Locked;
        public Currency Duplicates = new Currency();

        public virtual CollectableState State
        {
            get
            {
                return this.state;
            }
            set
            {
                // Assigning the current value again leaves hadStateChange alone, so only real
                // transitions are flagged.
                if( this.state == value )
                {
                    return;
                }
                this.state = value;
                this.hadStateChange = true;
            }
        }

        public bool HadStateChange
        {
            get
            {
                return this.hadStateChange;
            }
            set
            {
                this.hadStateChange = value;
            }
        }

        public virtual void AddDuplicate()
        {
            this.Duplicates.AddAmount(1);
            // Goes through UnlockIfEnoughDuplicates so that reaching the threshold unlocks the
            // item straight away.
            this.UnlockIfEnoughDuplicates();
        }

        public void AddDuplicates(int value)
        {
            this.Duplicates.AddAmount(value);
            this.UnlockIfEnoughDuplicates();
        }

        public virtual void ForceUnlock()
        {
            // Only moves out of Locked; any other state is left unchanged.
            if(this.State == CollectableState.Locked)
            {
                this.State = CollectableState.Unlocked;
            }
        }

        public virtual void UnlockIfEnoughDuplicates()
        {
            // Unlocks from any state other than Unlocked, unlike ForceUnlock, which acts only on
            // Locked.
            if (this.State != CollectableState.Unlocked && HasEnoughDuplicates())
            {
                this.State = CollectableState.Unlocked;
            }
        }

        public abstract bool HasEnoughDuplicates();

        public abstract int GetMaxDuplicates();
    }
}
