using System;

/// <summary>
/// The diamond animations of one row of cards, one per column.
/// </summary>
[Serializable]
public class DiamondsAnimationsRow
{
    public DiamondsAnimation[] cardsAnimations;
}
