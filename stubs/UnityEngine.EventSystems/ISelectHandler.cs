// Stands in for UnityEngine.EventSystems.ISelectHandler: a component told when the event system selects its object.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface ISelectHandler : IEventSystemHandler
	{
		void OnSelect(BaseEventData eventData);
	}
}
