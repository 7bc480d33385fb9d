/*
 * On hitting an object with a Rigidbody, multiplies that object's local scale by growMultiplier
 * and destroys itself; objects without one are ignored.
 */
using UnityEngine;

public class item_grow : MonoBehaviour
{
    public float growMultiplier = 2;

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponent<Rigidbody>()==null)
        {
            return;
        }

        col.gameObject.GetComponent<Transform>().localScale *= growMultiplier;
        Destroy(gameObject);
    }
}
