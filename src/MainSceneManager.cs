/*
 * On the title screen, the first left click swaps in the background sprite and hides the credits,
 * and the second loads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainSceneManager : MonoBehaviour {

    public Sprite backgroundSprite;
    public GameObject background;
    public GameObject Credits;
    public float timeToChange;

    /// <summary>
    /// 0 until the first click, then 1; it is never reset here.
    /// </summary>
    private int numberOfClick = 0;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetMouseButtonDown(0))
        {
         if (numberOfClick == 0){
                background.GetComponent<SpriteRenderer>().sprite = backgroundSprite;
                Credits.SetActive(false);
                numberOfClick = 1;
            }
         else
            SceneManager.LoadScene("Game");
          }
    }

   
}
