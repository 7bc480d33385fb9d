/*
 * Holds inspector-set particle systems and a swipe object, reached through one shared instance
 * that is found or created on first use.
 */
using UnityEngine;

public class TheParticles : MonoBehaviour {
    public ParticleSystem blockBreak;
    public ParticleSystem[] collisions;
    public ParticleSystem identifyPlayer;
    public GameObject swipe;

    static TheParticles instance;
    /// <summary>
    /// An instance created here has all of its particle references unset.
    /// </summary>
    public static TheParticles Instance() {
        if (instance==null) {
            instance = FindObjectOfType(typeof(TheParticles)) as TheParticles;
            if (instance == null) {
                GameObject PartBox = new GameObject("<"+typeof(TheParticles).Name+">");
                instance = PartBox.AddComponent<TheParticles>();
            }
        }
        return instance;
    }
}
