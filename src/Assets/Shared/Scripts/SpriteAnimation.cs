/*
 * Serializable list of sprite frames keyed by normalized time, mapping a time from 0 to 1 to the
 * frame whose interval contains it.
 */
using UnityEngine;

[System.Serializable]
public class SpriteAnimation
{
    [SerializeField]
    private Frame[] _frames;

    public int NumFrames { get { return _frames.Length; } }

    public bool HasFrames { get { return _frames.Length > 0; } }

    public Sprite GetSprite(float time)
    {
        time = Mathf.Clamp01(time);
        // Frames must be in ascending time order, and at least one frame must exist for the
        // fallback. With frames at 0 and 0.5, time 0.3 gives the first frame, and time 0.7 falls
        // through to the last.
        for (int i = 0; i < _frames.Length - 1; i++)
        {
            if (time >= _frames[i].Time && time < _frames[i + 1].Time)
                return _frames[i].Sprite;
        }

        return _frames[_frames.Length - 1].Sprite;
    }

    [System.Serializable]
    public class Frame
    {
        [SerializeField]
        private Sprite _sprite;

        [SerializeField]
        [Clamp(1.0f)]
        private float _time;

        public float Time { get { return _time; } }
        public Sprite Sprite { get { return _sprite; } }
    }
}
