/*
 * Ends the game when a crate enters this trigger. The crate is destroyed after 3.5 seconds, drops
 * are blocked at once, and gameover runs 3 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class destroyOnTriggerEnter : MonoBehaviour {

    gameController gc;
    public GameObject gamecontrollerObject;

    private bool canGameover = true;

	// Use this for initialization
	void Start () {
        gc = gamecontrollerObject.GetComponent<gameController>();
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("crate"))
        {
            Destroy(other.gameObject, 3.5f);
            // canGameover lets only the first crate within an 8-second window schedule a gameover.
            if(canGameover == true)
            {
                Invoke("callGameover", 3.0f);
                gc.setCantdrop();
                canGameover = false;
                Invoke("resetGameoverFlag", 8);
            }
            

           
        }


    }

    public void callGameover()
    {
        gc.playingToGameover();
    }

    void resetGameoverFlag()
    {
        canGameover = true;
    }
	
}
