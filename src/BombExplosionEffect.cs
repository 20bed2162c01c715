/*
 * When enabled, plays EffectSprites as a flipbook with a 0.075 WaitForUnscaledSeconds wait per
 * sprite, then destroys its object; e.g. 8 sprites last about 0.6.
 */
using UnityEngine;
using System.Collections;

public class BombExplosionEffect : MonoBehaviour
{
    public Sprite[] EffectSprites;
    public SpriteRenderer EffectRenderer;
    IEnumerator ExplosionEffect()
    {
        int index = 0;
        while(index < EffectSprites.Length && gameObject.activeSelf)
        {
            EffectRenderer.sprite = EffectSprites[index];
            yield return new WaitForUnscaledSeconds(0.075f);
            index++;
        }
        Destroy(gameObject);
    }
	// Use this for initialization
    void OnEnable()
    {
        StartCoroutine(ExplosionEffect());
    }
}
