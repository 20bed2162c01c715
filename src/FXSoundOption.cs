/*
 * Each time the object is enabled, sets the attached UIPlaySound's volume from the FX option, and
 * turns the sound off on disable. Without a UIPlaySound, the component disables itself.
 */
using UnityEngine;

public class FXSoundOption : MonoBehaviour {
	UIPlaySound m_target = null;
	bool m_beforeState = true;

	void OnEnable () {
		m_target = GetComponent<UIPlaySound> ();
		if (m_target == null) {
			this.enabled = false;
			return;
		}
		
		m_target.volume = STD.I.OPTION_FX ? 1 : 0;
		
		m_target.enabled = true;
	}
	
	void OnDisable () {
		if (m_target != null) {
			m_target.enabled = false;
		}
	}


}
