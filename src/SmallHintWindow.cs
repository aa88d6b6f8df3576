/*
 * Timed hint popup: while its single item is already running, new hints are dropped; otherwise the
 * item plays an open animation, waits the given seconds, plays a close animation and then hides
 * the window by name.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SmallHintWindow : UIWindowBase {

	public SmallHintItem item;


	public void Initialize(float duration,string content)
	{
		if (item.isRunning == false) {
			item.Init (duration,content);
		} 
	}

}
public class SmallHintItem:MonoBehaviour{
	public ColorAnimPlayObject openAnim;
	public ColorAnimPlayObject closeAnim;

	public Text content_Text;
	public bool isRunning;

	public void Init(float durationToClose,string content){
		isRunning = true;
		content_Text.text = content;
		openAnim.Kill ();
		closeAnim.Kill ();
		openAnim.Play (delegate {
			SetTimeout.add(durationToClose,delegate{
				closeAnim.Play(delegate {
					isRunning = false;
					UIManager.Instance.HideWindow("SmallHintWindow", null, true);
				});
			});
		});
	}
}
