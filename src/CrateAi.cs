/*
 * Plays idle animations on a repeating random loop. It waits 5 to 10 seconds, fires one of three
 * animator triggers, pauses 3 seconds, then picks a new delay and trigger.
 */
using UnityEngine;

public class CrateAi : MonoBehaviour {

    private Animator anim;



    private float animationDelay;
    private int animationType;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        randomizeAction();
	}	


    private void randomizeAction()
    {
        animationDelay = Random.Range(5.0f, 10.0f);
        // Integer Random.Range excludes the upper bound, so this yields 0, 1 or 2, one value per
        // trigger below.
        animationType = Random.Range(0, 3);



            
        
        
        Invoke("performAction", animationDelay);
    }

    void performAction()
    {
        if(animationType == 0)
        {
            anim.SetTrigger("blink");
        }
        else if(animationType == 1)
        {
            anim.SetTrigger("lookSides");
        }
        else if(animationType == 2)
        {
            anim.SetTrigger("lookUp");
        }



        Invoke("randomizeAction", 3.0f);
    }
}
