/*
 * On hitting an object with a Rigidbody, multiplies that body's velocity by speedBoost and
 * destroys itself; objects without one are ignored.
 */
using UnityEngine;

public class item_candy : MonoBehaviour
{
    public float speedBoost = 2;

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponent<Rigidbody>() == null)
        {
            return;
        }

        col.gameObject.GetComponent<Rigidbody>().velocity *= speedBoost;
        Destroy(gameObject);
    }
}
