/*
 * Controls the player's die. Pressing and dragging on the die sets a throw: the direction comes
 * from a camera-facing plane through the die, and the speed from the drag's screen length. A
 * predicted path is drawn while dragging, and releasing applies the velocity. Once the body rests
 * after a throw, Update reads the upward side, applies that face type's effect, and ends the level
 * on a Critical face near the goal or when the throws run out. Subclasses supply HitVector, and
 * state shared with the menu and indicators lives in Data.
 */
using UnityEngine;

public class Die : MonoBehaviour
{
	/// <summary>
	/// Per-axis tolerance for matching a hit direction to a side vector: each component must lie
	/// strictly within ±0.45 of the side's value.
	/// </summary>
	protected float validMargin = 0.45f;
	[SerializeField]
	private GameObject Indicators;
	[SerializeField]
	private GameObject EndScreen;
	[SerializeField]
	private GameObject KillScreen;
	[SerializeField]
	private GameObject RestartScreen;
 	[SerializeField]
	private GameObject pauseButton;
	[SerializeField]
	private GameObject tutorial;
	[SerializeField]
	private Projection projection;

	// Mouse Position
	private Vector3 mousePressDownPosition;
	private Vector3 mousePressViewportPosition;
	// Physics
	private Rigidbody rigidBody;
	// End screen
	private int value;
	private bool inMud;
	private bool ended;
	// Precise face - flashback
	private bool hasFlashBack;
	private Vector3 flashbackPosition;
	private Vector3 flashbackRotation;
	// Explosive face - dash
	private bool hasDash;
	private bool isDashing;
	// Level specific - Sighted
	private GameObject[] invisibleObjects;
	// Value validity
	protected Vector3 localHitNormalized;


	// General
	public bool rolling
	{
		get
		{
			// The die counts as moving while either its linear or its angular speed squared is at
			// least 0.1.
			if (GetComponent<Rigidbody>().velocity.sqrMagnitude >= 0.1f)
				return (true);
			else if (GetComponent<Rigidbody>().angularVelocity.sqrMagnitude >= 0.1f)
				return (true);
			return (false);
		}
	}

	public bool localHit
	{
		get
		{
			// The ray starts two scaled units above the die and is tested only against its own
			// collider, so the hit lands on the top surface. The hit is stored normalized in local
			// space for GetValue.
			Ray ray = new(transform.position + new Vector3(0.0f, 2.0f, 0.0f) * transform.localScale.magnitude, Vector3.down);
			if (GetComponent<Collider>().Raycast(ray, out RaycastHit hit, 3.0f * transform.localScale.magnitude))
			{
				localHitNormalized = transform.InverseTransformPoint(hit.point).normalized;
				return (true);
			}
			return (false);
		}
	}

	// Value validity
	public void GetValue()
	{
		if (rolling)
			return;
		if (!localHit)
			return;
		// Scans sides from 1 until HitVector returns zero, keeping the side that passes
		// validMargin on every axis and has the smallest Manhattan distance below 1.0. For
		// example, a hit at (0, 0.98, 0.2) on a D6 matches only side 5 at distance 0.02 + 0.2 =
		// 0.22. If the die is moving or the probe misses, value keeps its last result.
		value = 0;
		float closest = 1.0f;
		Vector3 sideVector;
		int i = 1;
		do
		{
			sideVector = HitVector(i);
			if (sideVector != Vector3.zero && valid(localHitNormalized.x, sideVector.x) && valid(localHitNormalized.y, sideVector.y) && valid(localHitNormalized.z, sideVector.z))
			{
				float dist = Mathf.Abs(localHitNormalized.x - sideVector.x) + Mathf.Abs(localHitNormalized.y - sideVector.y) + Mathf.Abs(localHitNormalized.z - sideVector.z);
				if (dist < closest)
				{
					value = i;
					closest = dist;
				}
			}
			i++;
		} while (sideVector != Vector3.zero);
	}

	protected bool valid(float t, float v) =>
		t > v - validMargin && t < v + validMargin;

	// Dice specific
	protected virtual Vector3 HitVector(int side) => Vector3.zero;

	// Explosive
	private System.Collections.IEnumerator Dash()
	{
		// With gravity off and Update forcing DashSpeed, the die travels in a straight line for
		// 0.1 seconds. After that, gravity is set to -60 on y.
		Physics.gravity = Vector3.zero;
		isDashing = true;
		Camera.main.fieldOfView = 80.0f;
		yield return new WaitForSeconds(0.1f);
		Physics.gravity = new Vector3(0.0f, -60.0f, 0.0f);
		isDashing = false;
		Camera.main.fieldOfView = 60.0f;
	}


	private void Start()
	{
		rigidBody = GetComponent<Rigidbody>();
		// Level 1 reads Levels[0]. The starting face is read here so the first throw already uses
		// its effect.
		Data.NumberOfRollsLeft = Data.Levels[Data.CurrentLevel - 1].NumberOfRolls;
		GetValue();
		Data.CurrentFaceNumber = value;
		Indicators.GetComponent<Indicator>().UpdateIndicators();
		ended = false;
		hasDash = false;
		inMud = false;
		hasFlashBack = false;

		// The tagged objects are collected before being deactivated, since a tag search only
		// returns active objects. Update shows them again only while a Sighted face is up.
		invisibleObjects = GameObject.FindGameObjectsWithTag("Invisible");
		foreach (GameObject obj in invisibleObjects)
		{
			obj.SetActive(false);
		}
	}

	private Vector3 GetMousePosition()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// The plane faces along the camera's forward axis and passes through the die, so the
		// cursor ray lands at the die's depth. If the ray misses the plane, the die's own position
		// is returned.
		float dist = new Plane(Camera.main.transform.forward, 0).GetDistanceToPoint(transform.position);
		Plane plane = new(Camera.main.transform.forward, -dist);
		if(plane.Raycast(ray, out float distance))
		{
			return ray.GetPoint(distance);
		}
		return transform.position;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Mud")
			inMud = true;
		if (collision.gameObject.tag == "Killing")
		{
			// A Metallic face survives a Killing collision, and any other face ends the level on
			// the kill screen.
			if (Data.CurrentFace == Face.Metallic)
				return;
			ended = true;
			KillScreen.SetActive(true);
			tutorial.SetActive(false);
			pauseButton.SetActive(false);
			Indicators.SetActive(false);
		}
	}

	private void OnCollisionExit(Collision collision){
		if (collision.gameObject.tag == "Mud")
			inMud = false;
	}

	private void OnMouseDown()
	{
		mousePressDownPosition = GetMousePosition();
		mousePressViewportPosition = Camera.main.ScreenToViewportPoint(Input.mousePosition);
	}

	void FixedUpdate()
	{
	
		// The extra downward pull applies while the die still moves along x or z, in either direction.
		if (Data.isRolling && Data.CurrentFace == Face.Heavy && (Mathf.Abs(rigidBody.velocity.x) > 0.01f
		|| Mathf.Abs(rigidBody.velocity.z) > 0.01f))
		{

			rigidBody.AddForce(new Vector3(0.0f, -60.0f, 0.0f), ForceMode.Acceleration);
		}

		if (Data.isRolling && Data.CurrentFace == Face.Light){
			rigidBody.AddForce(new Vector3(0f,30f,0f), ForceMode.Acceleration);
			
		}
	}

	private void Update()
	{
		if (isDashing)
		{
			// During a dash the heading is kept but the speed is forced to DashSpeed every frame,
			// and the rest of Update is skipped.
			rigidBody.velocity = Vector3.Normalize(rigidBody.velocity) * Data.DashSpeed;
			return;
		}
		if (hasDash && Input.GetKeyDown(KeyCode.Space))
		{
			hasDash = false;
			StartCoroutine(Dash());
		}
		// Space rewinds the die, once, to where it was before the last throw, gives back that
		// throw, and hides any end screen.
		if (hasFlashBack && Input.GetKeyDown(KeyCode.Space))
		{
			hasFlashBack = false;
			transform.position = flashbackPosition;
			transform.eulerAngles = flashbackRotation;
			rigidBody.velocity = Vector3.zero;
			rigidBody.angularVelocity = Vector3.zero;
			if (ended)
			{
				ended = false;
				RestartScreen.SetActive(false);
				KillScreen.SetActive(false);
				EndScreen.SetActive(false);
				if (tutorial.GetComponent<Tutorial>().IsInTutorial)
					tutorial.SetActive(true);
				pauseButton.SetActive(true);
				Indicators.SetActive(true);
			}
			Data.isRolling = false;
			GetValue();
			Data.CurrentFaceNumber = value;
			Data.NumberOfRollsLeft++;
			Indicators.GetComponent<Indicator>().UpdateIndicators();
			return;
		}

		// Rest handling runs only after a throw, or while the last reading found no side. This way
		// an undecided resting die is read again each frame until a side matches.
		if (!Data.isRolling && Data.CurrentFace != Face.Unknown)
			return;

		if (rolling)
		{
			
			return;
		}
		Data.isRolling = false;

		// Invisible objects are hidden before the reading and shown again only if the newly read
		// side is Sighted.
		if (Data.CurrentFace == Face.Sighted)
		{
			foreach(GameObject obj in invisibleObjects)
			{
				obj.SetActive(false);
			}
		}

		GetValue();

		Data.CurrentFaceNumber = value;

		if (Data.CurrentFace == Face.Sighted)
        {
			foreach (GameObject obj in invisibleObjects)
			{
				obj.SetActive(true);
			}
		}

		// Resting while touching a Mud object turns that side's slot to Muddy. Data.Faces is
		// static, so the change carries into later levels.
		if (inMud && Data.CurrentFaceNumber > 0)
			Data.Faces[Data.CurrentFaceNumber - 1] = Face.Muddy;
		hasDash = false;
		Indicators.GetComponent<Indicator>().UpdateIndicators();
		// A win needs a Critical face up and the die within EndRadius of the goal. This is checked
		// before the out-of-throws case, so a winning last throw still wins.
		if (Data.CurrentFace == Face.Critical && Vector3.Distance(Data.Levels[Data.CurrentLevel - 1].End, transform.position) <= Data.Levels[Data.CurrentLevel - 1].EndRadius)
		{
			ended = true;
			EndScreen.SetActive(true);
			tutorial.SetActive(false);
			pauseButton.SetActive(false);
			Indicators.SetActive(false);
			return;
		}
		if (Data.NumberOfRollsLeft == 0)
		{
			ended = true;
			RestartScreen.SetActive(true);
			tutorial.SetActive(false);
			pauseButton.SetActive(false);
			Indicators.SetActive(false);
			return;

		}
		// The dash is granted only after the die settles on an Explosive face, so it can be used
		// during the next throw.
		if (Data.CurrentFace == Face.Explosive)
			hasDash = true;
	}

	private void OnMouseUp()
	{
		if (ended)
			return;
		if (Data.NumberOfRollsLeft == 0)
			return;
		if (Data.isRolling)
			return;
		rigidBody.velocity = ThrowVelocity();
		// A Fast face makes the throw free, so the count is not reduced.
		if (Data.CurrentFace != Face.Fast)
			Data.NumberOfRollsLeft--;
		Data.isRolling = true;
		Indicators.GetComponent<Indicator>().UpdateIndicators();
		hasFlashBack = false;
		// A throw from a Precise face stores the pose before the throw, so Space can later rewind
		// to it.
		if (Data.CurrentFace == Face.Precise)
		{
			hasFlashBack = true;
			flashbackPosition = transform.position;
			flashbackRotation = transform.eulerAngles;
		}
	}

	// While dragging, the path that releasing here would give is drawn.
	private void OnMouseDrag()
	{
		if (ended || Data.NumberOfRollsLeft == 0 || Data.isRolling)
			return;
		projection.SimulateTrajectory(gameObject, transform.position, ThrowVelocity());
	}

	private Vector3 ThrowVelocity()
	{
		Vector3 mouseReleaseVector = GetMousePosition();
		Vector2 mouseViewportPosition = Camera.main.ScreenToViewportPoint(Input.mousePosition);

		// The direction is the world-space drag across the camera-facing plane. The speed is the
		// viewport drag length times Force: a 0.3 drag gives 15, which is capped at 25 and then
		// multiplied by 1.5 for a Strong face.
		Vector3 direction = Vector3.Normalize(mouseReleaseVector - mousePressDownPosition);
		float speed = Vector2.Distance(mouseViewportPosition, mousePressViewportPosition) * Data.Force;

		if (speed > Data.MaxSpeed)
		{
			speed = Data.MaxSpeed;
		}
		if (Data.CurrentFace == Face.Strong)
		{
			speed *= Data.StrongMultiplier;
		}
		return direction * speed;
	}
}
