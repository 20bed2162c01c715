using UnityEngine;

/// <summary>
/// A block that shows its teeth every other turn: while they are out (spriteHide) it is grey and
/// takes no damage.
/// </summary>
public class ToothBlock : HideBlock
{
    protected override void Hide(bool _out)
    {
        iron = _out ? 0 : 1;
    }
}
