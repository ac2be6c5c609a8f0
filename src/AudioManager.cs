using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour {

    public GameObject manager;
    public List<AudioClip> clips;
    AudioSource audiosource;
	// Use this for initialization

	void Awake () {
        audiosource = gameObject.GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Stops whatever is playing and starts clip n; n must be a valid index into clips.
    /// </summary>
    public void updateMusic(int n)
    {
        audiosource.Stop();
        audiosource.clip = clips[n];
        audiosource.Play();
    }
}
