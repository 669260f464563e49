using System.Globalization;
using UnityEngine;

/// <summary>
/// The progress in the level and the experience against the next level's.
/// </summary>
public class DiamondsProgressBar : MonoBehaviour
{
    [SerializeField]
    protected UILabel progressLabel;

    [SerializeField]
    protected UILabel valueLabel;

    private Diamonds diamonds;

    public void Initialize(Diamonds diamonds)
    {
        this.diamonds = diamonds;
        UpdateView();
    }

    public void UpdateView()
    {
        progressLabel.text = string.Format(CultureInfo.InvariantCulture, "{0:0}%", diamonds.LevelProgress * 100);
        valueLabel.text = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", diamonds.Value, diamonds.NextLevelValue);
    }
}
