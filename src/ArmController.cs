/*
 * Declares a public hit callback and a 2D trigger handler that checks the colliding object's tag.
 */
using System;
using UnityEngine;

public class ArmController : MonoBehaviour
{
    public Action<Vector2> _OnArmHit;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("poe"))
        {
           
        }
    }
}
