/*
 * Highlights the indicator sprite for the page GenericScroll shows, recolouring only when
 * menuPosition changes.
 */
using UnityEngine;

public class GenericScrollIndicator : MonoBehaviour {

	public GenericScroll genericScroll;
	public GameObject[] indicators;

	public Color normalColor;
	public Color selectedColor;

	int indicatorSelected;

	void Awake() {
		foreach (GameObject o in indicators) {
			setColor(o, normalColor);
		}
		// indicatorSelected starts at 0, so the first indicator is lit until Update sees another
		// page; indicators needs an entry for every menu position.
		setColor(indicators[indicatorSelected], selectedColor);
	}

	void Update () {
		if(genericScroll.menuPosition != indicatorSelected) {
			setColor(indicators[indicatorSelected], normalColor);
			indicatorSelected = genericScroll.menuPosition;
			setColor(indicators[indicatorSelected], selectedColor);
		}
	}

	private void setColor(GameObject o, Color color) {
		o.GetComponent<SpriteRenderer>().color = color;
	}
}
