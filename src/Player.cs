/*
 * Keeps a player's score and passes food health effects to the PointOfEffectController on its
 * first child: bad food sets the malus, gold sets the super grip, and standard changes nothing.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public enum Status { normal, malus, bonus}

    public Status _CurrentStatus { get; set; }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Raised only by addScore; a Score display reads it every frame.
    /// </summary>
    private int score;

    public void addScore()
    {
        score++;
        Debug.Log("PUNTEGGIO: " + score);
    }

    internal void UpdateStatus(Food.FoodHealth foodHealthProperty)
    {
        switch (foodHealthProperty) {
            case Food.FoodHealth.bad: transform.GetChild(0).GetComponent<PointOfEffectController>().SetMalus(); break;
            case Food.FoodHealth.gold: transform.GetChild(0).GetComponent<PointOfEffectController>().SetSuperGrip(); break;
        }
    }

    public int getScore()
    {
        return score;
    }
}
