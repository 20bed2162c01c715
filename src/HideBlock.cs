using UnityEngine;

/// <summary>
/// A block that hides every other turn: while hidden (spriteHide) it is grey and balls pass
/// through it.
/// </summary>
public class HideBlock : Block
{
    public bool spriteHide = false;
    public Color OriginColor;

    public override void BeforeWave(int _mapX, int _mapY)
    {
        spriteHide = !spriteHide;
        ownSprite.color = spriteHide ? BlockColorSetter.colorGray : OriginColor;
        Hide(spriteHide);
    }

    protected virtual void Hide(bool _hidden)
    {
        GetComponent<Collider2D>().isTrigger = _hidden;
    }
}
