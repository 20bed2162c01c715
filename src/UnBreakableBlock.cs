using UnityEngine;

/// <summary>
/// A block that takes no damage (iron 0) and is not counted among the blocks to break. One that
/// reaches the end line is taken away and does not end the game.
/// </summary>
public class UnBreakableBlock : Block
{
    public override void Init(BlockHolder _holder)
    {
        base.Init(_holder);
        iron = 0;
    }
}
