/*
 * windowCache holds one instance per window class name, created from its prefab under this object.
 * showList holds the shown windows bottom to top, and ShowInTop keeps the sibling order matching
 * it. opening tracks the 0.1 s task before each newly shown window's end callback, and hiding
 * counts hides in progress; IsHaveWindowChanging reports either. Window callbacks may hide or open
 * windows from inside these calls, so each step rechecks isHide after calling out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens, caches, orders and hides the windows (views Resources/UI/&lt;WindowName&gt;) under this object (the UI root);
/// runs OnUpdate of the shown windows and sends the back key to the top window.
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
	/// <summary>Windows the back key passes to the window below: transient toasts that take no input, and the ranking
	/// list, which MainMenuWindow's back closes.</summary>
	private static readonly HashSet<string> BackKeyIgnored = new HashSet<string> { "SmallHintWindow", "ShowTitleWindow", "RankingListWindow" };

	private readonly Dictionary<string, UIWindowBase> windowCache = new Dictionary<string, UIWindowBase>();
	private readonly List<UIWindowBase> showList = new List<UIWindowBase>(); // bottom first
	private readonly Dictionary<UIWindowBase, FrameworkRunner.Task> opening = new Dictionary<UIWindowBase, FrameworkRunner.Task>();
	private int hiding;

	/// <summary>Shows the window on top, Initialize, the callback, then (newly shown) OnShowWindow and after 0.1 s OnShowWindowEnd.</summary>
	public void OpenWindow<T>(CallBack<UIWindowBase> callBack = null) where T : UIWindowBase
	{
		// LoadWindow returns the cached instance, or a new one that starts hidden. When no prefab
		// exists it returns null, and nothing happens.
		UIWindowBase window = LoadWindow(typeof(T));
		if (window == null) return;
		// A window that is already shown moves to the top and runs Initialize again, but it does
		// not get OnShowWindow a second time.
		bool wasShown = !window.isHide;
		window.isHide = false;
		window.gameObject.SetActive(true);
		window.windowRoot.SetActive(true);
		ShowInTop(window);
		window.Initialize();
		callBack?.Invoke(window);
		// If Initialize or the callback hid the window, its show events are skipped.
		if (wasShown || window.isHide) return;
		window.CallShowWindow();
		if (window.isHide) return;
		// The task is stored so HideWindow can cancel it. The window may be destroyed before the
		// task fires, hence the null check.
		opening[window] = FrameworkRunner.Add(0.1f, null, () =>
		{
			opening.Remove(window);
			if (window != null && !window.isHide) window.CallShowWindowEnd();
		}, window);
	}

	public void HideWindow(string windowName, CallBack callBack = null, bool isPlayAnim = true)
	{
		windowCache.TryGetValue(windowName, out UIWindowBase window);
		HideWindow(window, callBack, isPlayAnim);
	}

	public void HideWindow(UIWindowBase window, CallBack callBack = null, bool isPlayAnim = true)
	{
		if (window != null && !window.isHide)
		{
			// The counter is lowered in finally, so an exception from the window's hide code still
			// ends the change.
			hiding++;
			try
			{
				if (opening.TryGetValue(window, out FrameworkRunner.Task task)) task.Kill();
				opening.Remove(window);
				window.isHide = true;
				showList.Remove(window);
				window.CallHideWindow();
				// If CallHideWindow reopened the window, so that isHide is false again, the window
				// stays active.
				if (window.isHide) window.gameObject.SetActive(false);
			}
			finally { hiding--; }
		}
		// The callback runs even when the window was null or already hidden.
		callBack?.Invoke();
	}

	public void DestroyWindow(UIWindowBase window, CallBack callBack = null)
	{
		if (window != null)
		{
			if (!window.isHide) HideWindow(window);
			string name = window.GetType().Name;
			// The cache entry is removed only when it is this same instance, so destroying a stray
			// copy keeps the cached one.
			if (windowCache.TryGetValue(name, out UIWindowBase cached) && cached == window) windowCache.Remove(name);
			Destroy(window.gameObject);
		}
		callBack?.Invoke();
	}

	public void HideAllWindow(CallBack callBack = null)
	{
		// Windows are hidden from the top down. The bounds check is needed because hiding one
		// window can hide others and shorten the list.
		for (int i = showList.Count - 1; i >= 0; i--)
			if (i < showList.Count) HideWindow(showList[i]);
		callBack?.Invoke();
	}

	public T GetUIWindowInCache<T>() where T : UIWindowBase
	{
		windowCache.TryGetValue(typeof(T).Name, out UIWindowBase window);
		// A destroyed cached window compares equal to null, so it returns null.
		return window != null ? window as T : null;
	}

	/// <summary>Names of the shown windows, top first.</summary>
	public string[] GetAllShowWindowInCache()
	{
		Prune();
		string[] names = new string[showList.Count];
		// The list is reversed: for example, showList [MainMenuWindow, ShopWindow] gives
		// ["ShopWindow", "MainMenuWindow"].
		for (int i = 0; i < showList.Count; i++) names[i] = showList[showList.Count - 1 - i].GetType().Name;
		return names;
	}

	public bool IsHaveWindowChanging() => opening.Count > 0 || hiding > 0;

	public void ShowInTop(UIWindowBase window)
	{
		if (window == null || window.isHide) return;
		showList.Remove(window);
		showList.Add(window);
		window.transform.SetAsLastSibling();
	}

	void Update()
	{
		Prune();
		// The loop runs over a copy because OnUpdate may open or hide windows.
		foreach (UIWindowBase window in showList.ToArray())
			if (window != null && !window.isHide) window.CallUpdate();
		if (!Input.GetKeyDown(KeyCode.Escape)) return;
		// The back key goes to the highest window not in the ignore set. For example, with
		// SmallHintWindow over MainMenuWindow, MainMenuWindow gets Button_Exit.
		UIWindowBase top = showList.FindLast(w => !BackKeyIgnored.Contains(w.GetType().Name));
		if (top != null) top.Button_Exit();
	}

	private UIWindowBase LoadWindow(Type type)
	{
		// A cached window that was destroyed falls through, is loaded again and replaces the cache
		// entry.
		if (windowCache.TryGetValue(type.Name, out UIWindowBase window) && window != null) return window;
		GameObject prefab = Resources.Load<GameObject>("UI/" + type.Name);
		if (prefab == null)
		{
			Debug.LogError("UIManager: no view UI/" + type.Name);
			return null;
		}
		GameObject go = Instantiate(prefab, transform);
		go.name = type.Name;
		window = (UIWindowBase)go.GetComponent(type);
		// If the prefab lacks the window component, the component is added.
		if (window == null) window = (UIWindowBase)go.AddComponent(type);
		// New windows start hidden, so OpenWindow treats them as newly shown.
		window.isHide = true;
		if (window.windowRoot == null) window.windowRoot = go;
		windowCache[type.Name] = window;
		return window;
	}

	private void Prune()
	{
		showList.RemoveAll(w => w == null);
		// The keys are copied first because removing entries while enumerating the dictionary
		// would throw.
		foreach (UIWindowBase w in new List<UIWindowBase>(opening.Keys))
			if (w == null) opening.Remove(w);
	}
}
