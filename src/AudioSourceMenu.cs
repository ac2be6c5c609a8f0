using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no behaviour of its own; it only marks an object in the menu scene.
/// </summary>
public class AudioSourceMenu : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


}
