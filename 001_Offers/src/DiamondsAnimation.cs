using UnityEngine;

/// <summary>
/// Diamonds flying to the level bar from a card or the spin button.
/// </summary>
public class DiamondsAnimation : MonoBehaviour
{
    [SerializeField]
    protected Animation diamondsAnimation;

    public void Show(float rate)
    {
        diamondsAnimation.Play();
    }
}
