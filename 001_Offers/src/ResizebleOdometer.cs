/*
 * A count starts from the number the label already shows, parsed with the invariant culture. Text
 * that doesn't parse counts as 0.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Counts its label from the number it shows up to a new one over AnimationTime.
/// </summary>
public class ResizebleOdometer : MonoBehaviour
{
    [SerializeField]
    protected float animationTime = 1f;

    [SerializeField]
    protected UILabel label;

    public float AnimationTime
    {
        get { return animationTime; }
        set { animationTime = value; }
    }

    public void ShowNumber(long value)
    {
        long from;
        long.TryParse(label.text, NumberStyles.Integer, CultureInfo.InvariantCulture, out from);
        // Stops any running count so that two counts never write the label at once.
        StopAllCoroutines();
        StartCoroutine(CountCoroutine(from, value));
    }

    private IEnumerator CountCoroutine(long from, long to)
    {
        // Each frame shows the elapsed fraction of the distance. For example, counting from 0 to
        // 1000 over 1 s shows 250 at 0.25 s. The loop can end short of to, so to is set after it.
        for (float time = 0; time < animationTime; time += Time.deltaTime)
        {
            label.text = (from + (long)((to - from) * (time / animationTime))).ToString(CultureInfo.InvariantCulture);
            yield return null;
        }
        label.text = to.ToString(CultureInfo.InvariantCulture);
    }
}
