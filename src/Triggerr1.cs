using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// since hair only work is concerned with detecting and destroying, i don;t used the triggerring technique from itron.
/// intead i use simple triggerchecking on target beard.
/// </summary>
public class Triggerr1 : MonoBehaviour
{
    public List<string> HairTags;           //hair tags that it tries to detect
    public ObjectPooling HairParticlePool;  //pool of particles to generate on intersections of hair and blade so that spawn within target beard.
    public bool generateParticles;          //active or passive mode
    public MeshRenderer renderer;           //meshrenderer of target beard
    public Material foamMaterial;           //clean bear material

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider collider)
    {
        if (HairTags.Contains(collider.tag))
        {
            if (generateParticles)                          //if blade is active
            {
                // Particles spawn at this hair's own position, turned 90 degrees about x.
                HairParticlePool.GenerateNext(transform.position, Quaternion.Euler(90f, 0, 0), null, 5f);    //generate particles on target pos
            }
            // Deactivating this object also disables its trigger, so it gets no further contacts
            // until it is re-enabled.
            gameObject.SetActive(false);                                                            //here the hair is destroyed 
        }

        //when blade get close to beards it cleans them
        if (generateParticles && collider.CompareTag("Brush"))
        {
            // Clearing the flag means foam is counted only once per object, and a later hair-tag
            // hit no longer spawns particles.
            generateParticles = false;          //make it pasive so that other blades don't repeat this process of cleaning
            // Fetches this object's own renderer, replacing whatever was assigned in the
            // inspector. Assigning .material gives this renderer its own material instance.
            renderer = GetComponent<MeshRenderer>();
            renderer.material = foamMaterial;       //assign clean material
            //increase foam count to achieve goal
            FoamChecker.foam.IncFoamCount();        //singleton object that keeps count of foam and lays out relevant behavior upon achieving goal.
        }

    }
}
