using UnityEngine;

/// <summary>
/// Pickup that, when hit by a rigidbody, pushes balls and damages walls within blastRadius, then
/// destroys itself.
/// </summary>
public class item_tnt : MonoBehaviour
{
    //radius meaning sphere around the tnt
    public float blastRadius = 10;

    public float blastPower = 10;

    // Start is called before the first frame update
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    void OnCollisionEnter(Collision col)
    {
        //check if object hit is ball

        //checks if things around, radius of tnt
        //if ball, trigger blast power

        if (col.gameObject.GetComponent<Rigidbody>() == null)
        {
            return;
        }

        //foreach loop of things overlapped
        foreach (GameObject otherObject in FindObjectsOfType(typeof(GameObject)))
        {
            Transform their_transform = otherObject.GetComponent<Transform>();
            if (their_transform == null)
            {
                continue;
            }


            // think of a sphere around the tnt the "blast radius"
            // Get squared distance from "tnt" and other game object to avoid a sqrt
            float dist = (transform.position - their_transform.position).sqrMagnitude;

            // If squared distance is within the squared "blast radius", do stuff
            if (dist < blastRadius * blastRadius)
            {
                //the loss in impact power as above is proportional to r^2, not r otherwise the explosion will be so
                //huge that it'd affect everything
                float appliedBlastPower = blastPower * (blastRadius * blastRadius - dist) / (blastRadius * blastRadius);

                //take the difference of the centers of the rigid body and explosion, and * by applied blast power to get amount of velocity added
                Vector3 amountOfVelocity = transform.position - their_transform.position;
                // The push points away from the TNT and grows with distance times power. It
                // replaces the ball's velocity instead of adding to it.
                amountOfVelocity *= -appliedBlastPower;

                // Check if ball. change velocity
                if (otherObject.GetComponent<BallControl>() != null)
                {
                    otherObject.GetComponent<Rigidbody>().velocity = amountOfVelocity;
                }
                // otherwise if it is a wall. damage it
                else if(otherObject.GetComponent<Wall>() != null)
                {
                    // The damage direction is scaled by power twice, then divided by blastPower.
                    otherObject.GetComponent<Wall>().damage(appliedBlastPower, amountOfVelocity * appliedBlastPower / blastPower);
                }

                
            }
        }

        // The TNT has contacted something so it needs to be destroyed
        Destroy(gameObject);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0.5f, 0, 0, 0.2f);
        Gizmos.DrawSphere(transform.position, blastRadius);
    }

    
}
