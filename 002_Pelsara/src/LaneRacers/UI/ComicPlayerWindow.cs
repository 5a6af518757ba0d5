/*
 * Shows one of several comic prefabs inside a window and tells the caller when the player has
 * dismissed it. OpenComic picks the prefab by enum index, instantiates it under comicRoot, stores
 * the callback, opens the window and starts the comic's animation if one is set. The continue
 * button, wired in Initialize, closes the window, fires the callback once, destroys the instance
 * and unloads the prefab resource.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.ResourceAssets.Types;
using Pelsara.Framework.UserInterface;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
    public class ComicPlayerWindow : Window
    {
        public enum Comic
        {
            First,
            Second,
            Third
        }

        [SerializeField] private Button continueButton;

        /// <summary>
        /// Indexed by the Comic value cast to int, so First uses element 0 and Third uses element
        /// 2.
        /// </summary>
        [SerializeField]
        [EnumAsIndex(typeof(Comic))]
        private ResourceGameObject[] comicPrefabs;

        [SerializeField] private RectTransform comicRoot;

        private Action comicPlayedCallback;
        private ResourceGameObject instanceResource;
        private ComicPlayer instancedComicPlayer;

        public void OpenComic(Comic comic, Action comicPlayedCallback)
        {
            instanceResource = comicPrefabs[(int) comic];
            var go = Instantiate(instanceResource.Get(this), comicRoot);
            go.SetActive(true);
            instancedComicPlayer = go.GetComponent<ComicPlayer>();

            this.comicPlayedCallback = comicPlayedCallback;
            Open();

            // The Animation field may be left empty, in which case the comic is shown without
            // playing anything.
            if (instancedComicPlayer.Animation != null) instancedComicPlayer.Animation.Play();
        }

        private void OnClickContinue()
        {
            Close(false);
            if (comicPlayedCallback != null)
            {
                comicPlayedCallback();
                // Cleared after firing so one OpenComic call runs its callback at most once.
                comicPlayedCallback = null;
            }

            Destroy(instancedComicPlayer.gameObject);
            // Pairs with the Get(this) call in OpenComic, using this window as the same key.
            instanceResource.Unload(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            continueButton.onClick.AddListener(OnClickContinue);
        }

        private void OnDestroy()
        {
            continueButton.onClick.RemoveAllListeners();
        }
    }
}
