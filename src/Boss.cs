/*
 * Drives a boss's motion as coroutines that a controlling script starts one after another. Most of
 * them set state to Running, work over time, call their callback with true and set state back to
 * Ready. Spawn runs first and glides the boss to a fixed viewport point before it is first Ready.
 * Every loop stands still while stopMotion is set by the slow-motion event, and it spends no
 * duration while stopped. If slow motion is on when the boss is disabled, an achievement unlocks.
 * Update turns on damage spots as health falls.
 */
using System.Collections;
using UnityEngine;

public class Boss : MonoBehaviour
{
	public enum States {Spawning, Ready, Running, Dead};
	public States state;
	public float unlockDifficulty; // If 1, this boss needs the Very easy difficulty.
	public GameObject[] damageSpots;

	private Health health;
	private Camera cam;
	private bool stopMotion;

	void Awake()
    {
		health = GetComponent<Health>();
		cam = Camera.main;
	}

	void OnEnable()
    {
		stopMotion = false;
		EventManager.OnSlowMotionUseEvent += StopMotion;
	}

	void OnDisable()
    {
		// This is checked before unsubscribing, so the flag still holds the last slow-motion
		// value.
		if (stopMotion)
        {
			Debug.Log("Secret achivement");
			GameAchievements.UnlockAchievement(AchievementName.STOP_TIME_BOSS);
		}
		EventManager.OnSlowMotionUseEvent -= StopMotion;
	}

	void StopMotion(bool motion)
    {
		stopMotion = motion;
	}

	void Start()
    {
		StartCoroutine(Spawn());
	}

	void Update() 
	{
		if (damageSpots.Length > 0)
        {
			for (int i = 0; i < damageSpots.Length; i++)
            {
				// Spots turn on from the last index backward as health falls. Example: with 3
				// spots and 300 max HP, 150 HP maps to 1.5 and turns on spot 2; 50 HP maps to 0.5
				// and turns on spots 1 and 2.
				if (!damageSpots[i].activeSelf && i > Map(health.health, 0f, health.GetHpBasedOnDifficulty(), 0f, damageSpots.Length))
                {
					damageSpots[i].SetActive(true);
				}
			}
		}
	}

	float Map01 (float value, float min, float max) 
	{
		return (value - min) * (1f - 0f) / (max - min);
	}

	/// <summary>
	/// Linear remap from the left range onto the right range, with no clamping.
	/// </summary>
	float Map (float value, float leftMin, float leftMax, float rightMin, float rightMax)
	{
		return rightMin + (value - leftMin) * (rightMax - rightMin) / (leftMax - leftMin);
	}

	/// <summary>
	/// x and y are viewport fractions, 0 at the left or bottom and 1 at the right or top. The
	/// exact-equality loop ends because MoveTowards stops on the target instead of overshooting it.
	/// </summary>
	public IEnumerator MoveToScreenPosition (float x, float y, float speed, System.Action<bool> callback) 
	{
		state = States.Running;
		Vector3 desiredPosition = cam.ViewportToWorldPoint(new Vector3(x, y, 0));

		while (transform.position != desiredPosition)
        {
			if (stopMotion)
            {
				yield return null;
				continue;
			}

			transform.position = Vector3.MoveTowards(transform.position, desiredPosition, Time.deltaTime * speed);	
			yield return null;
		}

		callback(true);
		state = States.Ready;


	}

	public IEnumerator ResetRotation (System.Action<bool> callback) 
	{
		state = States.Running;
		Quaternion q = Quaternion.AngleAxis(0, Vector3.forward);

		while (Quaternion.Angle(transform.rotation, q) > 0.1f)
        {
			if (stopMotion)
            {
				yield return null;
				continue;
			}
			// Slerp eases toward zero rotation and never quite lands on it, so the loop ends within
			// a tenth of a degree and the rotation is set exactly after it.
			transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 5);
			yield return null;
		}

		transform.rotation = q;
		callback(true);
		state = States.Ready;
	}

	/// <summary>
	/// Turns the boss so its local right axis points away from the player, by at most rotationSpeed
	/// degrees a second. The player is looked up once. No callback runs, and state stays Running
	/// afterward.
	/// </summary>
	public IEnumerator TrackPlayer (float duration, float rotationSpeed) 
	{
		state = States.Running;
		GameObject player = GameObject.FindGameObjectWithTag("Player");

		while (duration > 0f)
        {
			if (stopMotion)
            {
				yield return null;
				continue;
			}

			duration -= Time.deltaTime;

			Vector3 dir = transform.position - player.transform.position;

			Quaternion newRot = Quaternion.AngleAxis(Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward);

			transform.rotation = Quaternion.RotateTowards(transform.rotation, newRot, Time.deltaTime * rotationSpeed);

			yield return null;
		}
	}

	public IEnumerator RotateAroundSelf (float duration, float speed, System.Action<bool> callback) 
	{
		state = States.Running;

		while (duration > 0f)
        {
			if (stopMotion)
            {
				yield return null;
				continue;
			}

			duration -= Time.deltaTime;
			// speed is in degrees per second about the z axis.
			transform.Rotate(Vector3.forward * Time.deltaTime * speed);
			yield return null;
		}

		callback(true);
		state = States.Ready;
	}

	/// <summary>
	/// Bounces the boss inside the viewport band of x 0.2 to 0.9 and y 0.3 to 0.8 while it spins at
	/// 500 degrees a second. It starts from a random velocity of 1 to 2 on each axis. The velocity
	/// is zeroed after the callback, and state is left Running.
	/// </summary>
	public IEnumerator NoidMovement (float duration, float speed, System.Action<bool> callback) 
	{
		state = States.Running;
		Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D>();
		rigidbody2D.velocity = new Vector2(Random.Range(1f, 2f), Random.Range(1f, 2f));
		Vector2 newVelocity = rigidbody2D.velocity;
		Vector2 savedVelocity = newVelocity;

		while (duration > 0f)
        {
			// The boss stands still in slow motion and takes up its last velocity after it.
			if (stopMotion)
            {
				rigidbody2D.velocity = Vector2.zero;
				yield return null;
				continue;
			}
			// Restores the velocity that a slow-motion pause zeroed.
			if (rigidbody2D.velocity == Vector2.zero)
				rigidbody2D.velocity = newVelocity;

			transform.Rotate(Vector3.forward * Time.deltaTime * 500f);
			Vector3 pos = cam.WorldToViewportPoint(transform.position);

			// A bounce sets that axis to the starting speed times speed, pointed back inward.
			// Example: a saved x of 1.5 with speed 2 gives -3 past 0.9. This repeats, with a
			// shake, on every frame the boss stays outside the band.
			if (pos.x > 0.9f || pos.x < 0.2f)
            {
				newVelocity = rigidbody2D.velocity;

				if (pos.x > 0.9f)
					newVelocity.x = -savedVelocity.x * speed;

				if (pos.x < 0.2f)
					newVelocity.x = savedVelocity.x * speed;

				rigidbody2D.velocity = newVelocity;

                EventManager.BeginCameraShake(0.3f);
			}

			if (pos.y > 0.8f  || pos.y < 0.3f)
            {
				newVelocity = rigidbody2D.velocity;

				if (pos.y > 0.8f)
					newVelocity.y = -savedVelocity.y * speed;

				if (pos.y < 0.3f)
					newVelocity.y = savedVelocity.y * speed;

				rigidbody2D.velocity = newVelocity;

                EventManager.BeginCameraShake(0.3f);
            }

			duration -= Time.deltaTime;
			yield return null;
		}

		callback(true);
		rigidbody2D.velocity = Vector2.zero;
	}

	public IEnumerator Spawn()
	{
		// Glides to viewport (0.7, 0.5) at 2 units a second. Start launches this, and it sets
		// Ready without a callback.
		Vector3 target = cam.ViewportToWorldPoint(new Vector3(0.7f, 0.5f));

		while (transform.position != target)
        {
			if (stopMotion)
            {
				yield return null;
				continue;
			}

			transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * 2f);

			yield return null;
		}

		state = States.Ready;
	}

	public IEnumerator TopDownMovement (float duration, float speed, System.Action<bool> callback)
	{
		state = States.Running;
		// Builds (1, 1, z), then the initializer overwrites x with the current x, so the boss
		// moves only vertically.
		Vector3 target = new Vector3(1f, 1f, transform.position.z) {
			x = transform.position.x
		};

		while (duration > 0f)
        {
			if (stopMotion)
            {
				yield return null;
				continue;
			}

			// The target flips only when y lands exactly on 1 or -1, which MoveTowards reaches.
			// From y 0 the boss rises to 1, then heads for -1, and so on.
			if (transform.position.y == 1f || transform.position.y == -1f)
            {
				target.y *= -1;
			}

			transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * speed);
			duration -= Time.deltaTime;
			yield return null;
		}

		callback(true);
		state = States.Ready;
	}

	public IEnumerator FreeMovement (float duration, float speed, System.Action<bool> callback)
	{
		state = States.Running;
		Vector3 target = GetRandomWorldPosOnScreen();

		while (duration > 0f)
        {
			if (stopMotion)
            {
				yield return null;
				continue;
			}

			// A new random target is chosen only on the frame after the last one is reached.
			if (transform.position != target)
				transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * speed);
			else
				target = GetRandomWorldPosOnScreen();

			duration -= Time.deltaTime;
			yield return null;
		}

		callback(true);
		state = States.Ready;
	}

	/// <summary>
	/// A pausable timer. Gate chains its fight phases through it.
	/// </summary>
	public IEnumerator Wait (float duration, System.Action<bool> callback)
	{
		state = States.Running;

		while (duration > 0f)
        {
			if (stopMotion)
            {
				yield return null;
				continue;
			}

			duration -= Time.deltaTime;
			yield return null;
		}

		callback(true);
		state = States.Ready;
	}

	public Vector3 GetRandomWorldPosOnScreen ()
	{
		// 1.2 to 8.5 divided by 10 keeps the point between 12% and 85% of the screen, and z 10
		// sets its distance from the camera.
		return cam.ViewportToWorldPoint(new Vector3(Random.Range(1.2f, 8.5f) / 10f, Random.Range(1.2f, 8.5f) / 10f, 10f));
	}
}
