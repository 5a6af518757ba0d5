/*
 * A RawImage that shows a snapshot rendered from a GameObject. Load asks the throttle loader
 * service for the texture, and TextureAvailable assigns it and fades the image in. Unload, which
 * also runs on disable, drops the texture and sets the alpha to zero. When a SnapshotFixedCache is
 * set, the image does not keep the texture as its own and never unloads it; the cache does that.
 * The image also records its starting material, so instanced copies can be destroyed and swapped
 * back.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.LaneRacers.Snapshots.Camera;
using Pelsara.LaneRacers.Snapshots.Snapshots;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public class SnapshotImage : RawImage
	{
		/// <summary>
		/// A new Load is refused while the state is Fetching. Ready is true only in Unininitialized
		/// or Unloaded.
		/// </summary>
		public enum SnapshotImageState
		{
			Unininitialized,
			Fetching,
			Fetched,
			Unloaded
		}

		[Inject]
		private ThrottleLoaderService throttleLoaderService;

		[Header("SnapshotConfig")]
		[SerializeField]
		private SnapshotCameraLocationID snapshotCameraLocationID;
		[SerializeField]
		private GameObject sourceObjectToRender;
		[SerializeField]
		private bool autoLoad;
		[SerializeField]
		private SnapshotTexture.GlowConfig glowConfig;
		[SerializeField]
		private bool useGlow;

		/// <summary>
		/// Set only when no cache is in use, and it marks a texture this image owns and must
		/// unload.
		/// </summary>
		[NonSerialized]
		private ILoadableTexture guiTexture;
		[NonSerialized]
		private SnapshotImageState snapshotImageState;

		[SerializeField]
		private SnapshotSize snapshotSize = SnapshotSize.Medium;
		[SerializeField]
		private bool autoCleanMaterial = true;

		/// <summary>
		/// This flag lets InitialMaterial capture the material at most once, even if it is read
		/// before Awake.
		/// </summary>
		private bool initialMaterialSet;
		private Material initialMaterial;

		public SnapshotFixedCache Cache { get; set; }

		public bool AutoCleanMaterial
		{
			get { return autoCleanMaterial; }
			set { autoCleanMaterial = value; }
		}

		public SnapshotImageState State { get { return snapshotImageState; } }
		public bool Ready { get { return snapshotImageState == SnapshotImageState.Unininitialized || snapshotImageState == SnapshotImageState.Unloaded; } }

		public Material InitialMaterial
		{
			get
			{
				if (!initialMaterialSet)
					SetInitialMaterial();

				return initialMaterial;
			}
		}

		public override Material material {

			get {
				return base.material;
			}
			set {
				// The setter destroys an instanced material before replacing it, so copies made by
				// CreateMaterialInstance do not pile up.
				if (base.material == value)
					return;

				if (IsInstancedMaterial) Destroy(this.material);
				base.material = value;
			}
		}
		
		public bool IsInstancedMaterial
		{
			get {
				// Any material other than the default one and the captured initial one counts as
				// an instance this image owns.
				return this.material != this.defaultMaterial && this.material != InitialMaterial;
			}	
		}

		protected override void Awake()
		{
			if (snapshotCameraLocationID == null)
				snapshotCameraLocationID = SnapshotCameraLocationID.Default;

			SetInitialMaterial();

			base.Awake();
		}

		private void SetInitialMaterial()
		{
			if (!initialMaterialSet)
			{
				initialMaterial = this.material;
				initialMaterialSet = true;
			}
		}

		protected override void Start()
		{
			base.Start();

			if (!Application.isPlaying)
				return;

			if (autoLoad)
				Load();
		}

		protected override void OnDisable()
		{
			Unload();

			base.OnDisable();
		}

		public void Unload()
		{
			// Only an owned texture is unloaded here; a cached one stays in place for other users
			// of the cache.
			if (guiTexture != null && Cache == null) guiTexture.UnloadInstantly();
			if (autoCleanMaterial && IsInstancedMaterial)
			{
				Destroy(this.material);
				this.material = this.InitialMaterial;
			}

			texture = null;
			guiTexture = null;
			// The Unloaded state also makes a later TextureAvailable discard its result.
			snapshotImageState = SnapshotImageState.Unloaded;

			this.SetAlpha(0);
		}

		public void Load()
		{
			Load(sourceObjectToRender,true,Cache);
		}
		public void Load(Texture2D textureOverride)
		{
			texture = textureOverride;
			snapshotImageState = SnapshotImageState.Fetched;

			this.SetAlpha(1);
		}
		public void Load(GameObject sourceObjectToRender,bool throttle)
		{
			Load(sourceObjectToRender, throttle, Cache);
		}

		public void Load(GameObject sourceObjectToRender, bool throttle, SnapshotFixedCache cache)
		{
			// Injection runs here on demand when the service field is still empty, for example
			// when Load is called from code.
			if (throttleLoaderService == null) ServiceInjector.InjectInto(this);

			this.Cache = cache;
			this.sourceObjectToRender = sourceObjectToRender;
			if (sourceObjectToRender == null)
			{
				Debug.LogWarning("sourceObjectToRender null");
				return;
			}

			// A Load during Fetching is logged and ignored, and the pending request's result still
			// applies.
			if (snapshotImageState == SnapshotImageState.Fetching)
			{
				Debug.LogError("Can't interrupt fetching");
				return;
			}

			snapshotImageState = SnapshotImageState.Fetching;

			SnapshotTexture.GlowConfig snapshotGlowConfig = null;

			if (useGlow)
				snapshotGlowConfig = glowConfig;


			throttleLoaderService.LoadObject(sourceObjectToRender, snapshotCameraLocationID, throttle, cache, snapshotSize,snapshotGlowConfig,(loadableTexture) => TextureAvailable(loadableTexture));
		}

		private void TextureAvailable(ILoadableTexture texture)
		{
			// The image was unloaded while the texture was being fetched. The late texture is
			// dropped, and it is also unloaded unless the cache owns it.
			if (snapshotImageState == SnapshotImageState.Unloaded)
			{
				if (Cache == null) texture.UnloadInstantly();
				return;
			}

			if (Cache == null) guiTexture = texture;

			base.texture = texture.Texture;

			snapshotImageState = SnapshotImageState.Fetched;
			
			// DOTween fades the alpha up to 1 over 0.33 seconds.
			this.DOFade(1,0.33f);
		}

		public void CreateMaterialInstance()
		{
			if (IsInstancedMaterial)
				return;

			// Copies InitialMaterial. A later material set or an Unload with autoCleanMaterial
			// destroys the copy.
			this.material = Instantiate(InitialMaterial);
		}
	}
}
