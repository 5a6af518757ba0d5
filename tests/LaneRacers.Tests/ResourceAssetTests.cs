using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.ResourceAssets;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.UI;
using Start;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace LaneRacers.Tests
{
    /// <summary>
    /// Assets referred to by GUID, found through ResourceAssetRegistry (data
    /// ResourceAssetRegistry.json) and loaded from Resources, and the ThrottleLoaderService and Loader that load
    /// ILoadables across frames and in batches.
    /// </summary>
    public class ResourceAssetTests : IDisposable
    {
        private const string ComicOneGuid = "8d1c64f0e3b24a7fa0c5d9e2b71f3a60";

        private readonly DataFolder data;

        public ResourceAssetTests()
        {
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
            data = DataFolder.Game();
        }

        public void Dispose()
        {
            data.Dispose();
        }

        /// <summary>
        /// The first run's character select hands on to the comic window, whose comics are only GUIDs in the
        /// scene data: the first comic is found in the registry, loaded and shown, and Continue destroys it and
        /// starts the race.
        /// </summary>
        [Fact]
        public void TheFirstRunComicIsLoadedByItsGuidAndShownUntilContinue()
        {
            GameScene.Load();
            Runner.Step();

            Assert.True(Runner.Tap("finishButton"));
            Runner.Wait(1f);
            ComicPlayer comic = Object.FindObjectOfType<ComicPlayer>();
            Assert.NotNull(comic);
            Assert.Equal("ComicOne(Clone)", comic.name);
            Assert.Equal("ComicRoot", comic.transform.parent.name);

            Assert.True(Runner.Tap("ContinueButton"));
            Runner.Wait(1f);
            Assert.Null(Object.FindObjectOfType<ComicPlayer>());
            Assert.IsType<CountdownState>(ServiceLocator.Instance.GetInstance<GameStateMachine>().CurrentState);
        }

        [Fact]
        public void AnAssetIsLoadedOnceForAllItsUsersAndReleasedWithTheLast()
        {
            ResourceAsset<GameObject> comic = new ResourceAsset<GameObject>(ComicOneGuid);
            object first = new object();
            object second = new object();

            GameObject prefab = comic.Get(first);
            Assert.Equal("ComicOne", prefab.name);
            Assert.Same(prefab, comic.Get(second));
            Runner.Step();

            comic.Unload(first);
            Assert.True(comic.IsLoaded);
            comic.Unload(second);
            Assert.False(comic.IsLoaded);

            Assert.Same(prefab, comic.Get());
            comic.Unload();
            Assert.False(comic.IsLoaded);
        }

        [Fact]
        public void AGuidTheRegistryDoesNotListLoadsNothing()
        {
            foreach (ResourceAsset<GameObject> asset in new[] { new ResourceAsset<GameObject>("0000000000000000000000000000beef"), new ResourceAsset<GameObject>() })
            {
                Assert.False(asset.IsValid);
                Assert.Null(asset.Get());
                Assert.False(asset.IsLoaded);
                Assert.Null(asset.LoadAsync());
            }
        }

        /// <summary>
        /// The scene's loader spends its frame budget (8 ms in its data) and leaves the rest for later frames; each
        /// caller hears of its load once it is done.
        /// </summary>
        [Fact]
        public void ThrottledLoadsSpreadOverFramesByTheFrameBudget()
        {
            GameObject service = Object.Instantiate(Resources.Load<GameObject>("Scene/ThrottleLoaderService"));
            service.SetActive(true);
            ThrottleLoaderService loader = service.GetComponent<ThrottleLoaderService>();
            Runner.Step();

            List<Item> slow = Enumerable.Range(0, 3).Select(i => new Item("slow" + i, 12)).ToList();
            List<Item> quick = Enumerable.Range(0, 3).Select(i => new Item("quick" + i, 0)).ToList();
            foreach (Item item in slow.Concat(quick))
            {
                loader.Load(item, () => item.CompletedFrame = Time.frameCount);
            }

            Assert.All(slow.Concat(quick), item => Assert.Equal(0, item.CompletedFrame));
            Runner.Step(6);

            int first = slow[0].LoadedFrame;
            Assert.Equal(new[] { first, first + 1, first + 2 }, slow.Select(item => item.LoadedFrame));
            Assert.All(quick, item => Assert.Equal(first + 3, item.LoadedFrame));
            Assert.All(slow.Concat(quick), item => Assert.True(item.CompletedFrame >= item.LoadedFrame && item.LoadedFrame > 0));
        }

        /// <summary>
        /// A batch loads an item's dependencies before the item; the next batch unloads what it no longer lists,
        /// except what an OnCanUnloadCheck listener keeps.
        /// </summary>
        [Fact]
        public void ABatchLoadsDependenciesFirstAndTheNextUnloadsWhatItDropsUnlessKept()
        {
            List<string> order = new List<string>();
            Item texture = new Item("texture", 0, order);
            Item shader = new Item("shader", 0, order);
            Item material = new Item("material", 0, order, texture, shader);
            Item icon = new Item("icon", 0, order);
            Item kept = new Item("kept", 0, order);
            Loader.OnCanUnloadCheckDelegate keep = loadable => loadable != kept;
            Loader.OnCanUnloadCheckEvent += keep;
            try
            {
                LoadBatch menu = new LoadBatch();
                menu.Add(material);
                menu.Add(icon);
                menu.Add(kept);
                Loader.Load(menu);
                Assert.True(order.IndexOf("texture") < order.IndexOf("material") && order.IndexOf("shader") < order.IndexOf("material"));
                Assert.Equal(5, order.Count);

                LoadBatch race = new LoadBatch();
                race.Add(icon);
                Loader.Load(race);
                Assert.False(material.IsLoaded || texture.IsLoaded || shader.IsLoaded);
                Assert.True(icon.IsLoaded && kept.IsLoaded);
                Assert.Equal(5, order.Count);
            }
            finally
            {
                Loader.OnCanUnloadCheckEvent -= keep;
                Loader.Unload(kept);
                Loader.Unload(icon);
            }
        }

        /// <summary>
        /// A loadable that takes the given time to load and notes when it did.
        /// </summary>
        private class Item : ILoadableWithDependencies
        {
            private readonly string name;
            private readonly int milliseconds;
            private readonly List<string> order;

            public Item(string name, int milliseconds, List<string> order = null, params ILoadable[] dependencies)
            {
                this.name = name;
                this.milliseconds = milliseconds;
                this.order = order;
                LoadingDependencies = dependencies;
            }

            public int LoadedFrame { get; private set; }

            public int CompletedFrame { get; set; }

            public bool IsLoaded { get; private set; }

            public ILoadable[] LoadingDependencies { get; }

            public void Load()
            {
                Thread.Sleep(milliseconds);
                IsLoaded = true;
                LoadedFrame = Time.frameCount;
                order?.Add(name);
            }

            public void Unload()
            {
                IsLoaded = false;
            }
        }
    }
}
