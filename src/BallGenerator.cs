using System.Collections;
using UnityEngine;

/// <summary>
/// Scatters ballCount copies of the prefab inside this object's 2D box so no two of them overlap.
/// </summary>
public class BallGenerator : MonoBehaviour
{
    public GameObject prefab_ball;
    public int ballCount = 10;

    void Start()
    {
        BoxCollider2D col = GetComponent<BoxCollider2D>();

        float radius = prefab_ball.GetComponent<SphereCollider>().radius;

        ArrayList spawnedSpots = new ArrayList();

        for(int i = 0; i < ballCount; i++)
        {
            Vector3 ballPos = transform.position;

            // find the next position which isnt within the radius of previous position:
            do
            {
                // Bounds are already in world space; z stays this transform's.
                ballPos = transform.position;

                float boxWidth = col.bounds.size.x;
                float boxHeight = col.bounds.size.y;

                ballPos.x = Random.value * boxWidth + col.bounds.min.x;
                ballPos.y = Random.value * boxHeight + col.bounds.min.y;
            }
            while (withinRadius(radius, spawnedSpots, ballPos));

            // Spawn ball in new position
            GameObject newBall = Instantiate(prefab_ball, ballPos, Quaternion.identity);
            newBall.transform.parent = transform;

            // add this position to array so we dont overlap
            spawnedSpots.Add(ballPos);
        }
    }

    bool withinRadius(float radius, ArrayList previousFolks, Vector3 checkMe)
    {
        for (int j = 0; j < previousFolks.Count; j++)
        {
            // Two spheres overlap when their centres are closer than two radii. The prefab's
            // unscaled collider radius is used.
            if (Vector3.Distance((Vector3)previousFolks[j], checkMe) < radius * 2)
            {
                return true;
            }
        }

        return false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
