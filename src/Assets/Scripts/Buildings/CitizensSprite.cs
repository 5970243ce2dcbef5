/*
 * Cycles a fading citizen sprite over a building. At the end of each timer period it picks a new
 * random sprite, or the resting sprite when the parent producer or consumer is idle. Alpha fades
 * in and out at the edges of each period. Nothing runs while the sibling producer sprite is still
 * in its first growth. While idle, pausing the timer holds the resting sprite fully visible until
 * work resumes.
 */
using UnityEngine;

public class CitizensSprite : MonoBehaviour
{
	private SpriteRenderer _renderer;

	private GameTimer _timer;

	[SerializeField]
	private Sprite[] _sprites;

	[SerializeField]
	private Sprite _restingSprite;

	[SerializeField]
	private float _spriteLifetime;

	[SerializeField]
	private float _fadeEdgeProportion;

	[SerializeField]
	private EasingType _fadeType;

	[SerializeField]
	private CommodityProducerSprite _commodityProducerSprite;

	private CommodityProducer _producer;

	private CommodityConsumer _consumer;

	private void Start()
	{
		_renderer = GetComponent<SpriteRenderer>();
		_renderer.color = _renderer.color.WithAlpha(0f);
		_timer = new GameTimer(_spriteLifetime, false);
		_timer.Start();
		_renderer.SortByPosition(1);
		_producer = GetComponentInParent<CommodityProducer>();
		_consumer = GetComponentInParent<CommodityConsumer>();
	}

	private void Update()
	{
		// While the producer sprite is on its first growth pass, the sprite stays at the zero
		// alpha set in Start.
		if (_commodityProducerSprite != null && _commodityProducerSprite.FirstGrowth)
		{
			return;
		}
		bool useRestSprite = UseRestSprite();
		if (_timer.HasFinished)
		{
			_timer.SetDuration(_spriteLifetime);
			_timer.Reset();
			_timer.Start();
			if (_restingSprite != null && useRestSprite)
			{
				_renderer.sprite = _restingSprite;
			}
			else
			{
				// Chooses from _sprites while excluding the sprite currently shown.
				_renderer.sprite = RandomUtils.ChooseExluding(_sprites, _renderer.sprite);
			}
			return;
		}
		// Pausing just before the fade-out edge keeps the resting sprite fully visible. With an
		// edge of 0.2, it pauses once 0.3 or less remains. The check below restarts the timer when
		// work resumes.
		if (_renderer.sprite == _restingSprite && _timer.IsRunning && _timer.ProportionRemaining <= _fadeEdgeProportion + 0.1f)
		{
			_timer.Pause();
		}
		if (!useRestSprite && _timer.IsPaused)
		{
			_timer.Start();
		}
		// Fades in over the first edge proportion and out over the last. With an edge of 0.25 and
		// 0.1 elapsed, alpha is Ease(0.4).
		if (_timer.ProportionElapsed < _fadeEdgeProportion)
		{
			_renderer.color = _renderer.color.WithAlpha(Easing.Ease(_timer.ProportionElapsed / _fadeEdgeProportion, _fadeType));
		}
		else if (_timer.ProportionRemaining < _fadeEdgeProportion)
		{
			_renderer.color = _renderer.color.WithAlpha(Easing.Ease(_timer.ProportionRemaining / _fadeEdgeProportion, _fadeType));
		}
		else
		{
			_renderer.color = _renderer.color.WithAlpha(1f);
		}
	}

	/// <summary>
	/// True when the parent producer is not producing or the parent consumer is not consuming. A
	/// missing component counts as busy.
	/// </summary>
	private bool UseRestSprite()
	{
		bool result = false;
		if (_producer != null && !_producer.IsProducing)
		{
			result = true;
		}
		if (_consumer != null && !_consumer.IsCurrentlyConsuming)
		{
			result = true;
		}
		return result;
	}
}
