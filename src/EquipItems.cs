/*
 * Equips each listed item ID on this object's InvEquipment once at startup, adding that component
 * if it is absent, with random quality and level, then removes the script.
 */
using UnityEngine;

/// <summary>
/// Example script showing how items are handled.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var equip = GetComponent<InvEquipment>();
			if (equip == null) equip = gameObject.AddComponent<InvEquipment>();
			var maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				var template = InvDatabase.FindByID(id);

				if (template != null)
				{
					InvGameItem item = new InvGameItem(id, template);

					// The integer overload of Random.Range excludes its upper bound, so the cast
					// quality runs from 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

					// Non-deterministic -- will be different every time
					item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);
					equip.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// This runs even when itemIDs is empty, so the script is always removed after Start.
		Destroy(this);
	}
}
