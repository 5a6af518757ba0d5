/*
 * Specializes the generic pool data and pool controller for EffectPoolType keys; the data class is
 * serializable for inspector setup.
 */
using Pelsara.Pooling;
using System;

namespace Pelsara.LaneRacers.Effects
{
    [Serializable]
    public class EffectPoolData : BasePoolData<EffectPoolType>
    {
    }

    public class EffectPoolController : BasePoolController<EffectPoolData, EffectPoolType>
    {
    }
}
