using UnityEngine;

/// <summary>
/// A game in progress, as DataManager keeps it per mode (JsonUtility text). The board arrays hold
/// one entry per cell, index mapX + mapY * g_MapWidth, for rows 0 to g_EndLine.
/// </summary>
[System.Serializable]
public class UserData
{
    // BallManager
    public float BallStartX;
    public int ballCount;
    public int ballIngre;
    public bool multipleUsed;
    public bool saveMultiplied;

    // PlayerManager
    public int useReattackChance = 1;
    public int classicScore;

    // BlockManager
    public int turn;
    public int colorIndex;
    /// <summary>HP of the block in each cell (0 for none).</summary>
    public int[] BlockHpArray;
    /// <summary>maxHP of the block in each cell.</summary>
    public int[] BlockMaxHpArray;
    /// <summary>What stands in each cell: 0 nothing, 1 block, 2 field item, 3 ball adder.</summary>
    public int[] ObjectTypeArray;
    /// <summary>The block's g_BlockKind plus 100 for a doub block, or the item's g_FieldItem.</summary>
    public int[] TypeDetailArray;
}
