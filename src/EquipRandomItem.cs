using UnityEngine;

// Clicking this button should equip a random item from the inventory
[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Get the list of items in the database
		var items = InvDatabase.list[0].items;

		// Only the first database is used; if it has no items, nothing is equipped.
		if (items.Count == 0) return;

		// Find a random index
		int qualityLevels = 12;
		int idx = UnityEngine.Random.Range(0, items.Count);

		// Create a new game item
		InvBaseItem ib = items[idx];
		// The list index is passed as the item ID.
		InvGameItem item = new InvGameItem(idx, ib);
		item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityLevels);
		item.itemLevel = NGUITools.RandomRange(ib.minItemLevel, ib.maxItemLevel);

		// Equip this item
		equipment.Equip(item);
	}
}
