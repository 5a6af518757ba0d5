using System;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Snapshots.Camera;
using Pelsara.LaneRacers.Snapshots.Snapshots;
using Pelsara.LaneRacers.UI.Widgets;
using Start;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// Previews of objects shot by the scene's SnapshotSystem (its renderer and camera locations in
    /// Scene/SnapshotSystem) into render textures that SnapshotImages show. The renderer is a plain stand-in,
    /// so the textures are blank; their size, the loading path and what a shot leaves behind are real.
    /// </summary>
    public class SnapshotTests : IDisposable
    {
        private readonly DataFolder data;

        public SnapshotTests()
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
        /// A profile past its first run: the menu creates a cup and opens its start popup, whose minor and grand
        /// prizes are snapshot images fetched through the throttled loader.
        /// </summary>
        [Fact]
        public void TheCupStartPopupShowsItsPrizesAsSnapshotTextures()
        {
            GameScene scene = Session.LoadPastFirstRun();

            Window popup = scene.WindowManager.GetWindow<Window>(WindowID.CupStartWindowPopup);
            Assert.Equal(WindowState.Shown, popup.State);
            SnapshotImage[] prizes = popup.GetComponentsInChildren<SnapshotImage>();
            Assert.Equal(3, prizes.Length);
            Assert.All(prizes, prize =>
            {
                Assert.Equal(SnapshotImage.SnapshotImageState.Fetched, prize.State);
                RenderTexture texture = Assert.IsType<RenderTexture>(prize.texture);
                Assert.Equal((int)SnapshotSize.Medium, texture.width);
            });
        }

        /// <summary>
        /// With a cache, requests for one object made while it is being shot wait for that one shot, and later
        /// ones get it at once; without a cache every request shoots its own.
        /// </summary>
        [Fact]
        public void RequestsForOneObjectShareOneCachedSnapshot()
        {
            ThrottleLoaderService loader = StartScene();
            GameObject trophy = Trophy();
            SnapshotFixedCache cache = new SnapshotFixedCache();
            ILoadableTexture first = null;
            ILoadableTexture second = null;
            ILoadableTexture later = null;

            loader.LoadObject(trophy, SnapshotCameraLocationID.Default, true, cache, SnapshotSize.Small, null, texture => first = texture);
            loader.LoadObject(trophy, SnapshotCameraLocationID.Default, true, cache, SnapshotSize.Small, null, texture => second = texture);
            Assert.Null(first);
            Runner.Step(3);
            Assert.NotNull(first);
            Assert.Same(first, second);
            Assert.Equal((int)SnapshotSize.Small, first.Texture.width);
            loader.LoadObject(trophy, SnapshotCameraLocationID.Default, true, cache, SnapshotSize.Small, null, texture => later = texture);
            Assert.Same(first, later);

            ILoadableTexture own = null;
            loader.LoadObject(trophy, SnapshotCameraLocationID.Default, false, null, SnapshotSize.Small, null, texture => own = texture);
            Assert.NotNull(own);
            Assert.NotSame(first, own);
        }

        /// <summary>
        /// An image unloaded while its snapshot is still queued does not show it when it comes.
        /// </summary>
        [Fact]
        public void AnImageUnloadedWhileFetchingStaysEmpty()
        {
            StartScene();
            SnapshotImage image = new GameObject("Preview").AddComponent<SnapshotImage>();

            image.Load(Trophy(), true);
            Assert.Equal(SnapshotImage.SnapshotImageState.Fetching, image.State);
            image.Unload();
            Runner.Step(3);

            Assert.Equal(SnapshotImage.SnapshotImageState.Unloaded, image.State);
            Assert.Null(image.texture);
        }

        /// <summary>
        /// A shot borrows the object (active, on the snapshot layer, under the camera location) and puts it back
        /// as it was; unloading the texture releases it.
        /// </summary>
        [Fact]
        public void AShotPutsTheObjectBackAsItWasAndUnloadReleasesTheTexture()
        {
            StartScene();
            GameObject shelf = new GameObject("Shelf");
            GameObject trophy = Trophy();
            trophy.transform.SetParent(shelf.transform, false);
            trophy.transform.localPosition = new Vector3(1f, 2f, 3f);
            trophy.transform.localScale = new Vector3(2f, 2f, 2f);
            GameObject cup = trophy.transform.GetChild(0).gameObject;
            cup.layer = Layers.DEFAULT;
            trophy.SetActive(false);

            ILoadableTexture snapshot = new SnapshotTexture(trophy, SnapshotCameraLocationID.Default, SnapshotSize.Tiny);
            RenderTexture texture = (RenderTexture)snapshot.GetTextureInstantly();

            Assert.Equal((int)SnapshotSize.Tiny, texture.height);
            Assert.Same(shelf.transform, trophy.transform.parent);
            Assert.Equal(new Vector3(1f, 2f, 3f), trophy.transform.localPosition);
            Assert.Equal(new Vector3(2f, 2f, 2f), trophy.transform.localScale);
            Assert.False(trophy.activeSelf);
            Assert.Equal(Layers.DEFAULT, cup.layer);

            snapshot.UnloadInstantly();
            Assert.False(snapshot.IsLoaded);
            Runner.Step();
            Assert.True(texture == null);
        }

        /// <summary>
        /// The scene after its first frame, with the snapshot system's camera locations reported; its loader.
        /// </summary>
        private static ThrottleLoaderService StartScene()
        {
            GameScene.Load();
            Runner.Step();
            Assert.NotNull(SnapshotSystem.Instance);
            return ServiceLocator.Instance.GetInstance<ThrottleLoaderService>();
        }

        /// <summary>
        /// An object to preview: a root with a rendered child.
        /// </summary>
        private static GameObject Trophy()
        {
            GameObject trophy = new GameObject("Trophy");
            GameObject cup = new GameObject("Cup");
            cup.transform.SetParent(trophy.transform, false);
            cup.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            return trophy;
        }
    }
}
