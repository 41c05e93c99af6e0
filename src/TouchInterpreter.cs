using UnityEngine;
using System.Collections;

// Reads the player's touches as the hero's actions: a tap on the ground walks the level's hero there, a
// tap on an enemy casts the fire ball at it, a press held then let go casts the channelled fire ball, a
// drag farther across the screen than the threshold lays a fire wall along the dragged ground points.
// Nothing acts while the game is paused, a cut scene plays or the hero is dead. Which gestures the
// hero's items have made available are kept for their gestures.
public class TouchInterpreter : MonoBehaviour
{
	[SerializeField]
	private float _holdTime = 0.3f; // a press held longer is no tap

	private float _fireWallScreenThreshold = 500f;
	private int _fingerId = -1;
	private Vector2 _pressPosition;
	private float _pressTime;
	private bool _charging;
	private bool _fireWall;
	private Queue _draggedPointQueue;

	private static TouchInterpreter _instance;
	public static TouchInterpreter Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TouchInterpreter)) as TouchInterpreter;
				if (_instance == null)
				{
					GameObject go = new GameObject("_TouchInterpreter");
					_instance = go.AddComponent<TouchInterpreter>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	void Update()
	{
		LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
		HeroControl hero = levelControlInGame != null ? levelControlInGame.ControlledHero : null;
		// Dropping the tracked finger abandons any gesture in progress. Later moves or the release
		// of that finger are then ignored.
		if (hero == null || Time.timeScale == 0f || levelControlInGame.InCutSceneMode || ActorStateChecker.IsCorpseOrInCorpseTransition(hero))
		{
			_fingerId = -1;
			return;
		}
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			// Only one finger is followed at a time; other fingers are ignored until it is
			// released.
			if (touch.phase == TouchPhase.Began && _fingerId < 0)
			{
				_fingerId = touch.fingerId;
				_pressPosition = touch.position;
				_pressTime = Time.time;
				_charging = _fireWall = false;
				_draggedPointQueue = new Queue();
				Vector3 pressPoint;
				// The first dragged point is the press point, or the hero's feet if the ray hits
				// nothing.
				FindTouched(hero, touch.position, out pressPoint, out _);
				_draggedPointQueue.Enqueue(pressPoint);
			}
			else if (touch.fingerId == _fingerId)
			{
				InterpretTouch(hero, touch);
			}
		}
	}

	private void InterpretTouch(HeroControl hero, Touch touch)
	{
		Vector3 groundPoint;
		if (touch.phase == TouchPhase.Moved)
		{
			FindTouched(hero, touch.position, out groundPoint, out _);
			_draggedPointQueue.Enqueue(groundPoint);
		}
		// the fire wall is laid along the dragged points from the first on, once it has a way to go
		if (!_fireWall && (touch.position - _pressPosition).magnitude > _fireWallScreenThreshold && _draggedPointQueue.Count > 2)
		{
			_fireWall = true;
			hero.BeginFireWall(_draggedPointQueue);
		}
		else if (!_charging && Time.time - _pressTime > _holdTime)
		{
			// Keeps the hero's answer, so a refused charge is tried again each frame while the
			// press is held.
			_charging = hero.BeginChargingFireball();
		}
		if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
		{
			return;
		}
		_fingerId = -1;
		bool onGround;
		Actor enemy = FindTouched(hero, touch.position, out groundPoint, out onGround);
		// A ground point is raised by the hero's cast height above its feet, so the fire ball
		// flies level instead of into the ground. A point on any other object is used as it is.
		Vector3 target = enemy != null ? enemy.GetEyePosition() : onGround ? groundPoint + Vector3.up * (hero.GetCastPosition().y - hero.GetFeetPosition().y) : groundPoint;
		if (_fireWall)
		{
			hero.FinishFireWall();
		}
		else if (_charging)
		{
			// The charge time is the whole time the press was held.
			hero.CastFireball(target, Time.time - _pressTime);
		}
		else if (enemy != null)
		{
			// A quick tap on an enemy starts a charge and casts it at once with no charge time.
			// Nothing happens if the charge is refused.
			if (hero.BeginChargingFireball())
			{
				hero.CastFireball(target, 0f);
			}
		}
		else
		{
			hero.MoveToWaypoint(groundPoint);
		}
	}

	// What the touch's ray from the main camera hits, passing through the hero (the hero shares the creeps'
	// layer, so its own hits are left out as the energy beam leaves out its caster's): an enemy in a
	// targetable state, or a point on the ground (terrain layer 11, or nothing met: onGround) or on an object.
	private Actor FindTouched(HeroControl hero, Vector2 screenPosition, out Vector3 groundPoint, out bool onGround)
	{
		RaycastHit hit = new RaycastHit();
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenPosition.x, screenPosition.y, 0f));
		foreach (RaycastHit each in Physics.RaycastAll(ray))
		{
			// RaycastAll returns hits in no set order, so the nearest one not on the hero is
			// picked by distance.
			if ((hit.collider == null || each.distance < hit.distance) && new ColliderInfo(each.collider).Actor != hero)
			{
				hit = each;
			}
		}
		onGround = hit.collider == null || hit.collider.gameObject.layer == 11;
		if (hit.collider == null)
		{
			groundPoint = hero.GetFeetPosition();
			return null;
		}
		groundPoint = hit.point;
		Actor actor = new ColliderInfo(hit.collider).Actor;
		// Every team bit of the actor must lie within the hero's enemy teams.
		if (actor == null || (actor.Team & hero.EnemyTeams) != actor.Team || !ActorStateChecker.IsInTargetableState(actor))
		{
			return null;
		}
		return actor;
	}

	public float FireWallScreenThreshold
	{
		get { return _fireWallScreenThreshold; }
		set { _fireWallScreenThreshold = value; }
	}

	/// <summary>
	/// Only stored here; the gestures read them.
	/// </summary>
	public bool HeroCanCMB { get; set; }
	public bool HeroCanHook { get; set; }
	public bool HeroCanLeap { get; set; }
	public bool HeroCanMirrorImage { get; set; }
}
