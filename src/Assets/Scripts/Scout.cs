/*
 * Flies an animated sprite in a straight line to or from the first Capital building, fading as it
 * moves away from it. Awake destroys the object when no Capital exists. Setup must then place it
 * and set its speed, because Update does nothing while speed is zero. The object destroys itself
 * once its flight time has elapsed.
 */
using UnityEngine;

public class Scout : MonoBehaviour
{
	[SerializeField]
	private Vector2 _movementDir;

	[SerializeField]
	private float _flightDistance;

	[SerializeField]
	private float _flightTime;

	[SerializeField]
	private SpriteAnimation _animation;

	[SerializeField]
	private float _animTime;

	private SpriteRenderer _renderer;

	private float _speed;

	private bool _incoming;

	private Vector2 _homePos;

	private Duration _lifespan;

	private GameTimer _animTimer;

	public float FlightTime
	{
		get
		{
			return _flightTime;
		}
	}

	private void Awake()
	{
		if (SingletonBehaviour<BuildingManager>.HasInstance && SingletonBehaviour<BuildingManager>.Instance.GetBuildings<Capital>().Length != 0)
		{
			_renderer = GetComponent<SpriteRenderer>();
			_renderer.color = Color.white.WithAlpha(0f);
			_homePos = SingletonBehaviour<BuildingManager>.Instance.GetBuildings<Capital>()[0].transform.position;
			_speed = 0f;
		}
		else
		{
			Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Incoming scouts start a flight distance back along the movement direction and fly toward
	/// home; outgoing ones start at home. A distance of 10 over a time of 5 gives a speed of 2
	/// units per second.
	/// </summary>
	public void Setup(bool incoming)
	{
		_incoming = incoming;
		_lifespan = new Duration(_flightTime, false);
		_animTimer = new GameTimer(_animTime, false);
		if (_incoming)
		{
			Vector2 startOffset = -_movementDir.normalized;
			startOffset *= _flightDistance;
			base.transform.position = _homePos + startOffset;
		}
		else
		{
			base.transform.position = _homePos;
		}
		_speed = _flightDistance / _flightTime;
	}

	private void Update()
	{
		if (_speed > 0f)
		{
			// Wraps elapsed time into one animation cycle. With an anim time of 0.5 and 1.2 s
			// elapsed, progress is 0.2 / 0.5 = 0.4.
			float animProgress = _lifespan.TimeElapsed;
			while (animProgress > _animTime)
			{
				animProgress -= _animTime;
			}
			animProgress /= _animTime;
			_renderer.sprite = _animation.GetSprite(animProgress);
			base.transform.position += _movementDir.ToVector3().normalized * _speed * Time.deltaTime;
			float distanceFromHome = Vector2.Distance(base.transform.position, _homePos);
			// Alpha is 1 at home and 0 at flight distance away, eased with quintic-out.
			_renderer.color = Color.white.WithAlpha(Easing.Ease(1f - distanceFromHome / _flightDistance, EasingType.QuinticOut));
			if (_lifespan.HasElapsed)
			{
				Object.Destroy(base.gameObject);
			}
		}
	}
}
