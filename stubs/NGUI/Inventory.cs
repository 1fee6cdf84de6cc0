// A small replacement for the NGUI example inventory (not NGUI's code): item templates in databases,
// items made from them, equipment that shows an item's model on its attachment points, storage, and
// slots that show an item and swap it with the one the player carries.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Head }

	public int id;
	public string name;
	public Slot slot;
	public int minItemLevel = 1, maxItemLevel = 50;
	public GameObject attachment;
}

public class InvGameItem
{
	/// <summary>Twelve grades, from the worst to the best.</summary>
	public enum Quality { Ruined, Cracked, Dull, Rough, Plain, Sound, Fine, Keen, Bright, Rare, Heroic, Mythic }

	public InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem template)
	{
		baseItem = template;
	}

	public string name { get { return quality + " " + baseItem.name; } }
}

public class InvDatabase : MonoBehaviour
{
	public List<InvBaseItem> items = new List<InvBaseItem>();

	static List<InvDatabase> databases = new List<InvDatabase>();

	void Awake() { databases.Add(this); }

	/// <summary>The databases that are still there, in the order they woke.</summary>
	public static InvDatabase[] list
	{
		get
		{
			databases.RemoveAll(d => d == null);
			return databases.ToArray();
		}
	}

	public static InvBaseItem FindByID(int id)
	{
		return list.SelectMany(d => d.items).FirstOrDefault(i => i.id == id);
	}
}

/// <summary>One item per slot; the item's model goes to the attachment points of its slot.</summary>
public class InvEquipment : MonoBehaviour
{
	Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	/// <summary>Puts the item in the slot and hands back the one it held; an item of another slot is handed back.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		InvGameItem previous = GetItem(slot);
		equipped[slot] = item;
		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>())
			if (point.slot == slot) point.Attach(item != null ? item.baseItem.attachment : null);
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return equipped.TryGetValue(slot, out item) ? item : null;
	}
}

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	List<InvGameItem> items = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot < items.Count ? items[slot] : null; }

	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot >= maxItemCount) return item;
		while (items.Count <= slot) items.Add(null);
		InvGameItem previous = items[slot];
		items[slot] = item;
		return previous;
	}
}

/// <summary>Shows the name of the item it observes; a click swaps it with the item the player carries.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
	public static InvGameItem carried;
	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void Update()
	{
		InvGameItem item = observedItem;
		label.text = item != null ? item.name : "";
	}

	void OnClick() { carried = Replace(carried); }
}
