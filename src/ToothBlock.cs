using UnityEngine;

/// <summary>
/// A block that shows its teeth every other turn: while they are out (spriteHide) it is grey and
/// takes no damage.
/// </summary>
public class ToothBlock : Block
{
    public bool spriteHide = false;
    public Color OriginColor;

    public override void BeforeWave(int _mapX, int _mapY)
    {
        SetTooth(!spriteHide);
    }

    public void SetTooth(bool _out)
    {
        spriteHide = _out;
        iron = spriteHide ? 0 : 1;
        ownSprite.color = spriteHide ? BlockColorSetter.colorGray : OriginColor;
    }
}
