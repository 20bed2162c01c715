using UnityEngine;

/// <summary>
/// Holds a label and a widget reference only; it has no behaviour.
/// </summary>
public class TestText : MonoBehaviour {
	public UILabel ownLabel;
	public UIWidget screenWidget;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
