using UnityEngine;

public class IconManager : SingletonBehaviour<IconManager>
{
	[SerializeField] private Sprite _consumerIconSprite;
	[SerializeField] private Sprite _producerIconSprite;
	[SerializeField] private Sprite _matterIconSprite;
	[SerializeField] private Sprite _questionMarkIconSprite;
	[SerializeField] private Sprite _scienceIconSprite;
	[SerializeField] private Texture2D _destroyToolMouseCursorSprite;
	[SerializeField, EnumIndexed(typeof(Commodity))] private Sprite[] _commoditySprites;
	[SerializeField, EnumIndexed(typeof(Service))] private Sprite[] _serviceSprites;
	[SerializeField, EnumIndexed(typeof(TechnologyType))] private Sprite[] _technologyTypeSprites;
	[SerializeField, EnumIndexed(typeof(TileType))] private Sprite[] _tileIconSprites;

	public Sprite ConsumerIconSprite { get { return _consumerIconSprite; } }
	public Sprite ProducerIconSprite { get { return _producerIconSprite; } }
	public Sprite MatterIconSprite { get { return _matterIconSprite; } }
	public Sprite QuestionMarkIconSprite { get { return _questionMarkIconSprite; } }
	public Sprite ScienceIconSprite { get { return _scienceIconSprite; } }
	public Texture2D DestroyToolMouseCursorSprite { get { return _destroyToolMouseCursorSprite; } }

	public Sprite GetCommoditySprite(Commodity commodity)
	{
		return _commoditySprites[(int)commodity];
	}

	public Sprite GetServiceSprite(Service service)
	{
		return _serviceSprites[(int)service];
	}

	public Sprite GetTechnologyTypeSprite(TechnologyType technologyType)
	{
		return _technologyTypeSprites[(int)technologyType];
	}

	public Sprite GetTileIconSprite(TileType tileType)
	{
		return _tileIconSprites[(int)tileType];
	}
}
