/*
 * On any 2D collision, waits 0.1 seconds, then zeroes the rigidbody's velocity and freezes all of
 * its position and rotation axes.
 */
using UnityEngine;

public class BecomeKinematicOnCollision : MonoBehaviour {

    Rigidbody2D rb;

    void OnCollisionEnter2D()
    {

        Invoke("becomeKinematic", 0.1f);

    }

    void becomeKinematic()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = Vector2.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
    }
    
}
