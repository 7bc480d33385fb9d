using UnityEngine;

public class TheParticles : MonoBehaviour {
    public UnityEngine.ParticleSystem blockBreak;
    public UnityEngine.ParticleSystem[] collisions;
    public UnityEngine.ParticleSystem identifyPlayer;
    public GameObject swipe;

    static TheParticles instance;
    /// <summary>
    /// An instance created here has every effect field unassigned.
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
