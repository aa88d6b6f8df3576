/*
 * Warning dialog that can show download progress and closes on click only when asked to.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 强提示,可点击和不可点击
/// </summary>
public class ShowWaringDialogWindow : UIWindowBase {
    
	public Text contentText;
	public Text progress;
	public bool isCloseWhenClick = true;

	public void Initialize(string content,bool isCloseWhenClick=false)
	{
		Debug.LogWarning ("ShowWaringDialogWindow Initialize");
		contentText.text = content;
		// Defaults to false here, overriding the field's true, so callers must pass true to allow
		// closing.
		this.isCloseWhenClick = isCloseWhenClick;
		progress.gameObject.SetActive (false);
		windowRoot.SetActive (true);
	}
	protected override void OnShowWindow ()
	{
		GlobalEvent.AddEvent (EventEnum.downLoadProgress, ChangeDialogProgress);
	}

	protected override void OnHideWindow ()
	{
		GlobalEvent.RemoveEvent (EventEnum.downLoadProgress, ChangeDialogProgress);
	}

	public void Button_close()
	{
		if (isCloseWhenClick) {
			UIManager.Instance.HideWindow(this, null, false);
		}
	}
	public void ChangeDialogProgress(params object[] pars){
		// The payload must be a boxed float; 0.456 shows as 45% because the product is truncated
		// to an int.
		float progressNumber = (float)pars [0];
		progress.gameObject.SetActive (true);
		progress.text = ((int)(progressNumber * 100.0f)).ToString () + "%";
	}

    private void Update()
    {
        // Calls ShowInTop every frame while the component is enabled.
        ShowInTop();
    }

}
