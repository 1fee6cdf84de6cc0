// Level "Inventory", for the NGUI example scripts: a database of four items, a hero who equips two
// of them and an unknown ID, its attachment points, a random-item button, an equipment slot for the
// weapon and a storage with one slot.
using UnityEngine;

public static partial class Levels
{
	static void Inventory()
	{
		Go("Main Camera").Add<Camera>();
		var database = Go("Database").Add<InvDatabase>();
		InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Head };
		string[] names = { "Sword", "Shield", "Armor", "Helmet" };
		for (int i = 0; i < 4; i++)
		{
			GameObject model = Go(names[i] + "Model");
			model.Add<Renderer>();
			database.items.Add(new InvBaseItem { id = i + 1, name = names[i], slot = slots[i], attachment = Engine.Prefab(model) });
		}
		GameObject hero = Go("Hero");
		var equipment = hero.Add<InvEquipment>();
		hero.Add<EquipItems>(e => e.itemIDs = new[] { 1, 2, 99 });
		string[] points = { "RightHand", "LeftHand", "Chest", "Head" };
		for (int i = 0; i < 4; i++) Go(points[i], hero, i - 1.5f, 1).Add<InvAttachmentPoint>(p => p.slot = slots[i]);
		Go("ButtonRandom").Add<EquipRandomItem>(e => e.equipment = equipment);
		GameObject weapon = Go("WeaponSlot");
		weapon.Add<UIEquipmentSlot>(s => { s.equipment = equipment; s.slot = InvBaseItem.Slot.Weapon; s.label = weapon.Add<UILabel>(); });
		GameObject storage = Go("Storage");
		var items = storage.Add<UIItemStorage>();
		GameObject place = Go("StorageSlot", storage);
		place.Add<UIStorageSlot>(s => { s.storage = items; s.label = place.Add<UILabel>(); });
	}
}
