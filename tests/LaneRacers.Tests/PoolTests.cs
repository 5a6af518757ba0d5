/*
 * Tests SimplePool with a prefab built in code, carrying a Hooks component that counts the pool's
 * callbacks. A fresh instance is made with OnPool and then OnSpawn, while a despawned one is
 * parked inactive under "SimplePool" and handed out again on the next Spawn. SpawnType finds its
 * prefab through an EffectPoolController placed in the scene.
 */
using Pelsara.LaneRacers.Effects;
using Pelsara.Pooling;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace LaneRacers.Tests
{
    /// <summary>
    /// SimplePool as the UI, cinematics and perks use it: spawn, despawn and reuse with the pooled
    /// objects' hooks, and SpawnType through the EffectPoolController.
    /// </summary>
    public class PoolTests
    {
        private readonly GameObject prefab;

        public PoolTests()
        {
            Engine.Reset();
            // The prefab is inactive, so it runs nothing itself. Its local position of (0, 5, 0)
            // lets the test check that a reused instance is reset to it.
            prefab = new GameObject("Label");
            prefab.AddComponent<Hooks>();
            prefab.transform.localPosition = new Vector3(0f, 5f, 0f);
            prefab.SetActive(false);
        }

        [Fact]
        public void SpawnCallsTheHooksAndADespawnedInstanceIsReused()
        {
            // A fresh instance: OnPool once, then OnSpawn, placed at the given position.
            GameObject label = SimplePool.Spawn(prefab, new Vector3(1f, 2f, 3f), Quaternion.identity);
            Hooks hooks = label.GetComponent<Hooks>();
            Assert.True(label.activeSelf);
            Assert.Equal(new Vector3(1f, 2f, 3f), label.transform.position);
            Assert.Equal((1, 1, 0), (hooks.pooled, hooks.spawned, hooks.despawned));

            SimplePool.Despawn(label);
            Assert.False(label.activeSelf);
            Assert.Equal("SimplePool", label.transform.parent.name);
            Assert.Equal(1, hooks.despawned);

            Transform parent = new GameObject("PlayerLabels").transform;
            // Reusing the parked instance calls OnSpawn but not OnPool again. The instance takes
            // the new parent and the prefab's local position (0, 5, 0).
            GameObject again = SimplePool.Spawn(prefab, parent);
            Assert.Same(label, again);
            Assert.Same(parent, again.transform.parent);
            Assert.Equal(new Vector3(0f, 5f, 0f), again.transform.localPosition);
            Assert.Equal((1, 2, 1), (hooks.pooled, hooks.spawned, hooks.despawned));
        }

        [Fact]
        public void ADoubleDespawnParksOnceAndAnObjectNoPoolMadeIsDestroyed()
        {
            GameObject label = SimplePool.Spawn(prefab);
            SimplePool.Despawn(label);
            // The second Despawn is ignored, so the instance is handed out once and the next Spawn
            // makes a new one.
            SimplePool.Despawn(label);

            Assert.Equal(1, label.GetComponent<Hooks>().despawned);
            Assert.Same(label, SimplePool.Spawn(prefab));
            Assert.NotSame(label, SimplePool.Spawn(prefab));

            GameObject stranger = new GameObject("Stranger");
            // An object no pool made is destroyed instead of parked. Destruction happens after a
            // frame, so a step is needed, and the check uses Unity's == null, which is true for
            // destroyed objects.
            SimplePool.Despawn(stranger);
            Runner.Step();
            Assert.True(stranger == null);
        }

        [Fact]
        public void SpawnTypeSpawnsThePrefabTheControllerHoldsForTheValue()
        {
            // The controller maps Boost to the BoostEffect prefab. The '+' in the component type
            // names the nested Hooks class.
            using (DataFolder.Temp(
                "Effects", "{ '$type': 'GameObject', 'name': 'Effects', 'components': [ { '$type': 'Pelsara.LaneRacers.Effects.EffectPoolController', 'items': [ { 'type': 'Boost', 'prefab': 'BoostEffect' } ] } ] }",
                "BoostEffect", "{ '$type': 'GameObject', 'name': 'BoostEffect', 'components': [ { '$type': 'LaneRacers.Tests.PoolTests+Hooks' } ] }"))
            {
                // The controller is placed in the scene before SpawnType is called.
                Object.Instantiate(Resources.Load<GameObject>("Effects"));

                GameObject effect = SimplePool.SpawnType(EffectPoolType.Boost);

                Assert.Equal(1, effect.GetComponent<Hooks>().spawned);
                // A type with no entry in the controller gives null.
                Assert.Null(SimplePool.SpawnType(EffectPoolType.Ram));
            }
        }

        /// <summary>
        /// Counts each callback, so the tests can tell a new instance (pooled grows) from a reused
        /// one.
        /// </summary>
        public class Hooks : MonoBehaviour, IOnPool, IOnSpawn, IOnDespawn
        {
            public int pooled;
            public int spawned;
            public int despawned;

            public void OnPool()
            {
                pooled++;
            }

            public void OnSpawn()
            {
                spawned++;
            }

            public void OnDespawn()
            {
                despawned++;
            }
        }
    }
}
