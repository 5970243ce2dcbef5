/*
 * Keeps one list of overlay regions for each OverlayLayer value and draws them all on Render,
 * layers in ascending enum index and regions in insertion order within a layer. The lists are
 * created in Awake, so AddOverlay and the clear methods need Awake to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class OverlayRenderer : MonoBehaviour
{
    private List<OverlayRegion>[] _visibleOverlays = new List<OverlayRegion>[EnumUtils.GetCount<OverlayLayer>()];

    private void Awake()
    {
        for (int i = 0; i < _visibleOverlays.Length; ++i)
        {
            _visibleOverlays[i] = new List<OverlayRegion>();
        }
    }

    public void Render()
    {
        for (int i = 0; i < _visibleOverlays.Length; ++i)
        {
            for (int j = 0; j < _visibleOverlays[i].Count; ++j)
            {
                _visibleOverlays[i][j].Render();
            }
        }
    }

    public void AddOverlay(OverlayRegion overlayRegion, OverlayLayer layer)
    {
        _visibleOverlays[(int)layer].Add(overlayRegion);
    }

    public void ClearAllOverlays()
    {
        for (int i = 0; i < _visibleOverlays.Length; ++i)
        {
            _visibleOverlays[i].Clear();
        }
    }

    public void ClearLayer(OverlayLayer layer)
    {
        _visibleOverlays[(int)layer].Clear();
    }
}
