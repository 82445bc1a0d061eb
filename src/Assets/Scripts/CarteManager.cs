/*
 * Drives a map screen made of map GameObjects, an Animator advanced with the "suivant" trigger,
 * and buttons of which only the one at the current map index can be pressed. nextStepCarte plays
 * the next step, locks every button and hides the map six seconds later. UnHideMapFn fades the
 * screen and raises the index by one. It then shows the map again with that index's button
 * enabled, after an ad if the device is online. LoadCarte raises the index and enables the button
 * without the fade or the ad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using VideoCamera;

public class CarteManager : MonoBehaviour
{
    public static CarteManager instance;
    [SerializeField]
    protected GameObject[] MapObject;
    [SerializeField]
    protected Animator m_AnimatorCarte;
    [SerializeField]
    private Button[] BtnMap;

    private int m_IndexCarteSave;
    private int indexMap;

    private void Awake()
    {
        instance = this;
    }


    // Update is called once per frame
    void Update()
    {
    }
    public void nextStepCarte()
    {
        m_AnimatorCarte.SetTrigger("suivant");
        SetButton(false);
        StartCoroutine(HideCarte());
    }

    public void SetButton(bool interactable)
    {
        for (int i = 0; i < BtnMap.Length; i++)
        {
            BtnMap[i].interactable = interactable;
        }
    }

    public void EnableButtonIndex(int index)
    {
        for (int i = 0; i < BtnMap.Length; i++)
        {
           
                BtnMap[i].interactable = false;
        }
        // An index outside the array, such as one past the last map, leaves every button disabled.
        if (index >= 0 && index < BtnMap.Length)
        {
            BtnMap[index].interactable = true;
        }
    }

        private IEnumerator HideCarte()
    {
        yield return new WaitForSeconds(6.0f);
        HideCarteFn();
    }

    public void HideCarteFn()
    {
        for (int i = 0; i < MapObject.Length; i++)
        {
            MapObject[i].SetActive(false);
        }
    }

    public void UnHideMapFn()
    {
        StartCoroutine( UnHideMap());
    }

    IEnumerator UnHideMap()
    {

        FeedBackManager.Instance.FadeScreen(true, 0);
        // The index goes up before the wait, so GetIndexMap already returns the new value during
        // the fade.
        indexMap++;
        yield return new WaitForSeconds(1.5f);
        FeedBackManager.Instance.FadeScreen(false, 0);
        // Offline, the map comes back at once. Online, it comes back through the ad callback, and
        // PlayAd with false runs that callback whatever the ad's result.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AdCard();
        }
        else
        {
            Ad.AdManager.Instance.PlayAd(AdCard, false);
        }

    }

    public void AdCard()
    {
        ChangeStateCarteRenderer(true);
        EnableButtonIndex(indexMap);
        m_AnimatorCarte.SetTrigger("suivant");
    }
    public void LoadCarte()
    {
        indexMap++;
        EnableButtonIndex(indexMap);
        m_AnimatorCarte.SetTrigger("suivant");
    }

    public void ChangeStateCarteRenderer(bool active)
    {
        for (int i = 0; i < MapObject.Length; i++)
        {
            MapObject[i].SetActive(active);
        }
    }

    public void ChangeIndex(int n)
    {
       

    }
    public void DisableGameObject(GameObject go)
    {
        go.SetActive(false);
    }

    public void SetIndexMap(int index)
    {
        indexMap = index; 
    }
    public int GetIndexMap()
    {
        return indexMap;
    }

    public void SetTriggerAnim(string trigger)
    {
        m_AnimatorCarte.SetTrigger(trigger);
    }

    public void EnableGameObject(GameObject go)
    {
        go.SetActive(true);
    }
    /// <summary>
    /// Stored only here and read back through IndexCarteSave; it does not change indexMap.
    /// </summary>
    public void SaveIndexMap(int index)
    {
        m_IndexCarteSave = index;
    }
    public int IndexCarteSave
    {
        get
        {
            return m_IndexCarteSave;
        }
    }
}
