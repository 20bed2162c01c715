/*
 * Colours block sprites from a static 18-entry palette that runs color1 to color10 and back down
 * to color2. SetColor groups active holders by mapY and works through the rows from the highest
 * mapY down. It gives each row one palette entry and advances the shared index once for every row
 * that had a normally coloured block. Doub blocks get colorDouble and index −1; bomb and
 * unbreakable blocks are skipped, and hide and tooth blocks also record OriginColor. ColorReset
 * reapplies each holder's stored BlockColorIndex. All state is static and carries over between
 * calls.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BlockColorSetter
{
    public static readonly Color color1 = new Color(255 / 255f, 194 / 255f, 255 / 255f);
    public static readonly Color color2 = new Color(82 / 255f, 166 / 255f, 216 / 255f);
    public static readonly Color color3 = new Color(217 / 255f, 137 / 255f, 148 / 255f);
    public static readonly Color color4 = new Color(158 / 255f, 102 / 255f, 170 / 255f);
    public static readonly Color color5 = new Color(114 / 255f, 130 / 255f, 189 / 255f);
    public static readonly Color color6 = new Color(62 / 255f, 141 / 255f, 136 / 255f);
    public static readonly Color color7 = new Color(164 / 255f, 143 / 255f, 63 / 255f);
    public static readonly Color color8 = new Color(222 / 255f, 183 / 255f, 118 / 255f);
    public static readonly Color color9 = new Color(226 / 255f, 147 / 255f, 110 / 255f);
    public static readonly Color color10 = new Color(142 / 255f, 50 / 255f, 60 / 255f);
    public static readonly Color colorDouble = new Color(181 / 255f, 36 / 255f, 36 / 255f);
    public static readonly Color colorGray = new Color(122 / 255f, 122 / 255f, 122 / 255f, 122 / 255f);

    /// <summary>
    /// Filled on demand: every public entry point rebuilds it when it has fewer than 18 entries.
    /// </summary>
    public static List<Color> ColorList = new List<Color>();
    /// <summary>
    /// Next palette index, kept between calls and wrapped to 0 just before use once it reaches the
    /// list length.
    /// </summary>
    public static int CurrentColorIndex = 0;
    public static int CurrentStartColorIndex = 0;

    public static void SetColor(List<BlockHolder> _blockHolders)
    {
        if (ColorList.Count < 18)
        {
            InitColorList();
        }

        if (_blockHolders.Count == 0)
        {
            return;
        }

        // Inactive holders are dropped, and rows come out in descending mapY order; rows 2, 5 and
        // 3 are coloured as 5, 3, 2.
        List<KeyValuePair<int, List<BlockHolder>>> rows = GetSortedListByLine(CreateHolderList(_blockHolders));

        int size = rows.Count;

        // Saved before the rows advance it, so this records the index the pass started with.
        Singleton<BlockManager>.Instance.SavedColorIndex = CurrentColorIndex;

        for (int i = 0; i < size; i++)
        {
            ApplyColorsOnBlocks(rows[i].Value);
        }
    }

    public static void ColorReset(List<BlockHolder> _blockHolders)
    {
        if (ColorList.Count < 18)
        {
            InitColorList();
        }

        if (_blockHolders.Count == 0)
        {
            return;
        }


        int size = _blockHolders.Count;

        for (int i = 0; i < size; i++)
        {
            ApplyColorOnBlock(_blockHolders[i], _blockHolders[i].BlockColorIndex);
        }
    }

    public static void ApplyColorOnBlock(BlockHolder holder, int colorIndex)
    {
        if (ColorList.Count < 18)
        {
            InitColorList();
        }

        if (holder == null)
        {
            return;
        }
        // −1 selects colorDouble, matching what ApplyColorsOnBlocks stores for doub blocks.
        if(colorIndex == -1)
        {
            holder.block.ownSprite.color = colorDouble;
        }
        else
        {
            holder.block.ownSprite.color = BlockColorSetter.ColorList[colorIndex];

            Debug.Log(BlockColorSetter.ColorList[colorIndex].ToString() +" / "+ colorIndex);
        }
       
    }

    public static void ApplyColorsOnBlocks(List<BlockHolder> blockHolders)
    {
        if (ColorList.Count < 18)
        {
            InitColorList();
        }

        if (blockHolders.Count == 0)
        {
            return;
        }

        bool IsColored = false;
        CurrentStartColorIndex = CurrentColorIndex;

        foreach (var bh in blockHolders)
        {
            // GetType is compared exactly, so subclasses of these block types take the normal
            // colouring path.
            if (bh.block.GetType() == typeof(BombBlock))
            {
                continue;
            }
			if (bh.block.GetType() == typeof(UnBreakableBlock))
            {
                continue;
            }

            if (bh.doub)
            {
                if(bh.block.GetType() == typeof(HideBlock))
                {
                    // A hidden block shows gray but keeps the real colour in OriginColor. Its
                    // BlockColorIndex is left unchanged.
                    bh.block.ownSprite.color = bh.block.GetComponent<HideBlock>().spriteHide ? colorGray : colorDouble;
                    bh.block.GetComponent<HideBlock>().OriginColor = colorDouble;
                }
                else
                {
                    bh.block.ownSprite.color = colorDouble;
                    bh.BlockColorIndex = -1;
                }
            }
            else
            {
                IsColored = true;
                // Wraps before use, so index 18 becomes 0.
                if (CurrentColorIndex >= ColorList.Count)
                {
                    CurrentColorIndex = 0;
                }
                if (bh.block.GetType() == typeof(HideBlock))
                {
                    bh.block.ownSprite.color = bh.block.GetComponent<HideBlock>().spriteHide ? colorGray : ColorList[CurrentColorIndex];
                    bh.block.GetComponent<HideBlock>().OriginColor = ColorList[CurrentColorIndex];
                }
                else if (bh.block.GetType() == typeof(ToothBlock))
                {
                    bh.block.ownSprite.color = bh.block.GetComponent<ToothBlock>().spriteHide ? colorGray : ColorList[CurrentColorIndex];
                    bh.block.GetComponent<ToothBlock>().OriginColor = ColorList[CurrentColorIndex];
                }
                else
                {
                    bh.block.ownSprite.color = ColorList[CurrentColorIndex];
                    // Only plain blocks record BlockColorIndex, which is the value ColorReset
                    // reads.
                    bh.BlockColorIndex = CurrentColorIndex;
                }
                
            }
        }

        // Advances once per row, and only if the row had a normally coloured block. A row of only
        // doub blocks keeps the index, so the next row gets the same colour.
        if (IsColored)
        {
            CurrentColorIndex++;
        }
    }

    static List<BlockHolder> CreateHolderList(List<BlockHolder> _blockHolders)
    {
        List<BlockHolder> processedList = new List<BlockHolder>();
        foreach (BlockHolder bh in _blockHolders)
        {
            if (bh.gameObject.activeSelf)
            {
                processedList.Add(bh);
            }
        }
        return processedList;
    }

    /// <summary>
    /// Groups holders by HP, with groups in ascending HP order.
    /// </summary>
    static List<KeyValuePair<int, List<BlockHolder>>> GetSortedListByHP(List<BlockHolder> blockHolders)
    {
        Dictionary<int, List<BlockHolder>> Dict = new Dictionary<int, List<BlockHolder>>();

        int KeyIndex = 0;
        for (int i = 0; i < blockHolders.Count; i++)
        {
            KeyIndex = blockHolders[i].HP;
            if (!Dict.ContainsKey(KeyIndex))
            {
                Dict.Add(KeyIndex, new List<BlockHolder>());
            }

            Dict[KeyIndex].Add(blockHolders[i]);
        }

        List<KeyValuePair<int, List<BlockHolder>>> myList = Dict.ToList();

        myList.Sort(
            delegate (KeyValuePair<int, List<BlockHolder>> x, KeyValuePair<int, List<BlockHolder>> y)
            {
                return x.Key.CompareTo(y.Key);
            }
        );

        return myList;
    }

    static List<KeyValuePair<int, List<BlockHolder>>> GetSortedListByLine(List<BlockHolder> blockHolders)
    {
        Dictionary<int, List<BlockHolder>> Dict = new Dictionary<int, List<BlockHolder>>();

        int KeyIndex = 0;
        for (int i = 0; i < blockHolders.Count; i++)
        {
            KeyIndex = blockHolders[i].mapY;
            if (!Dict.ContainsKey(KeyIndex))
            {
                Dict.Add(KeyIndex, new List<BlockHolder>());
            }

            Dict[KeyIndex].Add(blockHolders[i]);
        }

        List<KeyValuePair<int, List<BlockHolder>>> myList = Dict.ToList();

        myList.Sort(
            delegate (KeyValuePair<int, List<BlockHolder>> x, KeyValuePair<int, List<BlockHolder>> y)
            {

                return x.Key.CompareTo(y.Key);

            }
        );

        // Reversing the ascending sort gives descending mapY.
        myList.Reverse();

        return myList;
    }

    /// <summary>
    /// Entries 0–9 are color1…color10 and entries 10–17 step back from color9 to color2. Cycling
    /// therefore moves back and forth without repeating either end colour.
    /// </summary>
    static void InitColorList()
    {
        ColorList.Clear();
        ColorList.Add(color1);
        ColorList.Add(color2);
        ColorList.Add(color3);
        ColorList.Add(color4);
        ColorList.Add(color5);
        ColorList.Add(color6);
        ColorList.Add(color7);
        ColorList.Add(color8);
        ColorList.Add(color9);
        ColorList.Add(color10);
        ColorList.Add(color9);
        ColorList.Add(color8);
        ColorList.Add(color7);
        ColorList.Add(color6);
        ColorList.Add(color5);
        ColorList.Add(color4);
        ColorList.Add(color3);
        ColorList.Add(color2);
    }
}
