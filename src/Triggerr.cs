using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// unity box collider and boxcast is too sensitive, resulting in grinder and iron touching multiple time.
/// </summary>
public class Triggerr : MonoBehaviour
{
    public List<string> HairTags;
    public ObjectPooling HairParticlePool;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider collider)
    {
        // Tag match is exact and case-sensitive, so hair colliders with unlisted tags are ignored.
        if (HairTags.Contains(collider.tag))
        {


        }
    }
}
