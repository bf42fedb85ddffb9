using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// On "uGUI/Inventory Canvas/Inventory Bg": hands the gamepad selection back to the inventory's default button
[System.Serializable]
public class InventoryDefaultButton : MonoBehaviour
{
	public Selectable defButton;
	
	public virtual void SetDefButton()
	{
		if(defButton && EventSystem.current)
			EventSystem.current.SetSelectedGameObject(defButton.gameObject);
	}
}
