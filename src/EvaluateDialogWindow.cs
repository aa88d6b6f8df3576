/*
 * Opens the URL stored in the NormalURLConfig entry keyed "evaluateURL_" and then destroys this
 * window; Update calls ShowInTop every frame so it stays above other windows.
 */
using UnityEngine;
using System.Collections.Generic;
using GALMETOR;

public class EvaluateDialogWindow : UIWindowBase {

	public void Button_Evaluate()
	{

		List<NormalURLConfig> listConfig = ConfigDataManager.GetConfig<NormalURLConfig>();
		NormalURLConfig urlConfig = Utils.GetItemFromFieldValue(listConfig, "key", "evaluateURL_");
		Application.OpenURL(urlConfig.URL);
		Button_Close();
	}

	public void Button_Close()
	{
		UIManager.Instance.DestroyWindow(this);
	}
	public override void Button_Exit()
	{
		Button_Close();
	}

	void Update(){
		this.ShowInTop ();
	}
}
