/*
 * Draws a road tile's connection pieces toward its six hex neighbours. A neighbour whose building
 * connects on all sides gets a road piece. A neighbour that already holds a road from this
 * direction, or accepts one now, gets a building piece. A bare piece shows when no road pieces are
 * on. Start computes connections once, RefreshConnections can run again when neighbours change,
 * and OnDestroy deregisters this road from every connecting neighbour.
 */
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

	/// <summary>
	/// Returns early if Awake found no parent Building. Neighbour index i is cast to a direction
	/// and indexes both sprite arrays, so GetNeighbours order must match the Direction enum.
	/// </summary>
	public void RefreshConnections()
	{
		if (_building == null)
		{
			return;
		}
		HexCoordinate[] neighbours = _building.Tile.Coordinate.GetNeighbours();
		for (int i = 0; i < neighbours.Length; i++)
		{
			bool roadConnection = false;
			bool buildingConnection = false;
			Tile tileAtPosition = SingletonBehaviour<TileManager>.Instance.GetTileAtPosition(neighbours[i]);
			if (tileAtPosition != null && tileAtPosition.HasBuilding)
			{
				ConnectsToRoad roadConnector = tileAtPosition.Building.GetComponent<ConnectsToRoad>();
				if (roadConnector != null)
				{
					if (roadConnector.FullRoadConnection)
					{
						roadConnection = true;
					}
					else if (roadConnector.IsRoadConnected((HexCoordinate.Direction)i))
					{
						buildingConnection = true;
					}
					else
					{
						// Registration can fail, and then no building piece is drawn on that side.
						buildingConnection = roadConnector.TryRegisterRoad((HexCoordinate.Direction)i);
					}
				}
			}
			SetBuildingConnection((HexCoordinate.Direction)i, buildingConnection);
			SetRoadConnection((HexCoordinate.Direction)i, roadConnection);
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
		// With this side off, the bare piece shows only if all six road pieces are off.
		bool noRoadConnection = true;
		for (int i = 0; i < 6; i++)
		{
			if (_roadConnectionSprites[i].enabled)
			{
				noRoadConnection = false;
				break;
			}
		}
		_noConnectionSprite.enabled = noRoadConnection;
	}

	private void SetBuildingConnection(HexCoordinate.Direction direction, bool connection)
	{
		_buildingConnectionSprites[(int)direction].enabled = connection;
	}

	/// <summary>
	/// Runs only while Game.Exists and a parent Building was found. It deregisters by the same
	/// direction index used for registration.
	/// </summary>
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
					ConnectsToRoad roadConnector = tileAtPosition.Building.GetComponent<ConnectsToRoad>();
					if (roadConnector != null)
					{
						roadConnector.DeregisterRoad((HexCoordinate.Direction)i);
					}
				}
			}
		}
	}
}
