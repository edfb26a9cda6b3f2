using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Shows or hides an image's fill in two ways. Update lerps while fillImage is set, and
/// StartFilling uses a repeating invoke. ifFillImage true fills from 0 to 1, and false empties from
/// 1 to 0.
/// </summary>
public class FilImage : MonoBehaviour
{

    public Image imageToFill; //Declare the Image object
    public float fillRate = 5f; //The image fill rate speed

    public bool ifFillOnEnable = true; //Toogle to identify if Image should get filled on each OnEnable of Panel/GameObject to which this script is attached

    public bool ifFillImage;

    public UnityEvent onFill;

    private float amountToFill;

    public float duration = 0.1f;
    public float lerpIncrementor;

    public bool fillImage = true;

    // Update is called once per frame
    void Update()
    {

        if (fillImage)
        {

            // This adds the fixed timestep every rendered frame, whatever the real frame time or
            // timeScale. With a 0.02 step and duration 0.1, it finishes in 5 frames.
            lerpIncrementor = lerpIncrementor + (Time.fixedUnscaledDeltaTime) / duration;

            if (!ifFillImage)
            {
                imageToFill.fillAmount = Mathf.Lerp(1f, 0f, lerpIncrementor);

                // The fill snaps to its end value so onFill fires once and the lerp stops.
                if (imageToFill.fillAmount <= 0.01f)
                {
                    imageToFill.fillAmount = 0f;
                    onFill.Invoke();
                    fillImage = false;
                }
            }
            else
            {
                imageToFill.fillAmount = Mathf.Lerp(0f, 1f, lerpIncrementor);

                if (imageToFill.fillAmount >= 0.99f)
                {
                    imageToFill.fillAmount = 1f;
                    onFill.Invoke();
                    fillImage = false;
                }
            }
        }
    }

    void OnEnable()
    {
        // This re-arms the lerp on each enable while ifFillOnEnable is set.
        if (ifFillOnEnable)
        {
            fillImage = true;
        }
    }

    /// <summary>
    /// Resetting the fill and the lerp progress here makes the next enable start from the
    /// beginning.
    /// </summary>
    void OnDisable()
    {
        if (ifFillImage)
        {
            imageToFill.fillAmount = 0f;
        }
        else
        {
            imageToFill.fillAmount = 1f;
        }
        fillImage = false;

        lerpIncrementor = 0f;
    }


    //Call this function from the active Panel to start the filling of Image.
    public void StartFilling()
    {
            if (ifFillImage)
            {
                imageToFill.fillAmount = 0f;
            }
            else
            {
                imageToFill.fillAmount = 1f;
            }

            // This is the step per 0.01 second tick. For example, fillRate 5 gives 1/500 = 0.002,
            // so 500 ticks take about 5 seconds.
            amountToFill = 1f / (fillRate * 100f);

            // The string must match the FillImage method name exactly.
            InvokeRepeating("FillImage", 0.01f, 0.01f);
    }

    //Use this function for resetting the Image.
    public void ResetFilling()
    {

        if (IsInvoking("FillImage"))
        {
            CancelInvoke("FillImage");
        }

        if (!ifFillImage)
        {
            imageToFill.fillAmount = 1f;
        }
        else
        {
            imageToFill.fillAmount = 0f;
        }
    }



    //Private function to actually give the filling effect.

    void FillImage()
    {
        if (!ifFillImage)
        {
            imageToFill.fillAmount = imageToFill.fillAmount - amountToFill;

            // The clamped fillAmount reaches exactly 0 or 1, so this check fires and the repeat
            // stops.
            if (imageToFill.fillAmount <= 0f)
            {
                onFill.Invoke();
                CancelInvoke("FillImage");
            }
        }
        else
        {
            imageToFill.fillAmount = imageToFill.fillAmount + amountToFill;

            if (imageToFill.fillAmount >= 1f)
            {
                onFill.Invoke();
                CancelInvoke("FillImage");
            }
        }
    }

}
