/*
 * Rewrites ownLabel with PlayerManager's stageMoney each frame, skipping frames while no label is
 * assigned.
 */
using UnityEngine;

public class StageMoneyUI : MonoBehaviour
{
    public UILabel ownLabel;

    void Start()
    {

    }

    void Update()
    {
        if (ownLabel != null)
        {
            ownLabel.text = string.Empty + Singleton<PlayerManager>.Instance.stageMoney;
        }
    }
}
