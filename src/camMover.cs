/*
 * Lets the camera fall under physics after a continue. It stops kinematically once it drops below
 * y 2.6 or touches a trigger. While idle, any overlapping trigger nudges it up 0.01 units per
 * step.
 */
using UnityEngine;

public class camMover : MonoBehaviour {

    Rigidbody2D rb;
    private bool isMovingDown = false;
	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody2D>();

	}

    private void FixedUpdate()
    {
        if(isMovingDown == true)
        {

            if (transform.position.y < 2.6f)
            {
                
                // Switching back to kinematic and zeroing velocity halts the fall at this point.
                rb.isKinematic = true;
                isMovingDown = false;
                rb.velocity = Vector3.zero;
            }
        }
       
    }

    public void moveDown()    {
        rb.isKinematic = false;
        isMovingDown = true;
    }

   

    void OnTriggerStay2D(Collider2D other)
    {
        if (isMovingDown == true)
        {
            rb.isKinematic = true;
            isMovingDown = false;
            rb.velocity = Vector3.zero;
        }
        else
        {
            
            transform.Translate(0, 0.01f, 0);
        }
    }
}
