using UnityEngine;
using Item;
using Player;
using VideoCamera;

public class LOOTRELIC : MonoBehaviour
{
    [SerializeField]
    Relic[] m_RelicAActiver;
          
    // Use this for initialization
    void Start()
    {

        
    }

    // Update is called once per frame
    void Update()
    {

        // Pressing R erases every PlayerPrefs key of the app, not only the keys this script uses.
        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
