/*
 * Pushes its 2D rigidbody with an impulse of speed along its local up axis each time it is
 * enabled.
 */
using FeedBack;
using Fight;
using UnityEngine;

public class Explosion : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D rig;

    [SerializeField]
    private float speed = 10000;
    private void OnEnable()
    {
        rig.AddForce(transform.up*speed, ForceMode2D.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
    }

}
