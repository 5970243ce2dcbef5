using Serialization;
using UnityEngine;

public class RoadSprite : BuildingSprite
{
	[EnumIndexed(typeof(HexCoordinate.Direction))]
	[SerializeField]
	private SpriteRenderer[] _roadConnectionSprites;

	[EnumIndexed(typeof(HexCoordinate.Direction))]
	[SerializeField]
	private SpriteRenderer[] _buildingConnectionSprites;

	[SerializeField]
	private SpriteRenderer _noConnectionSprite;

	private void Start()
	{
		RefreshConnections();
	}

	public void RefreshConnections()
	{
		if (_building == null)
		{
			return;
		}
		HexCoordinate[] neighbours = _building.Tile.Coordinate.GetNeighbours();
		for (int i = 0; i < neighbours.Length; i++)
		{
			bool flag = false;
			bool flag2 = false;
			Tile tileAtPosition = SingletonBehaviour<TileManager>.Instance.GetTileAtPosition(neighbours[i]);
			if (tileAtPosition != null && tileAtPosition.HasBuilding)
			{
				ConnectsToRoad component = tileAtPosition.Building.GetComponent<ConnectsToRoad>();
				if (component != null)
				{
					if (component.FullRoadConnection)
					{
						flag = true;
					}
					else if (component.IsRoadConnected((HexCoordinate.Direction)i))
					{
						flag2 = true;
					}
					else
					{
						flag2 = component.TryRegisterRoad((HexCoordinate.Direction)i);
					}
				}
			}
			SetBuildingConnection((HexCoordinate.Direction)i, flag2);
			SetRoadConnection((HexCoordinate.Direction)i, flag);
		}
	}

	private void SetRoadConnection(HexCoordinate.Direction direction, bool connection)
	{
		_roadConnectionSprites[(int)direction].enabled = connection;
		if (connection)
		{
			_noConnectionSprite.enabled = false;
			return;
		}
		bool enabled = true;
		for (int i = 0; i < 6; i++)
		{
			if (_roadConnectionSprites[i].enabled)
			{
				enabled = false;
				break;
			}
		}
		_noConnectionSprite.enabled = enabled;
	}

	private void SetBuildingConnection(HexCoordinate.Direction direction, bool connection)
	{
		_buildingConnectionSprites[(int)direction].enabled = connection;
	}

	private void OnDestroy()
	{
		if (Game.Exists && _building != null)
		{
			HexCoordinate[] neighbours = _building.Tile.Coordinate.GetNeighbours();
			for (int i = 0; i < neighbours.Length; i++)
			{
				Tile tileAtPosition = SingletonBehaviour<TileManager>.Instance.GetTileAtPosition(neighbours[i]);
				if (tileAtPosition != null && tileAtPosition.HasBuilding)
				{
					ConnectsToRoad component = tileAtPosition.Building.GetComponent<ConnectsToRoad>();
					if (component != null)
					{
						component.DeregisterRoad((HexCoordinate.Direction)i);
					}
				}
			}
		}
	}
}
