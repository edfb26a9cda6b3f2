// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenRotation): PlayForward and
// PlayReverse run the tween's factor toward 1 or 0 over duration seconds of unscaled time (NGUI's
// default), applying from..to to the transform each frame; ResetToBeginning puts it back at its start.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float tweenFactor;
    float direction = 1f;
    bool playing;

    public bool isPlaying => playing;

    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);
    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        playing = true;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        tweenFactor = direction > 0 ? 0f : 1f;
        Sample(tweenFactor);
    }

    void Update()
    {
        if (!playing) return;
        tweenFactor = duration > 0 ? Mathf.Clamp01(tweenFactor + direction * Time.unscaledDeltaTime / duration) : (direction > 0 ? 1f : 0f);
        Sample(tweenFactor);
        if (tweenFactor == (direction > 0 ? 1f : 0f)) playing = false;
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) => transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
}
