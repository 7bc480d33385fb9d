/*
 * Tracks a breakable block's health and swaps its sprite toward more damaged frames as health
 * falls. At zero health it plays a break sound, counts the break in Globals, emits particles and
 * destroys the object. Damage comes from collisions or from calls to damage, and every change
 * passes through the CurrentHP setter, which re-runs UpdateWall.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
    private float currentHP;
    private bool broken;
    public float HP = 10;
    public float CurrentHP
    {
        get
        {
            return currentHP;
        }
        set
        {
            currentHP = value;
            UpdateWall();
        }
    }

    public Sprite baseSprite;
    public SpriteRenderer overlay;
    public Sprite[] spriteList;

    // Use this for initialization
    void Start () {
        CurrentHP = HP;
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}

    public void UpdateWall()
    {
        SpriteRenderer theSpriteRenderer = overlay != null ? overlay : GetComponent<SpriteRenderer>();
        // Maps lost health onto the sprite list: with HP 10, five sprites and CurrentHP 4,
        // (10-4)/10*4 = 2.4 floors to index 2, and any health at or below 0 gives the last index.
        int spriteIndex = Mathf.Min(Mathf.FloorToInt((HP - Mathf.Max(CurrentHP, 0)) / HP * (spriteList.Length - 1)), spriteList.Length - 1);
        theSpriteRenderer.sprite = spriteList[spriteIndex];

        // The broken flag keeps the sound, counter and particles to a single run, since the object
        // stays alive until the end of the frame and can take more hits first.
        if (CurrentHP <= 0 && !broken) {
            broken = true;
            bool topMiddleBlock = GetComponent<BoxCollider>().size.z > .5f;
            Sound.Instance().PlayBreakSound(transform.position, topMiddleBlock);
            Globals globals = Globals.Instance();
            globals.WallsBroken += 1;

            TheParticles particles = TheParticles.Instance();
            if(particles.blockBreak != null)
            {
                particles.blockBreak.transform.position = transform.position;
                var main = particles.blockBreak.main;
                main.startColor = GetComponent<SpriteRenderer>().color;
                particles.blockBreak.Emit(20);
            }

            Destroy(gameObject);
        }
    }
    public void damage(float dmg, Vector3 dir = default(Vector3))
    {
        CurrentHP -= dmg;
        // Drag scales with the remaining health, so a full-health block gets drag 100 and a
        // half-health block gets 50.
        GetComponent<Rigidbody>().drag = 100 * CurrentHP / HP;
        GetComponent<Rigidbody>().velocity += dir;
    }
    void OnCollisionEnter(Collision col) {
        Rigidbody rb = GetComponent<Rigidbody>();
        Vector3 vel = rb.velocity;

        Vector3 velOther = Vector3.zero;
        Rigidbody otherRb = col.gameObject.GetComponent<Rigidbody>();
        if (otherRb != null)
        {
            velOther = otherRb.velocity;
        }
        // Own speed minus the other body's velocity along this body's direction: own (3,0,0)
        // against other (1,0,0) gives 3-1 = 2 damage, and a resting block gets 0.
        float effVel = (vel.magnitude - Vector3.Dot(vel.normalized, velOther));
        if (effVel != 0){
            damage(Mathf.Abs(effVel));
        }
    }
}
