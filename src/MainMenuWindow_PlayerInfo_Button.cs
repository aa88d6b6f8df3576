/*
 * Makes a button act as a two-state switch: each click flips between a pressed state, which hides
 * one list of objects and shows the other, and a normal state that does the reverse. The normal
 * state also hides the ranking window and, when isButton_playerInfo is set, turns the main menu
 * logo back on. The sprite helper is clicked or reset alongside. MainMenuWindow calls Reset from
 * Initialize and OnClick from its back button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MainMenuWindow_PlayerInfo_Button : MonoBehaviour
{
	public UIButtonSwitchSprite uibss;
	Button Button_playerInfo;
	bool isPress;
	MainMenuWindow mainWin;
	
	//按下的时候需要隐藏的元素
	public List<GameObject> hindeInPress = new List<GameObject>();

	//按下的时候要显示的元素
	public List<GameObject> showInPress = new List<GameObject>();

	public bool isButton_playerInfo = true;

	void Start()
	{
		// Looked up once in Start; if the window is not in the cache, NormalState skips the logo
		// step.
		mainWin = UIManager.Instance.GetUIWindowInCache<MainMenuWindow>();
		Button_playerInfo = GetComponent<Button>();
		Button_playerInfo.onClick.AddListener(OnClick);
		isPress = false;
		NormalState();
	}
	
	public void OnClick()
	{
		if (!isPress)
		{
			PressState();
			isPress = true;
		}else
		{
			isPress = false;
			NormalState();
		}
		uibss.OnClick();
	}

	public void Reset()
	{
		isPress = false;
		NormalState();
		uibss.Reset();
	}

	public void NormalState()
	{
		if (isButton_playerInfo)
		{
			if (mainWin)
				mainWin.SetLogoAndInfosIsActive(true);
		}
		UIManager.Instance.HideWindow("RankingListWindow");
		SetObjsActive(true, hindeInPress);
		SetObjsActive(false, showInPress);
	}

	public void PressState()
	{
		SetObjsActive(false, hindeInPress);
		SetObjsActive(true, showInPress);
	}

	private void SetObjsActive(bool active, List<GameObject> objlists)
	{
		for (int i = 0; i < objlists.Count; i++)
		{
			objlists[i].SetActive(active);
		}
	}
}
