/*
 * Shows the player's best score, but only in classic mode, and refreshes the text every frame.
 */
using UnityEngine;

class BestScoreLabel : MonoBehaviour {
	public UILabel Label;

	void Start()
	{
		gameObject.SetActive(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC);
	}

	// Update is called once per frame
	void Update () 
	{
		Label.text = Singleton<PlayerManager>.Instance.bestscore.ToString();
	}
}
