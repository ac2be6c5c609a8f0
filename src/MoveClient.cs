/*
 * While the first touch is held or dragged and the client is connected, sends that touch's
 * screen-normalized position to the server and eases this object toward its world point.
 */
using UnityEngine;

public class MoveClient : MonoBehaviour {

    public NetworkClientUI client;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            Vector2 v = Camera.main.ScreenToWorldPoint(touch.position);
            // Screen fractions from 0 to 1, e.g. x 540 on a 1080-wide screen gives 0.5, so any
            // phone size maps alike.
            Vector2 delta = new Vector2(touch.position.x  / Screen.width, touch.position.y  / Screen.height);
            if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
            {

                if (client.isConnect())
                {
                    NetworkClientUI.SendJoystickInfo(delta.x, delta.y);
                    transform.position = Vector3.Lerp(this.transform.position, v, Time.deltaTime * 25f);
                }
            }
        }
    }
}
