using System;
using UnityEngine;

// Metadata about a save to be shown in save select sceen - this could be used for some kind of statistics stuff too I guess
public struct SaveMetadata : ISavable {
	[SaveField]
	private int _saveFormatVersion;
	[SaveField]
	private DateTime _saveTime;
	[SaveField]
	private float _playDuration;
	[SaveField]
	private int _numTiles;
	[SaveField]
	private int _numConnectedMonoliths;

	public float PlayDuration {
		get { return _playDuration; }
	}

	public DateTime SaveTime {
		get { return _saveTime; }
	}

	public int FormatVersion {
		get { return _saveFormatVersion; }
	}

	public int NumTiles {
		get { return _numTiles; }
	}

	public int NumConnectedMonoliths {
		get { return _numConnectedMonoliths; }
	}

	public static SaveMetadata TakeSnapshot() {
		// Reads Player, MonolithManager, TileManager and BuildInfo, so all of them must exist when
		// a snapshot is taken. The save time is local time from DateTime.Now.
		return new SaveMetadata {
			_saveTime = DateTime.Now,
			_playDuration = Player.Instance.PlayDuration,
			_saveFormatVersion = ScriptableObjectSingleton<BuildInfo>.Instance.SaveFormatVersion,
			_numConnectedMonoliths = MonolithManager.Instance.NumMonolithsActivated,
			_numTiles = TileManager.Instance.NumTiles
		};
	}

	public override string ToString() {
		return "Save Format Version: " + _saveFormatVersion + "\nSave Time: " + _saveTime;
	}
}
