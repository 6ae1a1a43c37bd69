/*
 * Checks the inventory scene through the character's equipment component. Each test loads the
 * scene with the host's commands, then reads which item each slot holds and the first child under
 * each attach point, which is the model that was spawned. Equipment and Model look their objects
 * up by name on every call, so they reflect the state after the latest commands.
 */
using UnityEngine;
using Xunit;

public class InventoryTests : GameTest
{
	static InvEquipment Equipment { get { return GameObject.Find("Character").GetComponent<InvEquipment>(); } }

	/// <summary>
	/// Returns the name of the first child of the named transform, or null when nothing is
	/// attached, so tests can compare it with the item name plus the "(Clone)" suffix that Unity
	/// gives an instantiated copy.
	/// </summary>
	static string Model(string point)
	{
		Transform t = GameObject.Find(point).transform;
		return t.childCount == 0 ? null : t.GetChild(0).name;
	}

	[Fact]
	public void EquipItemsEquipsItsKnownIdsAtStartAndRemovesItself()
	{
		// Loading the scene equips the start-up ids it can resolve and logs the one it cannot, id
		// 9.
		string log = Run("scene Inventory");
		Assert.Contains("Can't resolve the item ID of 9", log);
		Assert.Equal("Sword", Equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
		Assert.Equal("SwordModel(Clone)", Model("WeaponPoint"));
		Assert.Null(GameObject.Find("Character").GetComponent<EquipItems>());
	}

	[Fact]
	public void RandomItemClickEquipsAnItemOfTheFirstDatabase()
	{
		Run("scene Inventory");
		InvGameItem[] before = { Equipment.GetItem(InvBaseItem.Slot.Weapon), Equipment.GetItem(InvBaseItem.Slot.Shield), Equipment.GetItem(InvBaseItem.Slot.Head) };
		Run("click btnRandomItem");
		// Finds the slot that the click changed by comparing each slot with the snapshot, falling
		// back to Head when neither Weapon nor Shield differs.
		InvBaseItem.Slot changed = Equipment.GetItem(InvBaseItem.Slot.Weapon) != before[0] ? InvBaseItem.Slot.Weapon
			: Equipment.GetItem(InvBaseItem.Slot.Shield) != before[1] ? InvBaseItem.Slot.Shield : InvBaseItem.Slot.Head;
		InvGameItem item = Equipment.GetItem(changed);
		// Indexing with (int)changed - 1 relies on Weapon, Shield and Head having the values 1, 2
		// and 3, the order of the snapshot array.
		Assert.NotEqual(before[(int)changed - 1], item);
		// The new item's id indexes the first database's items, and that entry must be its base
		// item.
		Assert.Same(InvDatabase.list[0].items[item.id], item.baseItem);
		Assert.Equal(item.baseItem.name + "Model(Clone)", Model(changed + "Point"));
	}

	[Fact]
	public void SlotsSwapTheItemInHandAndRefuseOneMadeForAnotherSlot()
	{
		// The click lifts the stored item into hand, so the storage slot's label becomes empty.
		Run("scene Inventory\nclick StorageSlot1");
		Assert.Equal("", Text("StorageSlot1"));
		// The weapon slot refuses the held item, so the sword stays equipped.
		Run("click WeaponSlot");
		Assert.Equal("Sword", Equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
		Run("click HeadSlot");
		Assert.Equal("Plain Helmet", Text("HeadSlot"));
		Assert.Equal("HelmetModel(Clone)", Model("HeadPoint"));
		// Lifts the sword out of the weapon slot and drops it into the emptied storage slot, which
		// also removes the weapon model.
		Run("click WeaponSlot\nclick StorageSlot1");
		Assert.Null(Equipment.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Null(Model("WeaponPoint"));
		Assert.Contains("Sword", Text("StorageSlot1"));
	}
}
