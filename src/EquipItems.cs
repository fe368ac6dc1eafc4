/*
 * Runs once at start: each listed ID is looked up in the item database, and every ID that resolves
 * becomes a game item with a random quality and a level in the base item's range. The item is then
 * equipped, and the component removes itself.
 */
using UnityEngine;

/// <summary>
/// This script simulates player inventory by equipping some random items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int rarityCount = 12;
			
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);
					// The integer form of Random.Range excludes its upper bound, so the quality is
					// cast from values 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, rarityCount);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		Destroy(this);
	}
}
