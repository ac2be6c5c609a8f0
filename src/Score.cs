using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

    public GameObject player;


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Redrawn every frame from the player's score.
        this.gameObject.GetComponent<Text>().text = "" + player.GetComponent<Player>().getScore();
	}
}
