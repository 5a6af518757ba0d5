/*
 * Flipbook player that swaps the Image's sprite every spritePerFrame Update calls. It can loop or
 * stop after the last sprite, and it can start at a random sprite. Play, Stop and Restart only
 * toggle the playing flag or reset the position, and Update does all the work.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Generic
{
    [RequireComponent(typeof(Image))]
    public class AnimatedImage : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] sprites;
        [SerializeField]
        private int spritePerFrame = 1;
        [SerializeField]
        private bool loop = true;
        [SerializeField]
        private bool randomizeFirstFrame = true;
        [SerializeField]
        private bool playOnAwake = true;

        /// <summary>
        /// index is the next sprite to show, and frame counts the Update calls since the last swap.
        /// </summary>
        private int index;
        private int frame;
        private bool initialized;
        private Image cachedImage;
        private bool playing;

        private Image image
        {
            get
            {
                if (cachedImage == null)
                {
                    cachedImage = GetComponent<Image>();
                }
                return cachedImage;
            }
        }

        private void Awake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        [ContextMenu("Play")]
        public void Play()
        {
            playing = true;
        }

        [ContextMenu("Stop")]
        public void Stop()
        {
            playing = false;
        }

        [ContextMenu("Restart")]
        public void Restart()
        {
            index = 0;
            Play();
        }

        private void Update()
        {
            // The random start is picked once, on the first Update rather than in Awake. A later
            // Restart keeps index 0 because initialized is already true.
            if (!initialized && randomizeFirstFrame)
            {
                index = Random.Range(0, sprites.Length);
                initialized = true;
            }

            if (!playing)
            {
                return;
            }

            // Without loop, index rests at sprites.Length after the last sprite has shown, and the
            // animation stops there.
            if (!loop && index == sprites.Length)
            {
                return;
            }

            // With spritePerFrame 3, frame counts 1, 2, 3 and the sprite swaps on every third
            // Update. With 1, it swaps every Update.
            ++frame;
            if (frame < spritePerFrame)
            {
                return;
            }

            image.sprite = sprites[index];
            frame = 0;
            ++index;

            // When looping, index wraps to 0. Otherwise it stays at Length, which the check above
            // treats as finished.
            if (index >= sprites.Length)
            {
                if (loop)
                {
                    index = 0;
                }
            }
        }
    }
}
