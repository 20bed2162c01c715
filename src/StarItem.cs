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
        // Rotation pauses while GameState is 4.
        if (Singleton<BallManager>.Instance.GameState == 4)
        {
            ownTween.enabled = false;
        }
        else {
            ownTween.enabled = true;
        }
    }

    protected override void ActiveAbility(Collider2D col)
    {
        // Every ball contact adds one star.
        Singleton<PlayerManager>.Instance.AddStar(1);

        Singleton<FieldItemManager>.Instance.CreateStarEffect(holder.transform.localPosition, 1, 1.5f);

		// Deactivates the holder rather than setting used, so the star disappears at once.
		holder.gameObject.SetActive (false);
    }
}
