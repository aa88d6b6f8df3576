using UnityEngine;

/// <summary>Base of every window that UIManager opens: the life-cycle hooks and the window's root.</summary>
public class UIWindowBase : MonoBehaviour
{
	/// <summary>The shown part: the view's child "windowRoot" if it has one, else the window's own GameObject.</summary>
	[HideInInspector]
	public GameObject windowRoot;
	[HideInInspector]
	public bool isHide = true;

	void Awake()
	{
		if (windowRoot == null)
		{
			Transform root = transform.Find("windowRoot");
			windowRoot = root != null ? root.gameObject : gameObject;
		}
		OnAwake();
	}

	protected virtual void OnAwake() { }

	/// <summary>Called each time the window opens, before the opener's callback.</summary>
	public virtual void Initialize() { }

	protected virtual void OnShowWindow() { }

	protected virtual void OnShowWindowEnd() { }

	protected virtual void OnHideWindow() { }

	protected virtual void OnUpdate() { }

	public virtual void Button_Exit() { }

	public void ShowInTop() => UIManager.Instance.ShowInTop(this);

	internal void CallShowWindow() => OnShowWindow();
	internal void CallShowWindowEnd() => OnShowWindowEnd();
	internal void CallHideWindow() => OnHideWindow();
	internal void CallUpdate() => OnUpdate();
}
