// Stand-in for the Unity engine's UI event system (not Unity): pointer handler interfaces and event data; the host delivers the events.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour
	{
		/// <summary>
		/// This is internal here, so game code cannot read it as it can Unity's public
		/// EventSystem.current.
		/// </summary>
		internal static EventSystem current { get; set; }
		void OnEnable() { current = this; }
		void OnDisable() { if (ReferenceEquals(current, this)) current = null; }
	}

	public abstract class AbstractEventData
	{
	}

	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }
		public EventSystem currentEventSystem { get; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}
}
