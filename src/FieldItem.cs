/*
 * Base class for grid items. On a trigger from an object tagged Ball, it plays the attached sound
 * if enabled, bumps its scale as a hit pulse, and calls ActiveAbility, which subclasses override.
 * Update shrinks any scale above 1 back toward 1 at 0.3 per second.
 */
using UnityEngine;

public class FieldItem : MonoBehaviour {
	[System.NonSerialized]
	public ItemHolder holder = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.localScale.x > 1)
		{
			transform.localScale -= new Vector3(0.3f, 0.3f) * Time.deltaTime;

			if (transform.localScale.x < 1)
			{
				transform.localScale = new Vector3(1,1,1);
			}
		}

	}

	protected virtual void ActiveAbility(Collider2D col)
	{
	}

	void OnTriggerEnter2D (Collider2D col) {
        if (col.gameObject.tag == "Ball")
        {
            UIPlaySound playSound = GetComponent<UIPlaySound>();

            if (playSound != null)
            {
                if (playSound.enabled)
                {
                    playSound.Play();
                }
            }

            // A hit below 1.1 adds 0.1 (1.0 becomes 1.1). A hit at 1.1 or more snaps the scale
            // back to 1.
            if (transform.localScale.x < 1.1f)
			{
				transform.localScale += new Vector3(0.1f, 0.1f);
			}
			else if (transform.localScale.x >= 1.1f)
			{
				transform.localScale = new Vector3(1,1, 1);
			}

			ActiveAbility(col);
		}
	}
}
