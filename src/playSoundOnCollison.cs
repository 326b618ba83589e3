/*
 * On the first collision only, plays the attached sound and the child dust particle system.
 * audioHasPlayed makes later collisions do nothing.
 */
using UnityEngine;

public class playSoundOnCollison : MonoBehaviour {

    AudioSource audioSource;
    bool audioHasPlayed = false;

    ParticleSystem dustpooff;
	// Use this for initialization
	void Start () {
        dustpooff = this.GetComponentInChildren<ParticleSystem>();
        audioSource = GetComponent<AudioSource>();
	}
	
    void OnCollisionEnter2D()
    {
        if(audioHasPlayed == false)
        {
            audioSource.Play();
            audioHasPlayed = true;
            dustpooff.Play();

        }
        
    }
}
