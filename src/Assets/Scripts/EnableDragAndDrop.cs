/*
 * Lets the player aim from this object at enemies by dragging. Pressing on it shows the line
 * object and tints the sprite. While the sprite is active, Update casts a 2D ray from the sprite's
 * position every frame and keeps any object tagged "Enemy" that it hits as the target. Releasing
 * the button attacks that target, and any left-button release puts the fight camera back where it
 * was when the component was enabled.
 */
using UnityEngine;

public class EnableDragAndDrop : MonoBehaviour {
    [SerializeField]
    private GameObject LineCurve;
    [SerializeField]
    private SpriteRenderer m_sprite;
    private GameObject m_tmpEnemy;
    [SerializeField]
    private Color[] m_Color;

    private Vector3 mousePosition;

    public Camera cam;

    private Vector3 m_delta;

    private Vector3 m_initCameraPos;
    private Vector3 m_previousCameraPos;

    [SerializeField]
    private GameObject m_FightCam;

    private float m_initGyrox;
    private float m_initGyroy;

    private float m_previousGyrox;
    private float m_previousGyroy;

    private Vector3 m_CamPreviousPos;

    // Use this for initialization
    void Start () {
		
	}

    private void OnEnable()
    {
        m_tmpEnemy = null;

        m_initCameraPos = m_FightCam.transform.position;

        m_initGyroy = Input.acceleration.y;
        m_initGyrox = Input.acceleration.x;

        m_previousGyrox = m_initGyrox;
        m_previousGyroy = m_initGyroy;

        m_CamPreviousPos = m_FightCam.transform.localPosition;
    }

    // Update is called once per frame
    void Update () {
        // GetMouseButtonUp(0) is true on any left release, not only over this object, so the
        // camera goes back on every release.
        if (Input.GetMouseButtonUp(0))
        {
            m_FightCam.transform.position = m_initCameraPos;
        }


        // While the sprite is hidden the target is neither refreshed nor cleared.
        if (!m_sprite.gameObject.activeSelf)
            return;
        RaycastHit2D hit = Physics2D.Raycast(m_sprite.transform.position, m_sprite.transform.forward);
       
        // No hit, or a hit on another tag, falls to the else branch, which clears the target and
        // turns the line and sprite red.
        if (hit && hit.transform.tag == "Enemy")
        {
            if (hit.transform.tag == "Enemy")
            {
                m_tmpEnemy = hit.transform.gameObject;
                LineCurve.GetComponent<LineRenderer>().material.color = m_Color[1];
                m_sprite.color = m_Color[1];
            };
        }
            


        else
        { m_tmpEnemy = null; LineCurve.GetComponent<LineRenderer>().material.color = Color.red; m_sprite.color = (Color.red); }
    }

    

    void OnMouseDown()
    {
        EnableGameObject(LineCurve, true);
        m_sprite.color = m_Color[0];
    }

    /// <summary>
    /// m_tmpEnemy holds whatever the last Update found. A hit during the tutorial plays step 1 and
    /// ends the tutorial, and a miss while it is on replays step 0.
    /// </summary>
    void OnMouseUp()
    {
        if (m_tmpEnemy != null)
        {
            m_tmpEnemy.GetComponent<Ennemy.EnnemyClass>().AttackEnnemy();
            FeedBackManager.Instance.CallFeedBack(m_sprite.transform.position);
            if (SimpleTutorial.instance.Tutorial)
            {
                SimpleTutorial.instance.PlayStep(1);
                SimpleTutorial.instance.Tutorial = false;
            }
            m_tmpEnemy = null;
        }
        else if (SimpleTutorial.instance.Tutorial)
        {
            SimpleTutorial.instance.PlayStep(0);
        }

        LineCurve.GetComponent<LineManager>().ResetLine();

        EnableGameObject(LineCurve, false);

    }

    void EnableGameObject(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public GameObject GetTmpEnnemy()
    {
        return m_tmpEnemy;
    }

    public void SetTmpEnnemy(GameObject go)
    {
        m_tmpEnemy = go;
    }
}
