using UnityEngine;

public class LineManager : MonoBehaviour
{
    [SerializeField] private Transform m_Target; // end of the drag line, moved by the pointer
    private Vector3 m_StartPosition;

    private void Awake()
    {
        m_StartPosition = m_Target.localPosition;
    }

    public void ResetLine()
    {
        m_Target.localPosition = m_StartPosition;
    }
}
