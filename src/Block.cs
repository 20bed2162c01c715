/*
 * Runs a breakable block whose HP lives in its BlockHolder. A ball collision calls CollapseSelf
 * with power × iron. CollapseSelf takes the HP off through holder.AddHP, pulses the sprite and a
 * white flash, and plays a rate-limited bell. When HP reaches zero or less, it runs BeforeDestroy
 * for counters and score, then holder.BoomServe. Update eases the sprite back to ownScale, fades
 * and grows the flash and counts down the sound cooldown, but does nothing during POPUP. Init must
 * set holder first, since most members dereference it; subclasses extend the block through the
 * virtual hooks.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    [System.NonSerialized] public int id = 0;
    public SpriteRenderer whiteBail;
    public SpriteRenderer ownSprite;
    public Color ownColor;

    /// <summary>
    /// Target scale that Update eases the sprite back to after a hit pulse.
    /// </summary>
    public Vector3 ownScale = new Vector3(1f, 1f, 1f);
    public Color whiteMagino = new Color(0.9f, 0.9f, 0.9f);
    public SpriteRenderer alphaLayer;
    /// <summary>
    /// Size added to the sprite on a hit; it also scales how fast Update eases the sprite back.
    /// </summary>
    float bloomScale = 0.2f;

    [System.NonSerialized]public BlockHolder holder = null;
    /// <summary>
    /// Multiplies ball power into damage; only a value of 1 lets a hit split the ball.
    /// </summary>
    public int iron = 1;

    /// <summary>
    /// Cooldown in seconds that keeps overlapping hits from ringing the bell more than once per
    /// term.
    /// </summary>
    float soundTimer = 0.0f;
    // Use this for initialization
    void Start()
    {
    }

    int spriteType = 0;
    float spriteBright = 0.0f;
    public Color tempAlpha = new Color(255, 255, 255, 0);
    // Update is called once per frame
    void Update()
    {
        // The POPUP state freezes all block animation.
        if (Singleton<BallManager>.Instance.GameState == (int)GlobalDefines.g_GameState.POPUP)
        {
            return;
        }

        if (ownSprite.transform.localScale.x < ownScale.x)
        {
            // The step is ownScale × 6.4 per second, clamped so it cannot pass the target. With
            // ownScale 1, a pulse to 1.2 returns in about 0.03 s.
            ownSprite.transform.localScale += new Vector3(ownScale.x, ownScale.y, 0) * Time.deltaTime * bloomScale * 32;
            if (ownSprite.transform.localScale.x > ownScale.x)
            {
                ownSprite.transform.localScale = ownScale;
            }
        }
        else if (ownSprite.transform.localScale.x > ownScale.x)
        {
            ownSprite.transform.localScale -= new Vector3(ownScale.x, ownScale.y, 0) * Time.deltaTime * bloomScale * 32;
            if (ownSprite.transform.localScale.x < ownScale.x)
            {
                ownSprite.transform.localScale = ownScale;
            }
        }

        if (this.whiteBail != null)
        {
            if (whiteBail.color.a > 0)
            {
                // Alpha drops by 5 per second, so a 0.75 flash fades out in 0.15 s.
                whiteBail.color -= new Color(0.0f, 0.0f ,0.0f ,1.0f) * Time.deltaTime * 5.0f;
            }
        }


        if (this.whiteBail != null)
        {
            if (whiteBail.transform.localScale.x < 1.2f || whiteBail.transform.localScale.y < 1.2f)
            {
                // x and y grow by 15 per second until both reach 1.2, starting from the 0.6 set in
                // CollapseSelf.
                whiteBail.transform.localScale += new Vector3(0.5f * 3*Time.deltaTime * 10f, 0.5F * 3 * Time.deltaTime * 10f, 1);
            }

        }






        if (soundTimer > 0)
        {
            soundTimer -= Time.deltaTime;
            if (soundTimer < 0)
            {
                soundTimer = 0;
            }
        }

        FrameCheck();
    }

    void OnDisable()
    {
    }


    #region EffectRegion
    public void InitHPColor()
    {
        // A colour with nonzero alpha counts as already assigned, and nothing is changed.
        if (ownColor.a > 0.0f)
        {
            return;
        }
        if (holder.doub)
        {
            spriteType = GlobalDefines.g_BlockColorType;
            SetHPColor(spriteType);
        }
    }

    public virtual void SetHPColor(int _colorType)
    {
        // Out-of-range types are clamped; with 5 step colours, type 99 picks index 4.
        int colorIndex = Mathf.Clamp(_colorType
                , 0
                , Singleton<BlockManager>.Instance.stepColor.Length - 1);

        ownSprite.color = Singleton<BlockManager>.Instance.stepColor[colorIndex];
        ownColor = Singleton<BlockManager>.Instance.stepColor[colorIndex];
    }
    #endregion
    #region CollapseRegion
    void OnCollisionEnter2D(Collision2D col)
    {
        // A block already at zero HP ignores every collision and does not refresh its damage
        // overlay.
        if (holder.HP == 0)
        {
            return;
        }

        if (col.gameObject.tag == "Ball")
        {
            Ball tempBall = col.transform.GetComponent<Ball>();
            // The hit restarts the ball's stop detection.
            tempBall.stoped = false;
            tempBall.stopTimer = 0.0f;

            // If the ball's power exceeds the remaining HP, the ball is split first. Power 10
            // against HP 3 calls CreateDivideBall with 3, and the full 10 is then applied.
            if(iron == 1 && tempBall.power > holder.HP && holder.HP > 0)
            {
                Singleton<BallManager>.Instance.CreateDivideBall(tempBall, col, holder.HP);
            }
            CollapseSelf(tempBall.power* iron);
        }
        // Runs on every collision, whether or not the other body is a ball.
        AlphaLayerApper();
    }

    public void AlphaLayerApper()
    {
        // Alpha is the damaged fraction × 50/255, so a block at full damage gets about 0.196. With
        // maxHP 10 and HP 4, alpha is 0.6 × 50/255 ≈ 0.118.
        tempAlpha.a = (float)(holder.maxHP - holder.HP) / (float)(holder.maxHP) * 100f * 0.5f / 255f;
        tempAlpha.r = tempAlpha.g = tempAlpha.b = 1.0f;
        alphaLayer.color = tempAlpha;
    }

    public void CollapseSelf()
    {
        CollapseSelf(holder.HP);
    }

    /// <summary>
    /// A negative _power adds HP through AddHP and skips AfterHit. Zero does nothing.
    /// </summary>
    public void CollapseSelf(int _power)
    {
        if(_power == 0)
        {
            return;
        }
        holder.AddHP(-_power);

        // At or above the target, the sprite jumps to ownScale + bloomScale; below it, the sprite
        // snaps back to the target. ownScale.x is used for both axes.
        if (ownSprite.transform.localScale.x >= ownScale.x)
        {
            ownSprite.transform.localScale = new Vector3(ownScale.x + bloomScale, ownScale.x + bloomScale, 1);
        }
        else if (ownSprite.transform.localScale.x < ownScale.x)
        {
            ownSprite.transform.localScale = ownScale;
        }

        if (whiteBail.transform.localScale.x >= ownScale.x)
        {
            whiteBail.transform.localScale = new Vector3(ownScale.x + bloomScale, ownScale.x + bloomScale, 1);
        }
        else if (whiteBail.transform.localScale.x < ownScale.x)
        {
            whiteBail.transform.localScale = ownScale;
        }

        if (_power > 0)
        {
            AfterHit();
        }

        // The flash restarts from the sprite colour at 0.75 alpha and 0.6 scale; Update then fades
        // and grows it.
        Color color = ownSprite.color;
        color.a = 0.75f;
        whiteBail.color = color;
        whiteBail.transform.localScale = new Vector3(0.6f, 0.6f, 1);

        if (soundTimer <= 0)
        {
            soundTimer = GlobalDefines.g_CollapseSoundTimeTerm;

            // Rounds HP/Turn × g_BlockSoundType up and clamps it to 1…8, giving a bell index of
            // 0…7. With HP 5, Turn 10 and a sound type of 8, that is ceil(4) = 4, so bell 3 rings.
            soundType = Mathf.CeilToInt((float)holder.HP / (float)Singleton<BlockManager>.Instance.Turn * GlobalDefines.g_BlockSoundType);
            soundType = Mathf.Clamp(soundType, 1, 8);

            Singleton<BlockManager>.Instance.RingBell(soundType - 1);
        }

        if (holder.HP <= 0)
        {
            whiteBail.color = new Color(1, 1, 1, 0);
            BeforeDestroy();

			// BeforeDestroy has already stored nowScore; PVP passes 0 in its place.
			if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.PVP)
            {
                holder.BoomServe(0);
            }
            else
            {
                holder.BoomServe(nowScore);
            }

        }
    }

    int soundType;
    int nowScore;

    protected virtual void AfterHit() { }
    protected virtual void FrameCheck() { }
    #endregion
    #region InitRegion
    public virtual void Init(BlockHolder _holder)
    {
        holder = _holder;
        iron = 1;

        // For a TETRA block, subValue 1 and doub always end up together.
        if (holder.kind == (int)GlobalDefines.g_BlockKind.TETRA)
        {
            if (holder.subValue == 1)
            {
                holder.doub = true;
            }

            if (holder.doub)
            {
                holder.subValue = 1;
            }
        }
    }
    #endregion

    public virtual void BeforeWave(int _mapX, int _mapY)
    {
    }

    public virtual void AfterWave() { }

    /// <summary>
    /// Updates the block counter for the current mode and stores the result of ScoreAdd in
    /// nowScore, which CollapseSelf then passes to BoomServe. Overrides that skip this leave
    /// nowScore unchanged.
    /// </summary>
    public virtual void BeforeDestroy()
    {
        if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.PVP)
        {
            Singleton<PVP_System>.Instance.user1.currentBlockCount--;
        }

        if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.STAGE)
        {
            Singleton<BlockManager>.Instance.blockCount--;
        }

        nowScore = Singleton<PlayerManager>.Instance.ScoreAdd();
    }
}
