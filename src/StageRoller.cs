using UnityEngine;

public class StageRoller : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Wraps to the first map after the last, using modulo over the map count.
	/// </summary>
	public void StageRoll() {
		//다음으로 넣어둔 맵들 순환해서 맵 돌기
		Singleton<BallManager>.Instance.MakeNewGame((Singleton<BlockManager>.Instance.nowMap.index + 1) % Singleton<MapDataManager>.Instance.data.Count);
	}
}
