/*
 * Gathers public hooks that end a visual sequence and hand control to other systems. These are the
 * relic and treasure panels, the chest, enemy UI refreshes, scene loading, and boss wrap-up in the
 * fight, gem and interface managers. Scene choice depends on the "intro" and "Continu" PlayerPrefs
 * keys. The boss handlers deactivate or destroy this object once they finish.
 */
using Chest;
using Fight;
using Interfaces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FeedBack.Animation
{
    public class Animation : MonoBehaviour
    {
        [SerializeField]
        protected Ennemy.EnnemyClass m_Enemi;
        [SerializeField]
        protected GameObject m_GameObjectToHide;


        public void EndGoldCardAnimation()
        {
            ListRelicButton.Instance.TriggerAnimation();
            Item.TreasureManager.Instance.ShowNextPanel();
        }

        public void EndSelectRelicCardAnimation()
        {
            ListRelicButton.Instance.TriggerAnimation();
            // Invoke resolves the method by its string name on TreasureManager after 0.5 s, so
            // renaming LeaveIsland there silently breaks this call.
            Item.TreasureManager.Instance.Invoke("LeaveIsland", 0.5f);
        }

        public void EndOpenChestAnimation()
        {           
            GameObject.FindWithTag("Chest").GetComponent<ChestClass>().ActiveChest();
        }

        public void UpdateUIChrono()
        {
            m_Enemi.UpdateNumberAttackUI();
            if (m_Enemi.FxStuned != null)
                m_Enemi.FxStuned.SetActive(false);
        }

        public void HideGameObject()
        {
            m_GameObjectToHide.SetActive(false);
        }

        public void LoadingMainScene()
        {
            // Without the "intro" key, it loads Intro. With it, "Continu" set to 0 or missing
            // loads MenuMissions, and any other value loads Map2. For example, intro present and
            // Continu = 1 leads to Map2.
            if(!PlayerPrefs.HasKey("intro"))
            {
                SceneManager.LoadSceneAsync("Intro");
            }
            else
            {
                if(PlayerPrefs.HasKey("Continu"))
                {
                    if(PlayerPrefs.GetInt("Continu") == 0)
                    {
                        SceneManager.LoadSceneAsync("MenuMissions");

                    }
                    else
                    {
                        SceneManager.LoadSceneAsync("Map2");

                    }
                }    
                else
                {
                    SceneManager.LoadSceneAsync("MenuMissions");
                }
            }    
        }

        public void LoadingMap2()
        {
            if(!PlayerPrefs.HasKey("intro"))
            {
                // Saving "intro" here means the next LoadingMainScene call skips the Intro scene.
                PlayerPrefs.SetInt("intro", 1);
            }
            GetComponent<SceneLoader>().ActiveScene();
        }


        /// <summary>
        /// Awards a gem and refreshes the action-point UI before the fight manager ends the boss.
        /// Unlike EndBoss2, it also activates map 0.
        /// </summary>
        public void EndBoss1()
        {
            ActionPoint.PAManager.Instance.WinGem();
            Interface.InterfaceManager.Instance.UpdatePAUI();

            FightManager.Instance.EndBoss();
            Interface.InterfaceManager.Instance.ActiveCarte(0);
            gameObject.SetActive(false);
        }

        public void EndBoss2()
        {
            ActionPoint.PAManager.Instance.WinGem();

            Interface.InterfaceManager.Instance.UpdatePAUI();

            FightManager.Instance.EndBoss();
            gameObject.SetActive(false);
        }

        public void EndBossFinal()
        {
            StartCoroutine(IEndBossFinal());
        }
        /// <summary>
        /// Advances to the next island and clears DontMoove at once, then waits one second before
        /// destroying this object, so the coroutine runs to its end first.
        /// </summary>
        IEnumerator IEndBossFinal()
        {
            Item.TreasureManager.Instance.GoNextIsland();
            FightManager.Instance.DontMoove = false;
            yield return new WaitForSeconds(1f);
            Destroy(this.gameObject);
        }

        public void EndWin()
        {
        }
    }
}
