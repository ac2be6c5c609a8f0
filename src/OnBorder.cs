/*
 * Trigger zone tied to one player. When a food collider that this player grips enters it, the grip
 * is released. If that food belongs to a wave, the wave removes the item, the player scores a
 * point and takes the food's health effect.
 */
using UnityEngine;

public class OnBorder : MonoBehaviour {

	public GameObject Player;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter2D(Collider2D other)
        {
		if (Player != null)
		{     
			GameObject food = other.gameObject;
           if (food.CompareTag("food")&& Player.GetComponent<PointOfEffectController>().HasGrippedThatFood(food))
           {
                Player.GetComponent<PointOfEffectController>().ReleaseFood(food);
                // The collider sits on a child of the Food object, so the parent holds the wave
                // link; a null wave skips scoring.
                if (food.transform.parent.GetComponent<Food>().wave != null)
                {
                    food.transform.parent.GetComponent<Food>().wave.GetComponent<Wave>().subCounter(food.transform.parent.gameObject);

                    Player.GetComponentInParent<Player>().addScore();

                    Player.GetComponentInParent<Player>().UpdateStatus(food.GetComponentInParent<Food>().FoodHealthProperty);
                }
            }
        }		
    }
}
