/*
 * Helper run from the context menu. It gives the named child's UISprite the chosen atlas and
 * sprite, renames it, anchors it inside its parent with fixed offsets, tints it white, and then
 * clears the parent sprite's atlas.
 */
using UnityEngine;

public class UIModifier_cat : MonoBehaviour {
	public string childName;
	public UIAtlas atlasName;
	public string spriteName;
	// Use this for initialization
	void Start () {

	}

	[ContextMenu("Do Your Job")]
	public void DoYourJob () {
		Transform t = this.transform.FindChild(childName);
		UISprite sprite = t.GetComponent<UISprite>();
		sprite.atlas = atlasName;
		sprite.gameObject.name = "Sprite_<#Cat>백판";
		sprite.spriteName = spriteName;
		sprite.SetAnchor (t.parent.gameObject, 3, 3, -3, 21);
		sprite.color = Color.white;

		// The parent must have a UISprite, or this line throws.
		t.parent.GetComponent<UISprite> ().atlas = null;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
