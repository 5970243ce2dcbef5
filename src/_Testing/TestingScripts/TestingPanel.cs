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
		BackgroundLayer bkLayer = SingletonBehaviour<GameCamera>.Instance.GetComponentInChildren<BackgroundLayer>();

		bkLayer.ZoomModifier = float.Parse(_zoomInput.text);


	}


    public void setParalaxFactor()
    {
        BackgroundLayer bkLayer = SingletonBehaviour<GameCamera>.Instance.GetComponentInChildren<BackgroundLayer>();

        bkLayer.ParallaxModifier = float.Parse(_paralaxInput.text);


    }
}
