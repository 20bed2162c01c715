/*
 * Copies the inspector-assigned prefabs and parents into the FieldItemManager singleton when the
 * scene starts. This object's transform becomes the parent for new holders and star effects. The
 * inited flag becomes true only after all references are set.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldItemSupport : MonoBehaviour {
    public List<GameObject> Samples;
    public GameObject holderSample;
    public GameObject starEffectSample;
    public GameObject starLabelSample;
    
    public Transform starLabelParent;
    public Transform PopupParent;
    public bool inited;
    // Use this for initialization
    void Start () {
        Singleton<FieldItemManager>.Instance.Samples = Samples;
        Singleton<FieldItemManager>.Instance.holderSample = holderSample;
        Singleton<FieldItemManager>.Instance.starEffectSample = starEffectSample;
        Singleton<FieldItemManager>.Instance.starLabelSample = starLabelSample;
        Singleton<FieldItemManager>.Instance.starLabelParent = starLabelParent;
        Singleton<FieldItemManager>.Instance.itemParent = transform;
        Singleton<FieldItemManager>.Instance.PopupParent = PopupParent;

        inited = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
