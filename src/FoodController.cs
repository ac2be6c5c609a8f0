/*
 * Eases a food body toward a target with a frame-rate-scaled lerp, and clamps each velocity axis
 * to maxSpeed every frame; currentGriper records which object holds it so Wave can release it.
 */
using UnityEngine;

public class FoodController : MonoBehaviour {

  
 
    public GameObject currentGriper;
    public float maxSpeed = 50;

    private Rigidbody2D _body;

  
    

    // Use this for initialization
    void Start()
    {
       
        _body = this.GetComponent<Rigidbody2D>();
    }

  

    // Update is called once per frame
    void Update()
    {
        Vector2 vel = _body.velocity;
        // Per-axis clamping lets diagonal speed exceed maxSpeed: 50 on both axes gives about 70.7.
        vel.x = Mathf.Clamp(vel.x, -maxSpeed, maxSpeed);
        vel.y = Mathf.Clamp(vel.y, -maxSpeed, maxSpeed);
        _body.velocity = vel;
    }



    public void UpdatePhysics(Vector2 target,float speed)
    {
        
        // Covers deltaTime*speed of the remaining gap each call, e.g. speed 10 at 60 fps moves
        // about a sixth; Lerp clamps t at 1, so large values snap to the target.
        _body.MovePosition(Vector2.Lerp(_body.position, target, Time.deltaTime * speed));
        
    }
}
