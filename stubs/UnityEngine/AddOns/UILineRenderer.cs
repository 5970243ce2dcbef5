// Stand-in for the Unity UI Extensions add-on: UnityEngine.UI.Extensions.UIPrimitiveBase and UILineRenderer (keeps its points, draws nothing).
namespace UnityEngine.UI.Extensions
{
	public class UIPrimitiveBase : MaskableGraphic
	{
	}

	public class UILineRenderer : UIPrimitiveBase
	{
		[SerializeField] private Vector2[] _points;

		public Vector2[] Points { get { return _points; } set { _points = value; } }
	}
}
