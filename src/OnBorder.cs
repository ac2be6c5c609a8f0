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
			GameObject gs = other.gameObject;
           // Only scores food held by this border's own player.
           if (gs.CompareTag("food")&& Player.GetComponent<PointOfEffectController>().HasGrippedThatFood(gs))
           {
                Player.GetComponent<PointOfEffectController>().ReleaseFood(gs);
                // Food left without a wave is released but not scored.
                if (gs.transform.parent.GetComponent<Food>().wave != null)
                {
                    gs.transform.parent.GetComponent<Food>().wave.GetComponent<Wave>().subCounter(gs.transform.parent.gameObject);

                    // Scores the item, then applies the golden or spoiled effect.
                    Player.GetComponentInParent<Player>().addScore();

                    Player.GetComponentInParent<Player>().UpdateStatus(gs.GetComponentInParent<Food>().FoodHealthProperty);
                }
            }
        }		
    }
}
