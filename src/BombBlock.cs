using UnityEngine;

/// <summary>
/// A block that explodes when broken: BOMB_X hits its row, BOMB_Y its column, BOMB_CROSS both and
/// BOMB_BOX the 3x3 around it. Every breakable block hit is broken (other bombs go off in turn).
/// </summary>
public class BombBlock : Block
{
    public override void BeforeDestroy()
    {
        base.BeforeDestroy();
        Singleton<BlockManager>.Instance.Explode(holder);
    }
}
