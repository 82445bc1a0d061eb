using UnityEngine;

public class EnableRandomSprite : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        foreach (Transform t in transform)
        {
            int r = Random.Range(0, 2);

            if (r > 0)
            {
               
                t.gameObject.SetActive(true);
              
                return;
            }

        }
    }
}
