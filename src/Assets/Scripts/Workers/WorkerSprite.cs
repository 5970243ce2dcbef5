/*
 * Animates a worker and its cart by the path follower's current direction, looping both animations
 * over one shared cycle length. When the worker carries something, it shows the commodity's icon
 * at a per-direction offset.
 */
using UnityEngine;

public class WorkerSprite : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer _heldCommoditySprite;

	[SerializeField]
	private SpriteRenderer _workerSprite;

	[SerializeField]
	private SpriteRenderer _cartSprite;

	[SerializeField]
	[EnumIndexed(typeof(HexCoordinate.Direction))]
	private SpriteAnimation[] _movementAnimations;

	[SerializeField]
	[EnumIndexed(typeof(HexCoordinate.Direction))]
	private SpriteAnimation[] _cartDirections;

	[SerializeField]
	[EnumIndexed(typeof(HexCoordinate.Direction))]
	private Vector2[] _commodityPosition;

	[SerializeField]
	private float _fullAnimLength;

	private Worker _worker;

	private float _timer;

	private void Awake()
	{
		_worker = GetComponentInParent<Worker>();
		if (_heldCommoditySprite != null)
		{
			_heldCommoditySprite.enabled = false;
		}
		_timer = 0f;
	}

	private void Update()
	{
		// Wraps time into one cycle. With a length of 1 and a timer of 1.05, the timer becomes
		// 0.05.
		_timer += Time.deltaTime;
		if (_timer > _fullAnimLength)
		{
			_timer -= _fullAnimLength;
		}
		// The direction indexes all three direction arrays, so their entries must follow the
		// Direction enum order.
		int currentDirection = (int)_worker.PathFollower.GetCurrentDirection();
		_workerSprite.sprite = _movementAnimations[currentDirection].GetSprite(_timer / _fullAnimLength);
		_cartSprite.sprite = _cartDirections[currentDirection].GetSprite(_timer / _fullAnimLength);
		// The held commodity sprite is optional; without it, only the worker and cart animate.
		if (_heldCommoditySprite != null)
		{
			_heldCommoditySprite.transform.localPosition = _commodityPosition[currentDirection];
			if (_worker.IsCarryingAnyCommodity)
			{
				_heldCommoditySprite.enabled = true;
				_heldCommoditySprite.sprite = SingletonBehaviour<IconManager>.Instance.GetCommoditySprite(_worker.CarriedCommodity);
			}
			else
			{
				_heldCommoditySprite.enabled = false;
			}
		}
	}
}
