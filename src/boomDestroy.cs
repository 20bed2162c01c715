/*
 * Short-lived effect that destroys itself after deadLine seconds. When a floating label is set, it
 * shows a score that rises at 100 units per second and grows toward scale 20. After 0.5 s the
 * label fades by 2 alpha per second, so from full alpha it is transparent about 1 s in.
 */
using UnityEngine;

public class boomDestroy : MonoBehaviour {
	private float timer = 0.0f;
	public TextMesh floLabel;
	public int score = 0;

	public float deadLine = 10.0f;

	// Use this for initialization
	void Start () {
		if (floLabel != null) {
			// Sorting order 100 draws the text mesh above renderers with lower orders.
			floLabel.GetComponent<MeshRenderer>().sortingOrder = 100;
		}
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if (timer > deadLine) {
			Destroy(gameObject);
		}

		if (floLabel != null) {
			floLabel.transform.localPosition += new Vector3(0, 1 , 0)*100 * Time.deltaTime;
			floLabel.transform.localScale = Vector3.Lerp(floLabel.transform.localScale, new Vector3(20, 20), Time.deltaTime);

			if (timer > 0.5f) {
				floLabel.color -= new Color(0,0,0,Time.deltaTime*2);
			}
		}
	}

	public void Init (int _score) {
		score = _score;

		// Zero or negative scores hide the label, but its text is still set below.
		if (score <= 0 && floLabel != null) {
			floLabel.gameObject.SetActive(false);
		}

		if (floLabel != null) {
			floLabel.text = score.ToString();
		}
	}
}
