/*
 * Shows a Unity Ads video from the "rewardedVideo" placement. It hides the inventory object while
 * the ad plays and shows it again once a result comes back. PlayAd saves the callback and the
 * rewarded flag in fields, and HandleResult reads them later, so a second PlayAd before the first
 * ad ends replaces both.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Ad
{
    public class AdManager : MonoBehaviour
    {
        /// <summary>
        /// Awake sets this to the last instance that woke, and other scripts reach the manager
        /// through it.
        /// </summary>
        public static AdManager Instance;

        [SerializeField]
        protected GameObject m_Inventory;

        private void Awake()
        {
            Instance = this;
        }

        public delegate void AdFinishedCallback();

        private AdFinishedCallback adFinishedCallback;
        private bool m_Rewarded;

        // A rewarded ad calls back only when watched to the end; another whatever its end (skipped, failed).
        public void PlayAd(AdFinishedCallback callback, bool rewarded = true)
        {
            m_Inventory.SetActive(false);

            // These are kept in fields because the ad result arrives later, through HandleResult.
            adFinishedCallback = callback;
            m_Rewarded = rewarded;
            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = HandleResult
            });
        }

        public void PlayAdBoss(AdFinishedCallback callback)
        {
        }


        private void HandleResult(ShowResult result)
        {
            m_Inventory.SetActive(true);
            if (result == ShowResult.Finished || !m_Rewarded)
            {
                adFinishedCallback();
            }
        }

    }
}
