using UnityEngine;

public class LogoScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The logo stays for 3 seconds, then scene index 1 loads.
        Invoke("gotoMainGame", 3);
	}
	
	void gotoMainGame()
    {
        Application.LoadLevel(1);
    }
}
