/*
 * Drives full-screen black transitions: fading an image in, fading it out, or wiping it away as a
 * filled sprite, then raising a static event when each one finishes. Awake stores the first
 * instance in Do, and Start builds an overlay canvas. FadeIn creates the image that FadeOut and
 * FadeOutWithEffect1 animate and then destroy, so it must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    public delegate void Action();

    public static event Action OnFadedIn;
    public static event Action OnFadedOut;

    GameObject canvas;
    Canvas tempCanvas;
    CanvasScaler tempScaler;
    GameObject FadingImg;
    public Image fImg;
    public Sprite effect1;
    public static Fade Do;

    private void Awake()
    {
        if (Do == null)
        {
            Do = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        canvas = new GameObject("TempCanvas");
        tempCanvas = canvas.AddComponent<Canvas>();
        tempScaler = canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<GraphicRaycaster>();

        tempCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        tempCanvas.sortingOrder = 1000; // Must be high enough to draw on top

        tempScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // The reference resolution is the screen size at startup, so at that size the scaler's
        // factor is one.
        tempScaler.referenceResolution = new Vector2(Screen.width, Screen.height);
    }

    public void FadeIn(float speed)
    {
        // Each public call stops the running transition first, so only one runs at a time; the
        // interrupted one never raises its event.
        StopAllCoroutines();
        if (FadingImg != null)
        {
            Destroy(FadingImg);
        }
        FadingImg = new GameObject();
        FadingImg.transform.parent = transform;
        fImg = FadingImg.AddComponent<Image>();
        fImg.color = new Color(0, 0, 0, 0);
        fImg.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        FadingImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        StartCoroutine(In(speed));
    }

    public void FadeOut(float speed)
    {
        StopAllCoroutines();
        StartCoroutine(Out(speed));
    }

    public void FadeOutWithEffect1(float time)
    {
        StopAllCoroutines();
        StartCoroutine(OutEffect1(time));
    }

    IEnumerator In(float speed)
    {
        Color temp = fImg.color;
        while (fImg.color.a < 1)
        {
            temp = fImg.color;
            // Alpha grows by speed/100 per frame, so the length is counted in frames, not seconds:
            // speed 2 adds 0.02 each frame and reaches 1 after about 50 frames.
            temp.a += speed * 0.01f;
            fImg.color = temp;
            yield return null;
        }
        if(OnFadedIn != null)
        {
            OnFadedIn();
        }
    }

    IEnumerator Out(float speed)
    {
        Color temp = fImg.color;
        // The loop stops at 0.1 rather than 0, and the image is destroyed right after, so the
        // leftover alpha is never seen.
        while (fImg.color.a > 0.1f)
        {
            temp = fImg.color;
            temp.a -= speed * 0.01f;
            fImg.color = temp;
            yield return null;
        }
        if (OnFadedOut != null)
        {
            OnFadedOut();
        }
        Destroy(FadingImg);
    }

    IEnumerator OutEffect1(float time)
    {
        fImg.sprite = effect1;
        fImg.type = Image.Type.Filled;
        // Image clamps fillAmount to 0..1, so the subtraction lands on exactly 0 and ends the
        // loop; with time 2 at 60 frames per second, each step removes about 0.0083.
        while (fImg.fillAmount != 0)
        {
            fImg.fillAmount -= Time.deltaTime / time;
            yield return null;
        }
        if (OnFadedOut != null)
        {
            OnFadedOut();
        }
        Destroy(FadingImg);
    }
}
