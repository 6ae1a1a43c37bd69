using UnityEngine;

// Slot that pulls its data from an to Item Storage
[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	/// <summary>
	/// Without storage the slot reads as empty and returns any item unchanged.
	/// </summary>
	protected override InvGameItem observedItem     { get { return (storage != null) ? storage.GetItem(slot) : null; } }
	protected override InvGameItem Replace(InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
