using UnityEngine;
using UnityEngine.Advertisements;

namespace Ad
{
    public class AdManager : MonoBehaviour
    {
        public static AdManager Instance;

        [SerializeField]
        protected GameObject m_Inventory;

        private void Awake()
        {
            Instance = this;
        }

        public delegate void AdFinishedCallback();

        private AdFinishedCallback adFinishedCallback;

        public void PlayAd(AdFinishedCallback callback)
        {
            m_Inventory.SetActive(false);

            adFinishedCallback = callback;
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
            if (result == ShowResult.Finished)
            {
                adFinishedCallback();
            }
        }

    }
}
