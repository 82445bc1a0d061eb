/*
 * Acts as a scene singleton that plays combat and UI feedback. Some effects are single scene
 * objects that are moved into place and shown for 0.8 s (slash, heal, gold steal). Others are
 * prefabs spawned and destroyed after a delay (invoke, smoke, miss, pouff). Animator triggers
 * drive the blindness overlay, screen fade and gold bar. RobeLife sends a spawned effect toward a
 * target and ends with the heal feedback at that target. TouchPosition is a plain stored value for
 * callers to share.
 */
using Fight;
using Interface;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeedBackManager : MonoBehaviour
{
    [Header("Fx Life (Slash feedback")]
    [SerializeField]
    private GameObject[] m_FeedBackSlash;

    [Header("Fx Life (robe && heal")]
    [SerializeField]
    private GameObject m_FeedBackHeal;
    [SerializeField]
    private GameObject m_FxRobeLife;

    [Header("Fx Gold Steal")]
    [SerializeField]
    private GameObject m_FxStealGold;
    [SerializeField]
    private Animator m_GoldBarAnim;

    private Vector3 m_TouchPosition;

    [Header("Fx Invoke")]
    [SerializeField]
    private GameObject m_FxInvoke;


    [Header("Fx Fume")]
    [SerializeField]
    private GameObject m_FxSmoke;


    private IEnumerator m_feedBackIenum;
    
    public static FeedBackManager Instance;

    public Camera m_cam;
    public Transform m_fighCam;

    [Header("Fade")]
    [SerializeField]
    private Animator m_FadeAnimator;

    [SerializeField]
    private GameObject m_FxMobAttack;
 
    [SerializeField]
    private Animator m_AnimBlindness;

    [SerializeField]
    private GameObject m_MissFeedBack;

    

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
    }


    public void BlindNess(bool blind)
    {
        // Rebind resets the animator to its default state, so each trigger plays from a clean
        // start.
        m_AnimBlindness.Rebind();
        if (blind)
        {
            m_AnimBlindness.SetTrigger("blind");
        }
        else
        {
            m_AnimBlindness.SetTrigger("unblind");
        }
    }

    public void CallFeedBack(Vector3 pos)
    {
        int rd = Random.Range(0, m_FeedBackSlash.Length);
        GameObject go = m_FeedBackSlash[rd];
        go.transform.position = pos;
        // Slash objects are shared and never cloned. If one is picked again within 0.8 s, it jumps
        // to the new position, and the earlier coroutine hides it at its own 0.8 s mark.
        StartCoroutine(EnableFeedBack(go));

    }


    public void HealFeedBack(Vector3 pos)
    {
        m_FeedBackHeal.transform.position = pos;
        StartCoroutine(EnableFeedBack(m_FeedBackHeal));
    }

    public void StealCoinFeedBack(GameObject go)
    {

        m_GoldBarAnim.SetTrigger("changeValue");
        m_FxStealGold.transform.position = go.transform.position;
        StartCoroutine(EnableFeedBack(m_FxStealGold));
    }

    public void PlayGoldBar()
    {
        m_GoldBarAnim.SetTrigger("changeValue");
        InterfaceManager.Instance.UpdateInterface();
        // Besides the bar animation, it refreshes the interface and reports a GoldReceive mission
        // event for the Treasure scene.
        MissionManager.instance.ActiveMissionGen(Game.GameEvent.GoldReceive, Game.Scene.Treasure);
    }

    public void InvokeFeedBack(Vector3 position,float delay)
    {
        InstantiateAndDestroy(m_FxInvoke, position, delay);
    }

    public void CallFxSmoke(Vector3 position, float delay)
    {
        InstantiateAndDestroy(m_FxSmoke, position, delay);
    }

    public void InstantiateAndDestroy(GameObject prefab, Vector3 position,float delay)
    {
        // The clone is parented to this manager's parent, not to the manager itself, and is
        // destroyed after delay seconds.
        GameObject instance = Instantiate(prefab,position,Quaternion.identity, transform.parent);

        Destroy(instance, delay);
    }


    IEnumerator EnableFeedBack(GameObject go)
    {
        go.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        go.SetActive(false);
    }

    public Vector3 TouchPosition
    {
        get
        {
            return m_TouchPosition;
        }
        set
        {
            m_TouchPosition = value;
        }
    }

    public void FadeScreen(bool stateFade = true,float delay = 0f)
    {
        StartCoroutine(Fade(stateFade, delay));
    }

    /// <summary>
    /// Waits timeDelay seconds, then fires fadeIn when fadeState is true and fadeOut otherwise.
    /// With the defaults it fades in at once.
    /// </summary>
    IEnumerator Fade(bool fadeState ,float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        if(fadeState)
        {
            m_FadeAnimator.SetTrigger("fadeIn");
        }
        else
        {
            m_FadeAnimator.SetTrigger("fadeOut");
        }    
    
    }

    public void DisableFade()
    {
        m_FadeAnimator.gameObject.SetActive(false);
    }

    public void ShakeObject(GameObject go, float duration, float radiusShake)
    {
        StartCoroutine(ShakeObjectCo(go, duration, radiusShake));
    }

    /// <summary>
    /// Each frame it offsets the object from its starting position by a random point inside a
    /// sphere of radius radiusShake. Z is included, so depth also jitters. Once the elapsed time
    /// reaches duration, it puts the object back at the start.
    /// </summary>
    IEnumerator ShakeObjectCo(GameObject go,float duration,float radiusShake)
    {
        
        float elapsed = 0;
        Vector3 initPosition = go.transform.position;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // The null checks let the coroutine finish without touching the object if it is
            // destroyed mid-shake.
            if(go != null)
            {
                go.transform.position = initPosition + Random.insideUnitSphere * radiusShake;
            }
            yield return null;
        }
        if(go != null)
        {
            go.transform.position = initPosition;
        }
    }

    public void SimpleShake(GameObject go)
    {
        
    }

    public void RobeLife(Vector3 start, GameObject end, float speed, float delay = 0f)
    {
        GameObject go = Instantiate(m_FxRobeLife, start, Quaternion.identity, transform);
        go.SetActive(true);

        StartCoroutine(MoveObject(go, end, speed, delay));

    }

    IEnumerator MoveObject(GameObject go, GameObject target, float speed, float delay)
    {
        float elapsedTime = 0;

        yield return new WaitForSeconds(delay);
        // Making the body kinematic stops physics from moving it while the loop translates it by
        // hand.
        go.GetComponent<Rigidbody2D>().isKinematic = true;

        while (Vector3.Distance(go.transform.position, target.transform.position) > 3 && go != null)
        {
            elapsedTime += Time.deltaTime;
            if(go != null)
            {
                // The step is the remaining offset times the elapsed time times speed, so it grows
                // each frame. With speed 1 and 0.5 s elapsed, an unrotated object covers half the
                // remaining gap. The loop ends within 3 units of the target.
                go.transform.Translate((target.transform.position - go.transform.position ) * elapsedTime * speed);
                
            }    
            yield return null;
        }
        Destroy(go);
        HealFeedBack(target.transform.position);

    }
    public void MissFeedBack( Vector3 position)
    {
        // Uses the prefab's own rotation and parents the clone to this manager. FXPouff does the
        // same, and both clones last 1.5 s.
        GameObject missFeedBack = Instantiate(m_MissFeedBack, position, m_MissFeedBack.transform.rotation, transform);

        Destroy(missFeedBack, 1.5f);
    }

    public GameObject FxAttackMob
    {
        get
        {
            return m_FxMobAttack;
        }
    }

    public void FXPouff(Vector3 position)
    {
        GameObject smoke = Instantiate(m_FxSmoke, position , m_FxSmoke.transform.rotation, transform);
        Destroy(smoke, 1.5f);
    }


}
