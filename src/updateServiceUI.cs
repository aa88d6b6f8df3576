/*
 * Switches between an indeterminate loading object and a progress bar, and shows a status string
 * passed in by the caller.
 */
using UnityEngine;
using UnityEngine.UI;

public class updateServiceUI : MonoBehaviour
{
	public UnityEngine.UI.Text progressState_Text;

	public UnityEngine.UI.Slider progressBar;

	public GameObject loading;

	public void updateProgressbar(int currentStep, int sumStep)
	{
		this.loading.SetActive(false);
		this.progressBar.gameObject.SetActive(true);
		// The float cast avoids integer division: step 3 of 4 gives 0.75 rather than 0.
		this.progressBar.value = (float)currentStep / sumStep;
	}

	public void showLoading()
	{
		this.loading.SetActive(true);
		this.progressBar.gameObject.SetActive(false);
	}

	public void ShowProgressStateText(string keyText)
	{
		this.progressState_Text.text = keyText;
	}
}
