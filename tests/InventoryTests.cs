/*
 * Checks the Inventory level by sending clicks and reading slot labels and attachment points from
 * the output. Inventory puts the level load and one frame ahead of each test's commands.
 */
using System.Text.RegularExpressions;
using Xunit;

public class InventoryTests
{
	static string Inventory(params object[] commands)
	{
		var steps = new object[commands.Length + 2];
		steps[0] = "level Inventory";
		steps[1] = "frames 1";
		// CopyTo starts at index 2 so that the two setup steps run first.
		commands.CopyTo(steps, 2);
		return Play.Clean(steps);
	}

	[Fact]
	public void EquipsKnownItemsAndWarnsOfAnUnknownId()
	{
		string output = Inventory("show", "inspect Hero", "inspect Hero/LeftHand");
		Assert.Contains("[1] Can't resolve the item ID of 99", output);
		Assert.Matches(@"text WeaponSlot: \w+ Sword", output);
		Assert.DoesNotContain("EquipItems", output);
		Assert.Contains("children: ShieldModel(Clone)", output);
	}

	[Fact]
	public void ClickEquipsARandomItemOfTheFirstDatabase()
	{
		string clicks = string.Join("\n", System.Linq.Enumerable.Repeat("send OnClick ButtonRandom", 20));
		string output = Inventory(clicks, "inspect Hero/Chest", "inspect Hero/Head");
		Assert.Matches(@"children: (ArmorModel|HelmetModel)\(Clone\)", output);
	}

	[Fact]
	public void TheModelSitsOnTheAttachmentPointOfItsSlot()
	{
		// The first click takes the sword from the weapon slot and the second puts it back. Its
		// model then sits under RightHand, and Chest, the Body slot, has no children.
		string output = Inventory("send OnClick WeaponSlot", "frames 1", "send OnClick WeaponSlot", "frames 1",
			"inspect Hero/RightHand/SwordModel(Clone)", "inspect Hero/RightHand", "inspect Hero/Chest");
		Assert.Contains("SwordModel(Clone) active position (-1.5, 1.0, 0.0)", output);
		Assert.Contains("children: SwordModel(Clone)\n", output);
		Assert.Contains("slot=Body\n[1]   children: \n", output);
	}

	[Fact]
	public void SlotsShowTheirItemAndSwapItWithTheCarriedOne()
	{
		string output = Inventory("send OnClick WeaponSlot", "frames 1", "show", "inspect Hero/RightHand", "send OnClick StorageSlot", "frames 1", "show");
		Assert.Matches(@"text WeaponSlot: \n\[1\] text StorageSlot: \n", output);
		Assert.Contains("slot=Weapon\n[1]   children: \n", output);
		Assert.Matches(@"text WeaponSlot: \n\[1\] text StorageSlot: \w+ Sword\n", output);
	}
}
