using UnityEngine;

public class Table : MonoBehaviour {

    public Sprite[] sprites;

    private SpriteRenderer render;
	// Use this for initialization
	void Start () {
        render = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// index must be a valid slot in sprites, and Start must already have run.
    /// </summary>
    public void UpdateSprite(int index)
    {
        render.sprite = sprites[index];
    }
}
