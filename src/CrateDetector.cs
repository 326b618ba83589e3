/*
 * While any collider stays inside this trigger, moves the object up 0.02 units on each physics
 * step.
 */
using UnityEngine;

public class CrateDetector : MonoBehaviour {
    

    void OnTriggerStay2D(Collider2D other)
    {
        transform.Translate(0, 0.02f, 0);
    }

    
}
