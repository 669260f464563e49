/*
 * Rate-limits an action by Unity game time, allowing it once the cooldown has passed since the
 * last MakeAction.
 */
using UnityEngine;

public class CooldownTimer
{
    private float lastAdTime;
    private float minIntervalBetweenAdSeconds;

    public CooldownTimer(float cooldownMinutes)
    {
        minIntervalBetweenAdSeconds = cooldownMinutes * 60.0f;
        // Starting one interval in the past lets the first action pass at once; for example, 2
        // minutes gives 120 s and a start of -120.
        lastAdTime = -minIntervalBetweenAdSeconds;
    }

    public bool CanMakeAction()
    {

        return (Time.time - lastAdTime >= minIntervalBetweenAdSeconds);
    }

    public void MakeAction()
    {
        lastAdTime = Time.time;
    }
}
