/*
 * Fills the area of a BoxCollider2D with copies of prefab_wall in a grid, either every cell or
 * only the border ring. The same grid is drawn as gizmos in the editor. After Start, any change to
 * the generated children sets triggered, which other code can poll.
 */
using UnityEngine;

public class WallGenerator : MonoBehaviour {

    public GameObject prefab_wall;
    public bool fill;
    bool initialized;
    [HideInInspector]
    public bool triggered;
    public float HP = 10;

    // Use this for initialization
    void Start () {
        var bc = GetComponent<BoxCollider2D>();
        // Cell size is the prefab's scaled collider width plus 1%, leaving a small gap between
        // neighbours.
        float prefab_wallX = prefab_wall.GetComponent<Transform>().lossyScale.x * prefab_wall.GetComponent<BoxCollider>().size.x * 1.01f;
        float prefab_wallY = prefab_wall.GetComponent<Transform>().lossyScale.y * prefab_wall.GetComponent<BoxCollider>().size.y * 1.01f;
        float countX = bc.bounds.size.x / prefab_wallX;
        float countY = bc.bounds.size.y / prefab_wallY;
        float leftoverX = bc.bounds.size.x - countX * prefab_wallX;
        float leftoverY = bc.bounds.size.y - countY * prefab_wallY;

        // Written on the prefab before cloning, so every instance carries this HP, which
        // Wall.Start then copies into CurrentHP.
        prefab_wall.GetComponent<Wall>().HP = HP;

        // Comparing an int with the float count runs i from 0 to floor(countX): a width of 5 with
        // cells of 1.01 gives countX about 4.95 and five columns, 0 to 4.
        for (int i = 0; i <= countX; i++) {
            for (int j = 0; j <= countY; j++) {
                // Without fill, only cells in the first or last row or column are placed, giving a
                // hollow frame.
                if( fill || ( i==0 || j==0 || i==Mathf.FloorToInt( countX ) || j==Mathf.FloorToInt( countY ) ) ) {
                    Vector3 cellPosition = transform.position;
                    cellPosition.x = bc.bounds.min.x + ( leftoverX + prefab_wallX ) * i;
                    cellPosition.y = bc.bounds.min.y + ( leftoverY + prefab_wallY ) * j;

                    GameObject newWall = Instantiate( prefab_wall, cellPosition, Quaternion.identity );
                    newWall.transform.parent = transform;
                }
            }
        }
        // Set only after the loop, because the parenting above also raises
        // OnTransformChildrenChanged, and those calls must not set triggered.
        initialized = true;
    }
    void OnTransformChildrenChanged() {
        if(initialized) {
            triggered = true;
        }
    }
    /// <summary>
    /// Repeats the grid computed in Start and draws each cell as a faint grey cube, so the layout
    /// can be seen before play.
    /// </summary>
    void OnDrawGizmos() {
        Gizmos.color = new Color(0.2f, 0.2f, 0.2f,0.2f);
        var bc = GetComponent<BoxCollider2D>();
        float prefab_wallX = prefab_wall.GetComponent<Transform>().lossyScale.x * prefab_wall.GetComponent<BoxCollider>().size.x * 1.01f;
        float prefab_wallY = prefab_wall.GetComponent<Transform>().lossyScale.y * prefab_wall.GetComponent<BoxCollider>().size.y * 1.01f;
        float countX = bc.bounds.size.x / prefab_wallX;
        float countY = bc.bounds.size.y / prefab_wallY;
        float leftoverX = bc.bounds.size.x - countX * prefab_wallX;
        float leftoverY = bc.bounds.size.y - countY * prefab_wallY;

        for( int i = 0; i <= countX; i++ ) {
            for( int j = 0; j <= countY; j++ ) {
                if( fill || ( i==0 || j==0 || i==Mathf.FloorToInt( countX ) || j==Mathf.FloorToInt( countY ) ) ) { 
                    Vector3 cellPosition = transform.position;
                    cellPosition.x = bc.bounds.min.x + ( leftoverX + prefab_wallX ) * i;
                    cellPosition.y = bc.bounds.min.y + ( leftoverY + prefab_wallY ) * j;

                    Gizmos.DrawCube( cellPosition, new Vector3( prefab_wallX, prefab_wallY ) );
                }
            }
        }
    }
}
