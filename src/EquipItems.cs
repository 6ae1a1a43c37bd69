using System;
using UnityEngine;

// This script attaches all specified items to the specified equipment
[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// With no IDs nothing is equipped, but the script is still destroyed.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Quality is drawn from 0 to 11; Range excludes the upper bound.
			int qualityLevels = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int idToEquip = itemIDs[i];
				// Unknown IDs are logged and skipped.
				InvBaseItem bi = InvDatabase.FindByID(idToEquip);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(idToEquip, bi);
					item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityLevels);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + idToEquip);
			}
		}

		// Destroy this script as it's only used once, saving CPU time
		Destroy(this);
	}
}
