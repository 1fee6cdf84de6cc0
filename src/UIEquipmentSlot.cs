using UnityEngine;

/// <summary>
/// Inventory slot specifically designed to link to the Hero's equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// With no equipment set, the slot reads as empty and Replace hands back the offered item
	/// unchanged.
	/// </summary>
	protected override InvGameItem observedItem { get { return (equipment != null ? equipment.GetItem(slot) : null); } }

	protected override InvGameItem Replace (InvGameItem item)
	{
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
