// Stand-in for the classes of NGUI's inventory example that src/'s inventory scripts use, written
// from their callers: items, the item database, equipment, item storage and the clickable slots.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Head, Body, Hands, Feet }

	public int id16;
	public string name;
	public Slot slot;
	public int minItemLevel = 1, maxItemLevel = 50;
	/// <summary>The prefab that the attachment point of the item's slot shows.</summary>
	public GameObject attachment;
}

public class InvGameItem
{
	public enum Quality { Poor, Worn, Plain, Fine, Sturdy, Keen, Superior, Rare, Masterwork, Heroic, Mythic, Legendary }

	public readonly int id;
	public readonly InvBaseItem baseItem;
	public Quality quality = Quality.Plain;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem) { this.id = id; this.baseItem = baseItem; }

	public string name { get { return quality + " " + baseItem.name; } }
}

public class InvDatabase : MonoBehaviour
{
	/// <summary>The databases of the loaded scenes.</summary>
	public static readonly List<InvDatabase> list = new List<InvDatabase>();
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void Awake() { list.Add(this); }
	void OnDestroy() { list.Remove(this); }

	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
			foreach (InvBaseItem item in db.items)
				if (item.id16 == id) return item;
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	/// <summary>Puts the item into the slot and returns what was there; an item made for another
	/// slot is handed back.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		InvGameItem previous = GetItem(slot);
		items[slot] = item;
		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>())
			if (point.slot == slot) point.Attach(item != null ? item.baseItem.attachment : null);
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { InvGameItem item; return items.TryGetValue(slot, out item) ? item : null; }
}

public class UIItemStorage : MonoBehaviour
{
	public List<InvGameItem> items = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot < items.Count ? items[slot] : null; }

	public InvGameItem Replace(int slot, InvGameItem item)
	{
		while (items.Count <= slot) items.Add(null);
		InvGameItem previous = items[slot];
		items[slot] = item;
		return previous;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>Shows the name of the observed item.</summary>
	public UILabel label;
	static InvGameItem itemInHand;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void Update() { if (label != null) label.text = observedItem != null ? observedItem.name : ""; }

	/// <summary>Swaps the item in hand with the slot's.</summary>
	void OnClick()
	{
		if (itemInHand != null || observedItem != null) itemInHand = Replace(itemInHand);
	}
}
