// Stands in for UnityEngine.UI.ToggleGroup: at most one of its toggles is on.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in FindObjectsOfType(typeof(Toggle)))
			{
				if (other != toggle && other.group == this) other.isOn = false;
			}
		}
	}
}
