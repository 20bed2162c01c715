/*
 * Sends trackingValue under the name trackingText to the shared tracking report.
 */
using UnityEngine;

public class TrackingComponent : MonoBehaviour
{
    public string trackingText = string.Empty;
    public int trackingValue = 1;

    public void AddTrackingValue()
    {
        TrackingDataReport.Report.LogAdd(trackingText, trackingValue);
    }
}
