// Stands in for UnityEngine.UI.ScrollRect: holds its vertical scroll position from 0 (bottom) to 1 (top).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public float verticalNormalizedPosition { get; set; }
	}
}
