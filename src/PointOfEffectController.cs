/*
 * Moves a pointer sprite toward the mouse each frame, keeps it inside the table sprite's bounds,
 * and grips food objects whose triggers it enters. Grip state is held in two places that must stay
 * in step: the _foodsGripped list here, and each food's FoodController.currentGriper, which points
 * back at the holder. FixedUpdate pulls held food toward the first child's position, and Update
 * drops any food that drifts too far from it. SetMalus blocks gripping and SetSuperGrip allows
 * several grips, each reverting after MalusTime through Invoke. Food is matched by the id of the
 * Food component on its parent, and an exception during a lookup releases everything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
 
public class PointOfEffectController : MonoBehaviour
{
    [SerializeField]
    private Camera mainCamera;
    [SerializeField]
    private GameObject table;
    [SerializeField]
    private bool _usable = true;
    [SerializeField]
    private ArmController arm;
    [SerializeField]
    private float _speed;
    [SerializeField]
    private float _smootDstRadius;
    [SerializeField] 
    private float _attachedSpeed;
    [SerializeField]
    private bool _canGrip = true;
    [SerializeField]
    private bool _isSuperGrip = false;
    [SerializeField]
    private float MalusTime;

    /// <summary>
    /// Usually holds at most one food; it holds more only while super grip is on.
    /// </summary>
    private List<GameObject> _foodsGripped = new List<GameObject>();
    private float _radius;
    private Vector2 _TableExtents;

    // Start is called before the first frame update
    void Start() {
        _radius = GetComponent<CircleCollider2D>().radius;
        // CheckBorders compares absolute coordinates against these half-sizes, so the allowed area
        // is symmetric around the world origin.
        _TableExtents = table.GetComponent<SpriteRenderer>().bounds.extents;
        arm._OnArmHit += _onArmHit;
    }

    public void FixedUpdate() {
        if (_foodsGripped.Count > 0) {
            int tot = _foodsGripped.Count;
            for (int i = 0; i < tot; i++) {
                // Destroyed foods compare equal to null and are skipped here but stay in the list.
                if (_foodsGripped[i] != null) {
                    _foodsGripped[i].GetComponent<FoodController>().UpdatePhysics(transform.GetChild(0).position, _attachedSpeed);
                }
            }
        }
    }

    public void ReleaseFood(GameObject food) {
         try {
            if(_foodsGripped.Count != 0) {
                // If no id matches, FindIndex returns -1 and RemoveAt throws, so the catch falls
                // back to releasing all food.
                var idx = _foodsGripped.FindIndex(x => x.transform.parent.GetComponent<Food>().id == food.transform.parent.GetComponent<Food>().id);

                _foodsGripped.RemoveAt(idx);

                if (_foodsGripped.Count == 0)
                    food.GetComponent<FoodController>().currentGriper = null;
            }
        }
        catch (System.Exception){
            ReleaseAllFood();
        }
    }

    public void ReleaseAllFood() {
        try {
            if (_foodsGripped.Count > 0) {
                _foodsGripped.ForEach((item) => {
                    item.GetComponent<FoodController>().currentGriper = null;
                });
            }
        }
        catch (System.Exception) {}
        finally {
            // Runs even if a null entry throws partway through, so the list always ends up empty.
            _foodsGripped.Clear();
        }
    }

    // Update is called once per frame
    public void Update() {
        Cursor.visible = false;
        if (_usable && mainCamera)
            SetPosition(mainCamera.ScreenToWorldPoint(Input.mousePosition));

        // Rilascio cibo se lontano dal punto di grip (solo fisico)
        if (_foodsGripped.Count > 0) {
            var toClear = new List<GameObject>();
            _foodsGripped.ForEach((item) => {
                if (item != null) {
                    float dstnc = (item.transform.position - transform.GetChild(0).position).sqrMagnitude;
                    float radius = GetComponent<CircleCollider2D>().radius;
                    // Squared values are compared, which avoids a square root. For example, radius
                    // 0.5 and _smootDstRadius 4 give a limit of 1, so food is dropped once it is
                    // more than 1 unit away.
                    if (dstnc > radius * radius * _smootDstRadius)
                        toClear.Add(item);
                }
            });
            // Removal happens in a second pass because the list cannot change while ForEach
            // iterates over it.
            toClear.ForEach((item) => {
                item.GetComponent<FoodController>().currentGriper = null;
                var idx = _foodsGripped.FindIndex(x => x.transform.parent.GetComponent<Food>().id == item.transform.parent.GetComponent<Food>().id);
                _foodsGripped.RemoveAt(idx);
            });
        }
    }

    public void SetPosition(Vector2 target) {
        target = CheckBorders(target);
        // Covers a fraction of the remaining gap each frame: with _speed 10 and a 0.02 s frame,
        // that fraction is 20%.
        transform.position = Vector2.Lerp(transform.position, target, Time.deltaTime * _speed);
    }

    public void SetMalus() {
        _canGrip = false;
        GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.7f, 0.2f);
        Invoke("ResetGrippable", MalusTime);
    }

    public void SetSuperGrip() {
        _isSuperGrip = true;
        GetComponent<SpriteRenderer>().color = Color.yellow;
        Invoke("ResetSuperGrip", MalusTime);
    }

    private void ResetGrippable() {
        GetComponent<SpriteRenderer>().color = Color.white;
        _canGrip = true;
    }

    private void ResetSuperGrip() {
        // Dropping every held food restores the limit of one grip.
        ReleaseAllFood();
        GetComponent<SpriteRenderer>().color = Color.white;
        _isSuperGrip = false;
    }
    
    private Vector2 CheckBorders(Vector2 center) {
        // Example: extents.x 5, radius 0.4 and x 4.8 give 5.2 >= 5, so x becomes 5 - 0.1 = 4.9.
        if (Mathf.Abs(center.x) + _radius >= _TableExtents.x ) {
            center.x = _TableExtents.x * Mathf.Sign(center.x);
            center.x -= (_radius / 4) * Mathf.Sign(center.x);
        }
        if (Mathf.Abs(center.y) + _radius >= _TableExtents.y ) {
            center.y = _TableExtents.y * Mathf.Sign(center.y);
            center.y -= (_radius / 4) * Mathf.Sign(center.y);
        }
        return center;
    }

    private void _onArmHit(Vector2 relativeVelocity) {
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!_canGrip)
            return;
        if (collision.gameObject.CompareTag("food")) {
            // Taking food from another controller first asks that holder to release it, so its
            // list no longer holds the food.
            if(_foodsGripped.Count <= 0 || _isSuperGrip) {
                var oldGriper = collision.gameObject.GetComponent<FoodController>().currentGriper;
                if (oldGriper != null)
                    oldGriper.GetComponent<PointOfEffectController>().ReleaseFood(collision.gameObject);
                _foodsGripped.Add(collision.gameObject);
                collision.gameObject.GetComponent<FoodController>().currentGriper = gameObject;
            }
        }
    }

    public bool HasGrippedThatFood(GameObject food) {
        try {
            var idx = _foodsGripped.FindIndex(x => x.transform.parent.GetComponent<Food>().id == food.transform.parent.GetComponent<Food>().id);
            // An exception here releases all food and reports false.
            return idx > -1;
        }
        catch (System.Exception) {
            ReleaseAllFood();
            return false;
        }
    }
}
