/*
 * Lets the player drag from a player ball to aim and release to launch it, and tracks hit points
 * that collisions reduce. OnMouseDown makes this ball the one shared selection and builds a
 * camera-facing plane through it. While the button is held, Update projects the mouse onto that
 * plane, draws a red arrow and places a swipe effect. On release it counts the move, sets the
 * velocity from the arrow and clears the selection. OnCollisionEnter picks a particle effect by
 * impact strength, subtracts that strength from HP and plays sounds, and Update destroys enemies
 * whose HP reaches zero.
 */
using UnityEngine;

public class BallControl : MonoBehaviour
{
    public bool isPlayer;
    public bool isEnemy;

    /// <summary>
    /// Static, so all balls share one selection and one drag plane; a new press replaces both.
    /// </summary>
    static Plane selectedPlane;
    static BallControl selected = null;

    public float HP;

    [HideInInspector]
    public GameObject lastCollision;

	[HideInInspector]
	public int moves;

    private GameObject line_direction;
    private Vector3 end;
    private Vector3 start;

    private void OnMouseDown()
    {
        selected = this;
        if (selected != null)
        {
            selectedPlane = new Plane(Camera.main.transform.forward, selected.transform.position);
        }
    }

    public void SwipeMakerParticleEffect()
    {
        // Points from the ball toward the camera, so the effect is placed one unit in front of the
        // ball as seen on screen.
        Vector3 direction = Camera.main.transform.position - transform.position;
        ParticleSystem swipeParticle = TheParticles.Instance().identifyPlayer;

        swipeParticle.transform.position = transform.position + direction.normalized;
        swipeParticle.Emit(1);
    }

    void Start()
    {
        if(isPlayer)
        {
            ParticleSystem p = TheParticles.Instance().identifyPlayer;
            if (p != null)
            {
                // Shows the identifying effect once, 2000 ms after start, through NS.Timer.
                NS.Timer.setTimeout(() => { SwipeMakerParticleEffect(); }, 2000);
            }
        }
    }
    private void Update()
    {
        Globals globals = Globals.Instance();
        Rigidbody rb = GetComponent<Rigidbody>();

        // Only a body whose constraints are exactly FreezePositionZ counts as friendly; the sound
        // calls receive the negation of this flag.
        bool isAFriendlyBaby = rb.constraints == RigidbodyConstraints.FreezePositionZ;
        
        if (Input.GetMouseButton(0) && selected == this && isPlayer)
        {
            if (Input.GetMouseButtonDown(0))
            {
                SwipeMakerParticleEffect();

                Sound.Instance().PlayBabySound(transform.position, !isAFriendlyBaby);
            }

            // After a loss the press still plays its effect and sound, but aiming stops and end
            // keeps its last value.
            if (globals.levelHasBeenLost)
            {
                return;
            }

            Camera camera = Camera.main;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            float distance;
            selectedPlane.Raycast(ray, out distance);

            start = transform.position;
            // Vector from the ball's centre to the point where the mouse ray meets the drag plane.
            Vector3 offset = ray.direction * distance + ray.origin - start;
            // A 180 degree turn about Z negates x and y, so the arrow points away from the drag: a
            // drag offset of (1,2,0) becomes (-1,-2,0).
            offset = Quaternion.Euler(new Vector3(0, 0, 180)) * offset;

            // Kept in a field because the release frame, which does not run this block, launches
            // from it.
            end = offset + start;
            Lines.MakeArrow(ref line_direction, start, end, 3, Color.red);

            GameObject swipeParticle = TheParticles.Instance().swipe;
            if (swipeParticle != null)
            {
                swipeParticle.SetActive(true);
                Vector3 direction = transform.position - camera.transform.position;
                swipeParticle.transform.position = transform.position - direction.normalized;
                swipeParticle.transform.rotation = Quaternion.LookRotation(offset.normalized, camera.transform.forward);
            }
        }

        if (Input.GetMouseButtonUp(0) && selected == this && isPlayer)
        {
            // Goes through the MoveCount setter, which refreshes the HUD and can trigger a loss;
            // the launch below still happens on that swipe.
            globals.MoveCount++;
            moves++;
            selected = null;

            // move the ball
            Vector3 velocity = end - start;
            // Velocity equals the arrow vector in world units, so an arrow 3 units long gives a
            // speed of 3.
            rb.velocity = velocity;

            // A zero-length arrow hides the aim line.
            Lines.MakeArrow(ref line_direction, start, start, 3, Color.red);

            TheParticles particles = TheParticles.Instance();
            if (particles.swipe != null)
            {
                particles.swipe.SetActive(false);
            }

            Sound.Instance().PlayWooshSound(transform.position, !isAFriendlyBaby);
        }
        
        // Only enemies are removed at zero HP; a player ball's HP can go negative with no effect
        // here.
        if (isEnemy && HP <= 0.0f)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        // Defaults to effect 0; the bands below use indices 1 to 3 of the same array.
        ParticleSystem hitparticles = null;
        if (TheParticles.Instance() != null)
        {
            if (TheParticles.Instance().collisions.Length > 0)
            {
                hitparticles = TheParticles.Instance().collisions[0];
            }
        }

        Rigidbody hitter = GetComponent<Rigidbody>();
        Vector3 v1 = hitter.velocity;
        Vector3 v2 = Vector3.zero;

        // A body without a Rigidbody counts as stationary, and lastCollision is left unchanged.
        Rigidbody hitee = col.gameObject.GetComponent<Rigidbody>();
        if (hitee != null)
        {
            lastCollision = col.gameObject;
            v2 = hitee.velocity;
        }

        // Speed minus the other body's velocity along this one's. Closing speed gives larger
        // values. For v1=(5,0,0) and v2=(-1,0,0) that is 5+1=6.
        float deltaVelocity = v1.magnitude - Vector3.Dot(v1.normalized, v2);
        if (hitparticles != null)
        {
            // Bands: up to 2 keeps effect 0, between 2 and 3 uses 1, from 3 up to 7 uses 2, and 7
            // or more uses 3. A value of 6 picks effect 2.
            if (deltaVelocity > 2.0 && deltaVelocity < 3.0)
            {
                hitparticles = TheParticles.Instance().collisions[1];
            }
            else if (deltaVelocity >= 3.0 && deltaVelocity < 7.0)
            {
                hitparticles = TheParticles.Instance().collisions[2];
            }
            else if (deltaVelocity >= 7.0)
            {
                hitparticles = TheParticles.Instance().collisions[3];
            }

            if (col.contacts.Length > 0)
            {
                hitparticles.transform.position = col.contacts[0].point;

                // One more particle than the whole part of the value: 6.4 emits 7.
                int n = (int)(deltaVelocity) + 1;
                hitparticles.Emit(n);
            }
        }
        // The value is negative when the other body moves the same way faster than this one, so
        // the absolute value makes every hit lower HP.
        HP = HP - Mathf.Abs(deltaVelocity);

        bool isAFriendlyBaby = hitter.constraints == RigidbodyConstraints.FreezePositionZ;
        Sound.Instance().PlayImpactSound(transform.position, !isAFriendlyBaby);

        // The extra baby sound plays only when the other object is also a ball.
        if (col.gameObject.GetComponent<BallControl>() != null)
        {
            Sound.Instance().PlayBabySound(transform.position, !isAFriendlyBaby);

        }
    }

    private void OnCollisionExit(Collision col)
    {
    }
}
