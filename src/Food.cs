/*
 * Holds a food item's kind and health grade, and picks its displayed sprite from a twelve-entry
 * list laid out in rows of four by grade: indices 0–3 standard, 4–7 bad, 8–11 gold, each row
 * ordered sushi, rigatone, gambero, scarafaggio. A spawning wave sets both properties, calls
 * SetType, and links itself through setWave. timeToDie reports the item back to that wave's
 * counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class Food : MonoBehaviour {
    public GameObject wave;
    SpriteRenderer sprite;

    public enum FoodType { sushi, gambero, rigatone, scarafaggio };
    public enum FoodHealth { standard, bad, gold};

    public FoodType FoodProperty { get; set; }
    public FoodHealth FoodHealthProperty { get; set; }

    public List<Sprite> sprites;

    /// <summary>
    /// Index of this item within its wave's batch; Wave finds and removes eaten items by this
    /// value.
    /// </summary>
    public int id;

    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void timeToDie()
    {
        // The wave field must already be set by setWave, or this lookup fails.
        wave.GetComponent<Wave>().subCounter(gameObject);

    }

    public void setWave(GameObject w)
    {
        this.wave = w;
    }

    

    public void SetType()
    {
        // Fetched here rather than in Start because Wave calls SetType right after Instantiate,
        // before Start has run.
        sprite = GetComponentInChildren<SpriteRenderer>();
        Sprite toAssign = null;
        switch (FoodProperty)
        {
            case FoodType.sushi:
                if (FoodHealthProperty == FoodHealth.gold)
                    toAssign = sprites[8];
                else if (FoodHealthProperty == FoodHealth.bad)
                    toAssign = sprites[4];
                else
                    toAssign = sprites[0];
                    break;
            case FoodType.scarafaggio:
                if (FoodHealthProperty == FoodHealth.gold)
                    toAssign = sprites[11];
                else if (FoodHealthProperty == FoodHealth.bad)
                    toAssign = sprites[7];
                else
                    toAssign = sprites[3];
                break;
            case FoodType.gambero:
                if (FoodHealthProperty == FoodHealth.gold)
                    toAssign = sprites[10];
                else if (FoodHealthProperty == FoodHealth.bad)
                    toAssign = sprites[6];
                else
                    toAssign = sprites[2];
                break;
            case FoodType.rigatone:
                if (FoodHealthProperty == FoodHealth.gold)
                    toAssign = sprites[9];
                else if (FoodHealthProperty == FoodHealth.bad)
                    toAssign = sprites[5];
                else
                    toAssign = sprites[1];
                break;
            default:
                toAssign = sprites[0];
                break;
        }

        sprite.sprite = toAssign;
    }
}
