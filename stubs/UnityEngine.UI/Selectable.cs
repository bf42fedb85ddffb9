// Stands in for UnityEngine.UI.Selectable and Navigation: a uGUI control's interactable flag and its explicit neighbours.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct Navigation
	{
		public Selectable selectOnUp { get; set; }
		public Selectable selectOnDown { get; set; }
		public Selectable selectOnLeft { get; set; }
		public Selectable selectOnRight { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Navigation navigation;
	}
}
