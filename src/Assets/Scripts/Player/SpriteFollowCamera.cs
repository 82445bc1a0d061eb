/*
 * Turns the object each frame to face the main camera around the vertical axis only, so it never
 * tilts.
 */
using UnityEngine;

namespace Player
{
    public class SpriteFollowCamera : MonoBehaviour
    {
        protected void Update()
        {
            Vector3 targetPostition = Camera.main.transform.position - transform.position;
            targetPostition.y = 0.0f;
            transform.LookAt(transform.position + targetPostition);
        }
    }
}
