using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's countdown, shown as "mm : ss". At zero it marks the time as up and submits the
/// level; it stops once the level is submitted. The menu's double-time booster doubles one level's
/// time and is then spent.
/// </summary>
public class TimerClock : MonoSingleton<TimerClock>
{
    public Text timerText;

    float levelTime;
    float remaining;
    bool running;

    public void SetQuizTimer(float seconds)
    {
        if (Global.hasDoubleTimeReward)
        {
            seconds *= 2;
            Global.hasDoubleTimeReward = false;
        }
        levelTime = seconds;
        Restart();
    }

    public void TimerRevived()
    {
        Global.timeUp = false;
        Restart();
    }

    void Restart()
    {
        remaining = levelTime;
        running = true;
        ShowTime();
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        if (Manager.manager.Submited)
        {
            running = false;
            return;
        }
        remaining -= Time.deltaTime;
        if (remaining <= 0)
        {
            remaining = 0;
            running = false;
            Global.timeUp = true;
            Manager.manager.Submit();
        }
        ShowTime();
    }

    void ShowTime()
    {
        int seconds = Mathf.CeilToInt(remaining);
        timerText.text = (seconds / 60).ToString("00") + " : " + (seconds % 60).ToString("00");
    }
}
