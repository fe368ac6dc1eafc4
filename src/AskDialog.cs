using UnityEngine;

/// <summary>
/// A yes/no question. The Yes answer turns on the option the dialog was opened for; either
/// answer hides it.
/// </summary>
public class AskDialog : MonoBehaviour {
	public static AskDialog Instance;
	
	public GameObject Dialog;
	public UILabel DialogText;
	
	private int dialogType = -1;
	
	void Awake() {
		Instance = this;
	}
	
	public void ShowDialog(string text, int type) {
		dialogType = type;
		DialogText.text = text;
		Dialog.SetActive(true);
	}
	
	public void Yes() {
		Persistent.self.AskDialogOptionSelected(dialogType, true);
		Dialog.SetActive(false);
	}
	
	public void No() {
		Dialog.SetActive(false);
	}
}
