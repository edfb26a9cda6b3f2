/*
 * Models a sauce bottle: pouring shows the stream and its two triggers and drains Quantity each
 * frame until it drops below 0.01, which stops the pour and hides them again. LevelTheSurface
 * flattens the sauce mesh's scale over time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sauce : MonoBehaviour
{
    public string Name;
    public bool Pouring;
    public float Quantity;
    public float EjectionSpeed;
    [Range(0, 1)]
    public float viscosity;

    public GameObject StreamParticles;
    public Transform SauceObject;

    public Color SauceColor;
    public GameObject StreamTrigger;
    public GameObject LeftStreamTrigger;
    private bool leveling;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void PourSauce(bool status)
    {
        Pouring = status;
        if (Pouring)
        {
            StreamParticles.SetActive(true);
            StreamTrigger.SetActive(true);
            LeftStreamTrigger.SetActive(true);
            GeneralMethods.ChangeLayer(StreamParticles, "Camera1", true);
            StartCoroutine(PourSauceProcessing());
        }
        else
        {
            GeneralMethods.ChangeLayer(StreamParticles, "Camera2", true);
            StreamParticles.SetActive(false);
            StreamTrigger.SetActive(false);
            LeftStreamTrigger.SetActive(false);
        }
    }

    IEnumerator PourSauceProcessing()
    {
        while (Pouring)
        {
            // The drain is per second: EjectionSpeed 2 at 0.02 s per frame removes 0.04 each
            // frame.
            Quantity -= EjectionSpeed * Time.deltaTime;
            if (Quantity < 0.01f)
                PourSauce(false);
            yield return null;
        }
    }

    IEnumerator LevelTheSurface()
    {
        leveling = true;
        Vector3 initScale = SauceObject.localScale;
        float diff = SauceObject.localScale.z - ((SauceObject.localScale.x + SauceObject.localScale.y) / 2);
        // Each frame moves x and y up and z down by diff × viscosity × deltaTime, so diff shrinks
        // by twice that step: scale (1, 1, 2), viscosity 0.5 and deltaTime 0.02 take diff from 1
        // to 0.98. A starting diff at or below 0.01 skips the loop.
        while (diff > 0.01f)
        {
            SauceObject.localScale = new Vector3(SauceObject.localScale.x + (diff * viscosity * Time.deltaTime),
                SauceObject.localScale.y + (diff * viscosity * Time.deltaTime), SauceObject.localScale.z - (diff * viscosity * Time.deltaTime));
            diff = SauceObject.localScale.z-((SauceObject.localScale.x + SauceObject.localScale.y)/2);

            yield return null;
        }
        leveling = false;

    }
}
