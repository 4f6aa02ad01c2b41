using UnityEngine;

/// <summary>
/// Keeps a reference to a particle system. It has no behaviour of its own.
/// </summary>
public class ParticleForClearning : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem paricle;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

   
}
