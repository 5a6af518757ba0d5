using System;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Provide track theme asset loading.
	/// </summary>
	public class TrackAssetsManager : MonoBehaviour
	{
		#region ----- Backingfields -----

		[SerializeField]
		private ThemeAssetReference[] blocksResources;

		private Dictionary<ContentTheme, BlocksLibrary> activeThemes = new Dictionary<ContentTheme, BlocksLibrary>();

		#endregion



		#region ----- Unity Functions -----

		/// <summary>
		/// Called when script instance is being loaded.
		/// </summary>
		public void Awake()
		{
			ServiceInjector.InjectInto(this);
		}

		#endregion
		
		#region ----- Functions -----

		/// <summary>
		/// Gets the assets reference for cycle theme.
		/// </summary>
		/// <param name="theme">The theme to check</param>
		/// <returns>The actively loaded theme object</returns>
		/// <exception cref="Exception">Thrown when no valid resource is defined for the theme.</exception>
		public BlocksLibrary GetThemeAssets(ContentTheme theme)
		{
			// Each theme is loaded and its pool initialized only once, and later calls return the
			// cached library.
			if(!activeThemes.ContainsKey(theme))
			{
				BlocksLibraryResource themeAsset = GetBlocksLibraryResource(theme);

				if(themeAsset == null || !themeAsset.IsValid)
				{
					// An unknown or invalid theme throws, and nothing is cached for it.
					throw new Exception("Theme " + theme + " was not found!");
				}

				themeAsset.Load();
				var library = themeAsset.Get<BlocksLibrary>(this);

				// The pool must be warmed before blocks spawn challenges from it.
				library.ChallengePool.InitializePool();

				activeThemes.Add(theme, library);
			}

			return activeThemes[theme];
		}

		/// <summary>
		/// Gets the blocks library resource for the given content theme.
		/// </summary>
		/// <param name="theme">The theme to search for.</param>
		/// <returns>The blocks library resource of the given theme</returns>
		private BlocksLibraryResource GetBlocksLibraryResource(ContentTheme theme)
		{
			for(int i = 0; i < blocksResources.Length; i++)
			{
				if(blocksResources[i].Theme == theme)
				{
					return blocksResources[i].Resource;
				}
			}

			return null;
		}

		#endregion Functions

		#region ----- Subtypes -----

		[Serializable]
		private class ThemeAssetReference
		{
			#region ----- Backingfields -----

			[SerializeField]
			public ContentTheme Theme;

			[SerializeField]
			public BlocksLibraryResource Resource;

			#endregion
		}

		#endregion
	}
}
