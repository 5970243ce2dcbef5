/*
 * Holds at most one road connection for a building. TryRegisterRoad claims it for one direction,
 * and DeregisterRoad frees it and, unless the connection is full, refreshes the roads around the
 * building's tile.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class ConnectsToRoad: MonoBehaviour {
   [SerializeField]
   bool _fullRoadConnection;
   bool _isConnected;
   HexCoordinate.Direction _direction;
   int _currentNeighborIndex;
   HexCoordinate _myCoord;

   public bool FullRoadConnection {
      get {
         return _fullRoadConnection;
      }
   }

   void Start() {
      _myCoord = HexCoordinate.FromCartesian(transform.position);
   }

   void Update() {
   }

   public bool IsRoadConnected(HexCoordinate.Direction direction) {
      if (_isConnected && direction == _direction) {
         return true;
      }
      return false;
   }

   /// <summary>
   /// The first caller wins, and later calls fail until DeregisterRoad clears the flag.
   /// </summary>
   public bool TryRegisterRoad(HexCoordinate.Direction direction) {
      if (!_isConnected) {
         _isConnected = true;
         _direction = direction;
         return true;
      }
      return false;
   }

   public void DeregisterRoad(HexCoordinate.Direction direction) {
      // Clears the connection whichever direction is passed.
      _isConnected = false;
      if (!_fullRoadConnection) {
         BuildingManager.Instance.RefreshSurroundingRoads(TileManager.Instance.GetTileAtPosition(_myCoord));
      }
   }

   void OnDestroy() {
      _isConnected = false;
   }
}
