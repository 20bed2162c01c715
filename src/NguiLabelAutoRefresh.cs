using UnityEngine;
using System.Collections;

/// <summary>
/// Forces the attached NGUI label to redraw every 1.5 seconds while its object stays active.
/// </summary>
public class NguiLabelAutoRefresh : MonoBehaviour 
{
	private UILabel _label;
	private float _refreshTime = 1.5f;
	
	private void OnEnable()
	{
		if(_label == null) 
			_label = GetComponent<UILabel>();
		
		// The coroutine is started again on each enable, so the refresh loop is running again
		// after the object is reactivated.
		StartCoroutine(AutoRefrsh());
	}
	
	private IEnumerator AutoRefrsh()
	{
		while(gameObject.activeSelf)
		{
			_label.MarkAsChanged();
			yield return new WaitForSeconds(_refreshTime);
		}
	}
}
