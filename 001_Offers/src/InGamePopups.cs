/*
 * A serializable group of in-game popup references, holding the level popup.
 */
using System;

[Serializable]
public class InGamePopups
{
    public LevelPopup levelPopup;
}
