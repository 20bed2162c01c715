/*
 * Collectible star. Its scale tween plays on enable and resets on disable, and its rotation tween
 * pauses while the game is in the POPUP state. A ball hit adds one star to the player, spawns a
 * star effect at the holder's position and hides the holder.
 */
using UnityEngine;

public class StarItem : FieldItem
{
    public TweenRotation ownTween;
    public TweenScale tweenScale;

    private void OnEnable()
    {
        tweenScale.enabled = true;
        tweenScale.PlayForward();
    }

    private void OnDisable()
    {
        tweenScale.enabled = false;
        tweenScale.ResetToBeginning();
    }

    public void Update() {
        // Rotation pauses while GameState is POPUP.
        if (Singleton<BallManager>.Instance.GameState == (int)GlobalDefines.g_GameState.POPUP)
        {
            ownTween.enabled = false;
        }
        else {
            ownTween.enabled = true;
        }
    }

    protected override void ActiveAbility(Collider2D col)
    {
        Singleton<PlayerManager>.Instance.AddStar(1);

        Singleton<FieldItemManager>.Instance.CreateStarEffect(holder.transform.localPosition, 1, 1.5f);

		// The holder is hidden instead of being marked used.
		holder.gameObject.SetActive (false);
    }
}
