// Stand-in for the Unity engine: UnityEngine.Canvas, CanvasGroup and Animator (state only).
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] private float _alpha = 1f;

		public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
	}

	public class Animator : Behaviour
	{
	}
}
