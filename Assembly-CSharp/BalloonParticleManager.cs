using UnityEngine;

public class BalloonParticleManager : MonoBehaviour
{
    public static BalloonParticleManager instance;
    [SerializeField] private ObjectPool particles;
    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so anything using instance before this Start runs finds it unset.
        instance = this;
    }

    public void SpawnParticles(Vector3 position) {
        particles.SpawnItem(position);
    }
}
