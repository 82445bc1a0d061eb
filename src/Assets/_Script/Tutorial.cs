/*
 * Runs the drag-and-drop tutorial. Mouse events on this object's collider and public step methods,
 * called from other code, move through the step objects in m_Setp. A drop on an enemy advances to
 * step two, while a miss restores the hand hint and step 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Tutorial : MonoBehaviour
{
    [SerializeField]
    private EnableDragAndDrop m_enableDragAndDrop;
    [SerializeField]
    private MouseMove2D m_enableMouseMove2D;
    [SerializeField]
    private Animator m_handIconAnimator;
    [SerializeField] 
    private SpriteRenderer m_handIconSpriteRenderer;
    [SerializeField]
    private GameObject[] m_EnemyTutorial;
    [SerializeField]
    private GameObject[] m_Setp;
    [SerializeField]
    private GameObject m_curveLine;
    [SerializeField]
    private GameObject m_LinePoint;

    private bool m_isUsed = false;
    private bool m_StepFiveDone;
    private bool m_StepThreeDone;

    public static Tutorial Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void OnMouseDown()
    {
        EnableDragAndDrop();
        m_Setp[0].SetActive(false);
    }

    private void OnMouseUp()
    {
        // A miss, meaning no enemy under the drag, disables dragging again and restores the guide
        // line, hand icon and first step so the player can retry.
        if (!m_isUsed)
        {
            if (m_enableDragAndDrop.GetTmpEnnemy() != null)
            {
                StepTwo();
                m_isUsed = true;
            }
            else
            {
                m_LinePoint.transform.localPosition = new Vector3(0, 2.8f, 0);
                m_curveLine.SetActive(true);
                m_enableDragAndDrop.enabled = false;
                m_enableMouseMove2D.enabled = false;
                m_handIconAnimator.enabled = true;
                m_handIconSpriteRenderer.enabled = true;
                m_Setp[0].SetActive(true);
            }
        }
    }

    private void EnableDragAndDrop()
    {
        m_enableDragAndDrop.enabled = true;
        m_enableMouseMove2D.enabled = true;
        m_handIconAnimator.enabled = false;
        m_handIconSpriteRenderer.enabled = false;
    }

    private void StepTwo()
    {
        m_Setp[1].SetActive(true);
        // The collider is off from step two, so clicks are ignored until StepThree turns it back
        // on.
        GetComponent<Collider2D>().enabled = false;
    }

    public void StepThree()
    {
        // Runs once only; later calls do nothing.
        if (!m_StepThreeDone)
        {
            m_Setp[1].SetActive(false);
            m_Setp[2].SetActive(true);
            GetComponent<Collider2D>().enabled = true;
            m_StepThreeDone = true;
        }
    }

    public void StepFour()
    {
        GetComponent<Collider2D>().enabled = false;
        m_Setp[2].SetActive(false);
        m_Setp[3].SetActive(true);
        // Grants 2 action points and refreshes the PA display for the next step.
        ActionPoint.PAManager.Instance.InCreasePa(2);
        Interface.InterfaceManager.Instance.UpdatePAUI();
    }

    public void StepFive()
    {
        // Runs once only, like StepThree. Step six uses m_Setp[5], so the array needs at least six
        // entries.
        if (!m_StepFiveDone)
        {
            GetComponent<Collider2D>().enabled = true;
            m_Setp[3].SetActive(false);
            m_Setp[4].SetActive(true);
            m_StepFiveDone = true;
        }
    }

    public void StepSix()
    {
        m_Setp[4].SetActive(false);
        m_Setp[5].SetActive(true);
    }

    /// <summary>
    /// Tutoriel Part 2
    /// </summary>
    private void AnimAttack()
    {
        
    }



    private void PlayAnim()
    {

    }

    private void TutorialNextStep(int index)
    {

    }

    private void ShowNextText(int index)
    {

    }

    private void PlayAnimLine()
    {

    }

    public void EnableOnCLick(GameObject go)
    {
        go.SetActive(true);
    }

    public void DisableOnClick(GameObject go)
    {
        go.SetActive(false);
    }

    public GameObject GetEnemiTutorial(int index)
    {
        return m_EnemyTutorial[index];
    }
}
