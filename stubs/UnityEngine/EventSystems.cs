// Stand-in for the Unity engine: UnityEngine.EventSystems. The host says which UI object is under the pointer
// (HeadlessHost.PointerOver) and sends the pointer events (HeadlessHost.PointerEnter/PointerExit/PointerClick).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> EnabledSystems = new List<EventSystem>();

		// The first enabled EventSystem, null while none is enabled.
		public static EventSystem current { get { return EnabledSystems.Count > 0 ? EnabledSystems[0] : null; } }

		/// <summary>
		/// This stub ignores eventData.position and any raycasters, and gives at most the one
		/// object the host names. Unity raycasts through every active raycaster and sorts the hits.
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			GameObject over = HeadlessHost.PointerOver;
			if (over != null && over.activeInHierarchy)
			{
				raycastResults.Add(new RaycastResult { gameObject = over });
			}
		}

		private void OnEnable()
		{
			EnabledSystems.Add(this);
		}

		private void OnDisable()
		{
			EnabledSystems.Remove(this);
		}
	}

	public abstract class AbstractEventData
	{
	}

	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public InputButton button { get; set; }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
