using UnityEngine;

/// <summary>
/// Once, on the first Update, adds background copies to fill screens taller than 1280 units.
/// </summary>
public class HighDupler : MonoBehaviour
{
    public UIWidget ScreenWidget;
    public GameObject Sample = null;
    bool once = false;
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(!once)
        {
            int depthIndex = 1;
            // One copy per 400 units of extra height. A height of 2000 makes two copies, at 1280
            // and 1680.
            for (int i = GlobalDefines.g_FixedHeight; i < ScreenWidget.height; i += 400)
            {
                GameObject newBG = GameObject.Instantiate(Sample);
                SpriteRenderer newRenderer = newBG.GetComponent<SpriteRenderer>();
                // Each copy is drawn behind the one before it: sorting orders 12, 11, and so on.
                newRenderer.sortingOrder = 13 - depthIndex;
                newBG.transform.parent = transform;
                newBG.transform.localScale = Sample.transform.localScale;
                // Each copy is offset by 200 times its index, although the loop steps by 400.
                newBG.transform.localPosition = Sample.transform.localPosition
                    + new Vector3(0, 200 * depthIndex);
                depthIndex++; // 일단 원점부터 생성 그래서 맨 처음 생섣된것이 가장 아래에 그려진다.
            }
            once = true;
        }
    }
}
