/*
 * Shows a line of text, then hides itself durationToClose seconds after its show has ended, using
 * SetTimeout.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShowTitleWindow : UIWindowBase {

	public Text content_Text;

	private float durationToClose;

	public void Initialize(float durationToClose,string content)
	{
		this.durationToClose = durationToClose;
		this.content_Text.text = content;
		Debug.Log ("ShowTitleWindow-----------------------------");
	}
	protected override void OnShowWindowEnd ()
	{
		SetTimeout.add (durationToClose, delegate {
			UIManager.Instance.HideWindow(this,null,false);
		});
	}

}
