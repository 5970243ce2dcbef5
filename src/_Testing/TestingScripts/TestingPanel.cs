/*
 * Debug panel that reads numbers from two input fields and writes them to the BackgroundLayer
 * under the game camera as zoom and parallax modifiers.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class TestingPanel : MonoBehaviour
{
	[SerializeField]
	InputField _zoomInput;
    [SerializeField]
    InputField _paralaxInput;

    void Start ()
	{
		
	}

	void Update ()
	{
		
	}

	public void setZoomFactor ()
	{
		// The layer is searched for on every call, taking the first BackgroundLayer among the
		// camera's children.
		BackgroundLayer bkLayer = SingletonBehaviour<GameCamera>.Instance.GetComponentInChildren<BackgroundLayer>();

		float zoom;
		// Parsing uses the invariant culture, so "1.5" is read the same in every locale; text that
		// fails to parse leaves the modifier unchanged.
		if (float.TryParse(_zoomInput.text, NumberStyles.Float, CultureInfo.InvariantCulture, out zoom))
			bkLayer.ZoomModifier = zoom;


	}


    public void setParalaxFactor()
    {
        BackgroundLayer bkLayer = SingletonBehaviour<GameCamera>.Instance.GetComponentInChildren<BackgroundLayer>();

        float parallax;
        // Same parsing as the zoom field, so only valid numbers change the parallax modifier.
        if (float.TryParse(_paralaxInput.text, NumberStyles.Float, CultureInfo.InvariantCulture, out parallax))
            bkLayer.ParallaxModifier = parallax;


    }
}
