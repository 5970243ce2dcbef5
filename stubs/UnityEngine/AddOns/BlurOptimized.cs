// Stand-in for the Unity Standard Assets image effects add-on: PostEffectsBase and BlurOptimized (settings only, nothing is blurred).
namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : UnityEngine.MonoBehaviour
	{
	}

	public class BlurOptimized : PostEffectsBase
	{
		public float blurSize = 3f;
	}
}
