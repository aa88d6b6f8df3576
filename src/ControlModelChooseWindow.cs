/*
 * Lets the player pick a control mode and stores it in PlayerPrefs under "OperationModle". At
 * start-up that saved value is copied into UserData.operationModle.
 */
using UnityEngine;

/// <summary>
/// 控制模式选择界面
/// </summary>
public class ControlModelChooseWindow : UIWindowBase
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public void Button_SimpleMode()
    {
        DataLogManager.GetInstence().Event("控制简易");
        AudioManager.Instance.PlaySFX("button");
        // Both buttons save the enum's integer value, the same form SetOperationModleFromSave
        // casts back.
        UserData.operationModle = OperationModle.Common;
        PlayerPrefs.SetInt("OperationModle", (int)UserData.operationModle);
        UIManager.Instance.HideWindow(this);
    }
    public void Button_NormalMode()
    {
        DataLogManager.GetInstence().Event("控制进阶");
        AudioManager.Instance.PlaySFX("button");
        UserData.operationModle = OperationModle.normal;
        PlayerPrefs.SetInt("OperationModle", (int)UserData.operationModle);
        UIManager.Instance.HideWindow(this);
    }

    private static void SetOperationModleFromSave()
    {
        int operationModlePlayerPrefsValue = PlayerPrefs.GetInt("OperationModle", -1);
        if (operationModlePlayerPrefsValue == -1)
        {
            operationModlePlayerPrefsValue = 0;
        }
        UserData.operationModle = (OperationModle)operationModlePlayerPrefsValue;
    }
    
    /// <summary>
    /// A stored -1 means no choice was ever saved, so the window opens. The saved value is then
    /// applied at once, with -1 read as 0, so (OperationModle)0 holds until a button is pressed.
    /// </summary>
    public static void CheckIsOpenControlModelChooseWindow()
    {
        int operationModlePlayerPrefsValue = PlayerPrefs.GetInt("OperationModle", -1);
        if (operationModlePlayerPrefsValue == -1)
        {
            UIManager.Instance.OpenWindow<ControlModelChooseWindow>();
        }
        SetOperationModleFromSave();
    }
}
