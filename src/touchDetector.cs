using UnityEngine;

public class touchDetector : MonoBehaviour {

    private Spawner sn;

    public GameObject spawnerr;

    private bool canTouch;

	// Use this for initialization
	void Start () {
        sn = spawnerr.GetComponent<Spawner>();
        canTouch = true;
	}
	
	// Update is called once per frame
	void Update () {
        // Any primary click or tap calls spawnCrate, but the spawner's own canDrop must also be
        // set for a crate to drop.
        if(canTouch == true && Input.GetMouseButtonDown(0))
        {
            
            sn.spawnCrate();
        }

	}

    public void setCanTouch(bool val)
    {
        canTouch = val;
    }
}
