// Stands in for UnityEngine.UI.Image: holds its sprite; nothing is laid out or drawn.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite;

		public void SetNativeSize()
		{
		}
	}
}
