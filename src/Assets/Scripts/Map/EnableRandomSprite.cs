using UnityEngine;

public class EnableRandomSprite : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        // One child in as many draws as children left: each has the same chance, and the last is taken if none was.
        int left = transform.childCount;
        foreach (Transform t in transform)
        {
            // With 3 children the draws are 1 in 3, then 1 in 2, then 1 in 1. Each child ends up
            // with a 1/3 chance.
            int r = Random.Range(0, left--);

            if (r == 0)
            {
               
                t.gameObject.SetActive(true);
              
                return;
            }

        }
    }
}
