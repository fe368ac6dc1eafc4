// Stands in for the UI package's example inventory: item templates, rolled items, item databases
// and an equipment holder.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem {
	public int id;
	public string name;
	public int minItemLevel;
	public int maxItemLevel;
}

public class InvGameItem {
	public enum Quality {
		Broken, Cursed, Damaged, Worn, Sturdy, Polished,
		Improved, Crafted, Superior, Enchanted, Epic, Legendary
	}

	public int id;
	public Quality quality;
	public int itemLevel;
	public InvBaseItem baseItem;

	public InvGameItem(int id, InvBaseItem baseItem) {
		this.id = id;
		this.baseItem = baseItem;
	}
}

public class InvDatabase : MonoBehaviour {
	static List<InvDatabase> loaded = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable() {
		loaded.Add(this);
	}

	void OnDisable() {
		loaded.Remove(this);
	}

	// Searches every enabled database; null when none has the id. Databases destroyed without
	// OnDisable (Host.Reset) are dropped.
	public static InvBaseItem FindByID(int id) {
		for (int i = 0; i < loaded.Count; i++) {
			if (!loaded[i]) { loaded.RemoveAt(i--); continue; }
			List<InvBaseItem> list = loaded[i].items;
			for (int j = 0; j < list.Count; j++)
				if (list[j] != null && list[j].id == id) return list[j];
		}
		return null;
	}
}

public class InvEquipment : MonoBehaviour {
	public List<InvGameItem> equippedItems = new List<InvGameItem>();

	// One item per base item: a second one replaces the first, which is returned.
	public InvGameItem Equip(InvGameItem item) {
		for (int i = 0; i < equippedItems.Count; i++) {
			if (equippedItems[i].baseItem == item.baseItem) {
				InvGameItem old = equippedItems[i];
				equippedItems[i] = item;
				return old;
			}
		}
		equippedItems.Add(item);
		return null;
	}
}
