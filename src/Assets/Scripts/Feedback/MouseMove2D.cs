/*
 * Lets the player drag the fight camera with the left mouse button. While the button is held, this
 * object follows the mouse's world point. The camera moves by the mouse delta since the last
 * frame, scaled by deltaTime × 2, and is then clamped. OnEnable seeds the previous position so the
 * first drag frame does not jump.
 */
using UnityEngine;

public class MouseMove2D : MonoBehaviour
{
    public float moveSpeed = .1f;
    private Vector3 mousePosition;
    public Camera cam;
    private Vector3 m_delta;
    private Vector3 m_initCameraPos;

    

    private Vector3 m_previousCameraPos;
    [SerializeField]
    private GameObject m_FightCam;
    private Vector3 m_previousPos;
    // Start is called before the first frame update
    void Start()
    {
        m_previousCameraPos = m_FightCam.transform.position;
    }

    private void OnEnable()
    {
        mousePosition = Input.mousePosition;
        // Using the negated camera z as depth projects the mouse onto the world plane z = 0. For
        // example, a camera at z = -10 gives depth 10.
        mousePosition.z = -cam.gameObject.transform.position.z;

        mousePosition = cam.ScreenToWorldPoint(mousePosition);

        m_previousPos = mousePosition;

    }

    private void OnAwake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButton(0))
        {
            
            mousePosition = Input.mousePosition;
            mousePosition.z = -cam.gameObject.transform.position.z;


            mousePosition = cam.ScreenToWorldPoint(mousePosition);

            transform.position = mousePosition;

            m_FightCam.transform.position += new Vector3(mousePosition.x - m_previousPos.x, mousePosition.y - m_previousPos.y , 0) * Time.deltaTime *2;
            Vector3 cameraPosition = m_FightCam.transform.position;

            // Clamps the local position to x 20–26 and y 3–6. For example, x = 30 becomes 26 and y
            // = 1 becomes 3.
            cameraPosition.x = Mathf.Clamp(m_FightCam.transform.localPosition.x, 20, 26);
            cameraPosition.y = Mathf.Clamp(m_FightCam.transform.localPosition.y, 3, 6);


            m_FightCam.transform.localPosition = cameraPosition;
            
            m_previousPos = mousePosition;
        }
    }
}
