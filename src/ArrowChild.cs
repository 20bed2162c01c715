using UnityEngine;

public class ArrowChild : MonoBehaviour {
    public float limit_y = 1.0f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Color c;
		// Fully hides the sprite above world height limit_y and shows it fully otherwise.
		if (this.transform.position.y > limit_y) {
			c = GetComponent<SpriteRenderer> ().color;
			c.a = 0f;
			GetComponent<SpriteRenderer> ().color = c;
		} else {
			c = GetComponent<SpriteRenderer>().color;
			c.a = 1f;
			GetComponent<SpriteRenderer>().color = c;
		}
	}
}
