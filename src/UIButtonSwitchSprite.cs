/*
 * Toggles a button between two images, showing Image_press while isPress is true and Image_normal
 * otherwise. When autoAddButtonListener is true, Start wires OnClick to the sibling Button, which
 * must then exist. Otherwise callers invoke OnClick themselves, and Reset returns the button to
 * its normal state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonSwitchSprite : MonoBehaviour
{
	public UnityEngine.UI.Image Image_normal;

	public UnityEngine.UI.Image Image_press;

	[HideInInspector]
	public bool isPress;

	private UnityEngine.UI.Button Button_self;

	public bool autoAddButtonListener = true;

	private void Start()
	{
		if (this.autoAddButtonListener)
		{
			this.Button_self = base.GetComponent<Button>();
			this.Button_self.onClick.AddListener(delegate
			{
				this.OnClick();
			});
		}
	}

	public void OnClick()
	{
		if (!this.isPress)
		{
			this.isPress = true;
			this.PressState();
		}
		else
		{
			this.isPress = false;
			this.NormalState();
		}
	}

	public void Reset()
	{
		this.isPress = false;
		this.NormalState();
	}

	public void NormalState()
	{
		this.Image_press.gameObject.SetActive(false);
		this.Image_normal.gameObject.SetActive(true);
	}

	public void PressState()
	{
		this.Image_press.gameObject.SetActive(true);
		this.Image_normal.gameObject.SetActive(false);
	}
}
