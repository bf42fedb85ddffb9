// Stands in for UnityEngine.EventSystems.EventSystem: the current input event system and its selected object; nothing is drawn, so a UI raycast hits only what the host says is under the pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject { get; private set; }

		protected virtual void OnEnable()
		{
			if (current == null) current = this;
		}

		protected virtual void OnDisable()
		{
			if (current == this) current = null;
		}

		// Selects the object (the host does it for gamepad or keyboard navigation) and sends OnSelect to its active ISelectHandler components.
		public void SetSelectedGameObject(GameObject selected)
		{
			if (currentSelectedGameObject == selected) return;
			currentSelectedGameObject = selected;
			if (selected == null) return;
			BaseEventData eventData = new BaseEventData(this);
			foreach (Component component in selected.GetComponents(typeof(ISelectHandler)))
			{
				Behaviour behaviour = component as Behaviour;
				if (behaviour == null || behaviour.isActiveAndEnabled) ((ISelectHandler)component).OnSelect(eventData);
			}
		}

		// host side: the UI objects under the pointer (none unless the host sets them)
		public List<GameObject> underPointer = new List<GameObject>();

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (GameObject go in underPointer) raycastResults.Add(new RaycastResult { gameObject = go });
		}
	}
}
