// Stands in for the UI package's widgets (base widget, label, sprite) and its slider.
// Nothing is drawn: they only keep what the game sets on them.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
}

public class UILabel : UIWidget {
	public string text = "";
	public bool applyGradient;
}

public class UISprite : UIWidget {
	public string spriteName;

	// No anchors or layout here: the widget keeps its place.
	public void ResetAndUpdateAnchors() {
	}
}

public class UISlider : MonoBehaviour {
	float mValue;

	public float value {
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
