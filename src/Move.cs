/*
 * Converts a normalized screen position to a world point and passes it to the
 * PointOfEffectController on the same object.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    private PointOfEffectController controller;

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<PointOfEffectController>();
    }

    public void MovePlayer(float x,float y)
    {
        // x and y are screen fractions; for example, 0.5, 0.5 on a 1920x1080 screen gives pixel
        // 960, 540.
        var xPos = Screen.width * x;
        var yPos = Screen.height * y;

        controller.SetPosition(Camera.main.ScreenToWorldPoint(new Vector2(xPos,yPos)));
    }
}
