/*
 * Keeps an ambience loop running and plays music pieces with a silent gap between them. It picks
 * the crumbling bank when under 120 seconds of stability remain, the windswept bank when under a
 * quarter remains, and the daytime bank otherwise. SkipToNextSegment and EndCurrentSegment only
 * set flags, which Update acts on and clears in its next playing frame.
 */
using UnityEngine;

public class MusicManager : SingletonBehaviour<MusicManager> {
	public const string MUSIC_TAG = "AudioMusic";

	[SerializeField]
	private bool _isPlaying;
	[SerializeField]
	private SoundBank _musicDaytimeBank;
	[SerializeField]
	private SoundBank _musicWindsweptBank;
	[SerializeField]
	private SoundBank _musicCrumblingBank;
	[SerializeField]
	private SoundBank _ambienceBank;


	[SerializeField]
	private int _secondsBetweenJaunts;
	[SerializeField]
	private float _ambientVolumeReductionDuringJaunt = 0.25f;

	private SoundInstance _musicInstance;
	private SoundInstance _ambienceInstance;

	private bool _currentlyJaunting;
	private bool _skipSegment;
	private bool _endSegment;
	private bool _wasCrumbling;

	private Duration _silenceTimer;


	void Start() {
		_currentlyJaunting = false;
		// The timer is created already finished, so the first gap check passes at once.
		_silenceTimer = new Duration(0, isFinished:true);
	}

	void Update() {
		if (_isPlaying) {
			if (_ambienceInstance == null || !_ambienceInstance.IsPlaying) {
				_ambienceInstance = SoundManager.Instance.PlayBank2D(_ambienceBank, tag:MUSIC_TAG);
				_ambienceInstance.SetBeginningFade(3f);
				_ambienceInstance.SetEndFade(3f);
			}
			if (_musicInstance != null && _musicInstance.IsPlaying) {
				// Ambience dips toward 1 minus the reduction and comes back up as the piece plays;
				// with the default 0.25 it eases toward 0.75.
				_ambienceInstance.SetVolume(Easing.EaseThereAndBack(1, 1 - _ambientVolumeReductionDuringJaunt, _musicInstance.ProportionPlayed, EasingType.ExponentialOut));
			}

			bool winding = false;
			bool crumbling = false;
			if (MonolithManager.HasInstance) {
				if (MonolithManager.Instance.StabilityProportionRemaining < 0.25f) {
					winding = true;
				}
				if (MonolithManager.Instance.StabilityTimeRemaining < 120f) {
					crumbling = true;
					winding = false;
					// Entering the crumbling state cuts the current piece so the crumbling bank
					// starts next frame without a silent gap. Leaving the state ends the piece so
					// the normal gap follows.
					if (!_wasCrumbling) {
						SkipToNextSegment();
					}
				}
				else if (_wasCrumbling) {
					EndCurrentSegment();
				}
			}

			//null check like this because sometimes the music doesn't start playing until a bit after the instance is created.
			if (_musicInstance == null ||
				(!_musicInstance.IsPlaying && _silenceTimer.HasElapsed && !_currentlyJaunting)) {

				if (crumbling) {
					_musicInstance = SoundManager.Instance.PlayBank2D(_musicCrumblingBank, tag:MUSIC_TAG);
				}
				else if (winding) {
					_musicInstance = SoundManager.Instance.PlayBank2D(_musicWindsweptBank, tag:MUSIC_TAG);
				}
				else {
					_musicInstance = SoundManager.Instance.PlayBank2D(_musicDaytimeBank, tag:MUSIC_TAG);
				}

				_currentlyJaunting = true;
			}
			else if (!_musicInstance.IsPlaying && _currentlyJaunting) {
				_currentlyJaunting = false;
				// While crumbling, the gap timer isn't reset, so the next crumbling piece starts
				// at once.
				if (!crumbling) {
					_silenceTimer.Set(_secondsBetweenJaunts);
					_silenceTimer.Reset();
				}
			}

			if (_skipSegment || _endSegment) {
				if (_musicInstance != null && _musicInstance.IsPlaying) {
					_musicInstance.Stop();
				}
				if (_skipSegment) {
					// Setting the gap to zero and leaving the jaunt flag on lets the next frame
					// close the stopped jaunt and, while crumbling, start the next piece straight
					// away.
					_silenceTimer.Set(0f);
					_currentlyJaunting = true;
				}
			}
			_endSegment = false;
			_skipSegment = false;
		}

		// Updated even when not playing, so the crumbling edge checks always compare against the
		// latest state.
		_wasCrumbling = MonolithManager.HasInstance && MonolithManager.Instance.StabilityTimeRemaining < 120f;
	}

	public void SkipToNextSegment() {
		_skipSegment = true;
	}

	public void EndCurrentSegment() {
		_endSegment = true;
	}

	public override void OnDestroy() {
		// Instances go back to the pool only if they aren't there already.
		if (_musicInstance != null && !_musicInstance.IsPooled) {
			_musicInstance.ReturnToPool();
		}
		if (_ambienceInstance != null && !_ambienceInstance.IsPooled) {
			_ambienceInstance.ReturnToPool();
		}
		base.OnDestroy();
	}
}
