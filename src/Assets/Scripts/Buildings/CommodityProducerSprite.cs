/*
 * Drives a producer building's sprite from its production progress, and shows a bobbing icon of
 * the commodity once one is ready. On the first pass with a growth animation, the first half of
 * progress plays the growth frames and the second half the production frames. If the producer
 * cannot produce, growth plays instead against a timer of a third of full production time. After
 * that pass, the production animation follows progress directly. The saved first-pass flag is read
 * by the citizen sprite to hold it back.
 */
using Serialization;
using UnityEngine;

public class CommodityProducerSprite : BuildingSprite
{
	[SerializeField]
	private SpriteRenderer _producedCommoditySprite;

	[SerializeField]
	private SpriteAnimation _growthSpriteAnimation;

	[SerializeField]
	private SpriteAnimation _productionSpriteAnimation;

	private CommodityProducer _producer;

	private Duration _growthTimer;

	private float _growthEndProportion;

	[SaveField]
	private bool _firstPass = true;

	public bool FirstGrowth
	{
		get
		{
			return _firstPass;
		}
	}

	public override void Awake()
	{
		base.Awake();
		_producer = GetComponentInParent<CommodityProducer>();
		_growthTimer = new Duration(_producer.FullProductionTime / 3f, false);
	}

	private void Update()
	{
		if (_productionSpriteAnimation.HasFrames)
		{
			if (_firstPass && _growthSpriteAnimation.HasFrames)
			{
				if (_producer.ProductionProgress >= 1f && _producer.CanProduce)
				{
					_firstPass = false;
				}
				if (_producer.CanProduce)
				{
					// Each half of progress is stretched over a full animation. Progress 0.3 shows
					// growth at 0.6, and progress 0.8 shows production at 0.6.
					if (_producer.ProductionProgress < 0.5f)
					{
						_buildingSpriteRenderer.sprite = _growthSpriteAnimation.GetSprite(_producer.ProductionProgress / 0.5f);
					}
					else
					{
						_buildingSpriteRenderer.sprite = _productionSpriteAnimation.GetSprite((_producer.ProductionProgress - 0.5f) / 0.5f);
					}
				}
				else
				{
					// Without production, growth follows the timer, and the first pass ends when
					// the timer elapses.
					_buildingSpriteRenderer.sprite = _growthSpriteAnimation.GetSprite(_growthTimer.ProportionElapsed);
					if (_growthTimer.HasElapsed)
					{
						_firstPass = false;
					}
				}
			}
			else
			{
				// Without growth frames, the first pass ends at once.
				_firstPass = false;
				_buildingSpriteRenderer.sprite = _productionSpriteAnimation.GetSprite(_producer.ProductionProgress);
			}
		}
		if (_producer.HasCommodity)
		{
			_producedCommoditySprite.sprite = SingletonBehaviour<IconManager>.Instance.GetCommoditySprite(_producer.Commodity);
			_producedCommoditySprite.enabled = true;
			// The icon bobs between local heights 0.2 and 0.3, following |sin(time)|.
			_producedCommoditySprite.transform.localPosition = new Vector3(0f, Mathf.Lerp(0.2f, 0.3f, Mathf.Abs(Mathf.Sin(Time.time))));
		}
		else
		{
			_producedCommoditySprite.enabled = false;
		}
	}
}
