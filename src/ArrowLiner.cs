/*
 * Draws an aiming guide that starts at this object's position. MakeLine circle-casts against the
 * "Wall" layer in the opposite of the given direction and lays the dotted main line up to the hit
 * distance. It then places a cap sprite at that point and turns the sub line to show the bounce.
 * The hit distance is kept in goal, which SubLineRotate reads after MakeLine sets it. The cap is
 * created once and afterwards only shown, moved and turned. AnchorLine anchors both lines.
 */
using UnityEngine;

public class ArrowLiner : MonoBehaviour
{
	public GameObject CapSample;
	public GameObject BallSample;
	private GameObject cap;
	float goal;
	bool anchored = false;

	public ObjectParade mainLine;
	public ObjectParade subLine;
	int dotGap = 2;
	float subLineLength = 2.16f;
	bool subLineInited = false;
	Vector3 tempVector3 = new Vector3();

	// Use this for initialization
	void Start ()
	{
		
	}
	void OnEnable ()
	{
		
	}

	void ResetDemoImage ()
	{
		SpriteRenderer cap_SpriteRenderer = cap.GetComponent<SpriteRenderer> ();
		cap_SpriteRenderer.sprite = Singleton<PlayerManager>.Instance.ballZip [Singleton<BallManager>.Instance.nowBall.design];
        
	}

	public void MakeLine (Vector2 _direction)
	{
		if (cap != null) {
			cap.SetActive (false);
		}
		// The cast radius grows with the ball scale and ball size, and only the Wall layer can
		// stop it within 1800 units. If nothing is hit, the method returns with the cap already
		// hidden.
		RaycastHit2D hit = Physics2D.CircleCast (new Vector2 (transform.position.x, transform.position.y), 0.002f * GlobalDefines.g_BallScale * Singleton<BallManager>.Instance.ballSize, -_direction, 1800, 1 << LayerMask.NameToLayer ("Wall"));
		if (hit.transform == null)
			return;
		goal = hit.distance;
		// The main line is rebuilt each call and left unanchored, until AnchorLine anchors it.
		mainLine.Init (goal, dotGap, 0);
		anchored = false;

		if (cap == null) {
			GameObject g;
			g = Instantiate (CapSample);
			g.transform.parent = this.transform;
			g.transform.localPosition = new Vector3 (0f, goal);
			g.transform.localScale = new Vector3 (GlobalDefines.g_BallScale * Singleton<BallManager>.Instance.ballSize / 100 * 100 / 128, GlobalDefines.g_BallScale * Singleton<BallManager>.Instance.ballSize / 100 * 100 / 128);
			g.name = "Cap";
			cap = g;
			ResetDemoImage ();
		} else {
			cap.SetActive (true);
			cap.transform.localPosition = new Vector3 (0f, goal);
			// The cap only takes the ball's current angle on z, and the field is reused so no new
			// vector is built on each call.
			tempVector3.x = cap.transform.localRotation.x;
			tempVector3.y = cap.transform.localRotation.y;
			tempVector3.z = Singleton<BallManager>.Instance.nowAngle;
			cap.transform.localEulerAngles = tempVector3;
		}
		SubLineRotate (hit, _direction);
		
	}

	void SubLineRotate (RaycastHit2D _hit, Vector3 _direction)
	{
		subLine.AnchorLine (false);
		// The sub line starts at the same local height as the cap, at the hit distance.
		subLine.transform.localPosition = new Vector3 (0, goal);
		// Init runs only on the first call; later calls only move and turn the line.
		if (!subLineInited) {
			subLineInited = true;
			subLine.Init (subLineLength, 0, 0.3f);
		}

		float sub_angle = 0;
		// For these three normals, the angle comes from the direction against straight down.
		// Example: a direction 30° from down hitting a left-facing normal gives 60°, and a
		// right-facing one gives -60°.
		if (_hit.normal == Vector2.left || _hit.normal == Vector2.right || _hit.normal == Vector2.down) {
			sub_angle = Vector3.Angle (_direction, Vector3.down);

			if (_hit.normal == Vector2.left) {
				sub_angle = sub_angle * 2.0f;
			} else if (_hit.normal == Vector2.right) {
				sub_angle = sub_angle * -2.0f;
			} else if (_hit.normal == Vector2.down) {
				// The sign of direction.x picks which side of 180° the line turns to. Example: 30°
				// with x > 0 gives 120°.
				if (_direction.x > 0.0f) {
					sub_angle = 180.0f - (sub_angle * 2.0f);
				} else {
					sub_angle = -180.0f + (sub_angle * 2.0f);
				}
			}
			subLine.transform.localEulerAngles = new Vector3 (0, 0, sub_angle);
		} else {
			Vector3 incidence = -_direction.normalized;
			// Dividing by c2, the squared length of the normal, means the normal does not need to
			// be unit length.
			float c = _hit.normal.x * (-incidence.x) + _hit.normal.y * (-incidence.y);
		
			float c2 = _hit.normal.x * _hit.normal.x + _hit.normal.y * _hit.normal.y;
			Vector3 reflection = (2.0f * c / c2 * new Vector3 (_hit.normal.x, _hit.normal.y, 0.0f)) + incidence;

			float check_angle = 0.0f;
			Quaternion rot;
			bool angleCheck = false;


			// The reflection is turned by the incidence's signed angle from up, and the sign of
			// the result's x chooses the turn direction.
			if (incidence.x < 0.0f) {
				check_angle = -Vector3.Angle (incidence, Vector3.up);
				rot = Quaternion.Euler (0.0f, 0.0f, check_angle);
				Vector3 check_result = rot * reflection;
				if (check_result.x < 0.0f) {
					angleCheck = true;
				}
			} else {
				check_angle = Vector3.Angle (incidence, Vector3.up);
				rot = Quaternion.Euler (0.0f, 0.0f, check_angle);
				Vector3 check_result = rot * reflection;
				if (check_result.x < 0.0f) {
					angleCheck = true;
				}


			}

			// Vector3.Angle is unsigned (0 to 180), so angleCheck supplies the sign below.
			sub_angle = Vector3.Angle (reflection, incidence);

			if (angleCheck) {
				subLine.transform.localEulerAngles = new Vector3 (0, 0, sub_angle);
			} else {
				subLine.transform.localEulerAngles = new Vector3 (0, 0, -sub_angle);			
			}
		}
	}

	void Update ()
	{
		
	}

	/// <summary>
	/// Both lines get true here, while SubLineRotate passes false, so anchoring is undone on the
	/// next MakeLine.
	/// </summary>
	public void AnchorLine ()
	{
		mainLine.AnchorLine (true);
		subLine.AnchorLine (true);
	}

}
