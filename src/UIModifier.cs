/*
 * Helper run from the component's context menu. It finds two named children, sets each one's
 * UILabel to font size 36, and anchors it to this object with fixed offsets.
 */
using UnityEngine;

public class UIModifier : MonoBehaviour {
	public string childName1;
	public string childName2;
	// Use this for initialization
	void Start () {

		
	}

	[ContextMenu("Do Your Job")]
	public void DoYourJob () {
		// A missing child name leaves t null, and the next line then throws.
		Transform t = this.transform.FindChild(childName1);
		UILabel label = t.GetComponent<UILabel>();
		label.fontSize = 36;
		label.SetAnchor (this.gameObject, 117, 39, -197, -31);

        t = this.transform.FindChild(childName2);
        label = t.GetComponent<UILabel>();
        label.fontSize = 36;
        label.SetAnchor(this.gameObject, -226, 39, -26, -31);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
