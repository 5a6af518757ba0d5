/*
 * Window that hosts the pooled in-game banner messages and gives static access to them. On first
 * use, Show looks the window up through the window service. It ignores the call while the window
 * is inactive. Otherwise it ends the current message's wait and spawns a new message from the
 * template, so a newer message pushes the older one out.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Database.InGameMessages;
using Pelsara.Localizations;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Popups
{
    public class InGameMessageWindow : Window, IOnWindowInitialized
    {
        [SerializeField]
        private InGameMessage messageTemplate;

        private static InGameMessageWindow instance;

        private InGameMessage currentMessage;

        public static InGameMessageWindow Instance
        {
            get
            {
                // Unity's == null also holds for a destroyed window, so a stale cached instance is
                // fetched again.
                if (instance == null)
                {
                    instance = new ServiceReference<IWindowService>().Reference.GetWindow<InGameMessageWindow>();
                }

                return instance;
            }
        }

        public static void Show(string message, InGameMessageID style)
        {
            if (!Instance.isActiveAndEnabled)
            {
                return;
            }

            Instance.InternalShow(message, style);
        }

        private void InternalShow(string message, InGameMessageID style)
        {
            if (currentMessage != null)
            {
                // The old message is not despawned here; it runs its own exit slide and then
                // despawns itself.
                currentMessage.StopWaitingRoutine();
            }

            // Spawned under the template's parent so that it shares the template's layout space.
            currentMessage = SimplePool.Spawn(messageTemplate, messageTemplate.transform.parent);
            currentMessage.ShowMessage(new MessageConfig(message, style));

        }

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            // Prewarms the pool with three copies and hides the template itself, which serves only
            // as the source for spawning.
            SimplePool.AddObjectsToPool(messageTemplate.gameObject, 3);
            messageTemplate.gameObject.SetActive(false);
        }
    }
}
