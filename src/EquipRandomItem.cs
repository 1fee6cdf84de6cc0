using UnityEngine;

/// <summary>
/// Example script showing how items are handled.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	/// <summary>
	/// Does nothing when no equipment is set or the first database has no items.
	/// </summary>
	void OnClick ()
	{
		if (equipment == null) return;
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		var maxQuality = 12;

		// Pick a random item
		int randomItemID = Random.Range(0, items.Count);
		// The index is taken from [0, Count) because the integer Random.Range excludes Count.
		InvBaseItem template = items[randomItemID];

		// Create an item
		InvGameItem item = new InvGameItem(randomItemID, template);

		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

		// Non-deterministic -- will be different every time
		item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);

		// Equip the item
		equipment.Equip(item);
	}
}
