/*
 * Shows the current and best score and switches to a new-record look once the current score passes
 * the stored high score. OnEnable subscribes to score updates and draws an initial value, and
 * OnDisable unsubscribes. The record effect and sound play once per component lifetime, and the
 * effect hides itself after 1.7 seconds. Replay and PVP modes always hide the best score.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchControllUI_endlessScore : MonoBehaviour
{
	public Text m_nowScore;
	public Text m_topScore;
	public Image m_lowScoreImage;
	public Image m_newScoreImage;
	public GameObject m_newScoreFX;
	private int nowScore;
	private int topScroe;
	bool runOnceNewScoreFX;

	void Awake()
	{
		if(GameLogicManager.instance.currentGameModel != GameModel.playRecord_endless && GameLogicManager.instance.currentGameModel != GameModel.playRecord_mission)
		{
			//loadFX
			GetInstanceObject.GetInstance(m_newScoreFX,"uifx_jsjm05");
		}
		m_newScoreFX.SetActive(false);
	}
	void OnEnable()
	{
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerScore, UpdateUIScore);
		m_lowScoreImage.gameObject.SetActive(true);
		m_newScoreImage.gameObject.SetActive(false);
		m_topScore.gameObject.SetActive(true);
		UpdateUIScore(GameRuntimeData.HighScore);
	}
	void OnDisable()
	{
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerScore, UpdateUIScore);
	}

	private void UpdateUIScore(params object[] pars)
	{
		// The score can arrive as any object and is parsed from its text, so input that is not
		// numeric throws a FormatException.
		nowScore = int.Parse(pars[0].ToString());
		m_nowScore.text = nowScore.ToString();
		m_topScore.text = UserData.HighScore.ToString();
		if(nowScore > UserData.HighScore)
		{
			m_lowScoreImage.gameObject.SetActive(false);
			m_newScoreImage.gameObject.SetActive(true);
			// runOnceNewScoreFX is never reset here, so later record-breaking updates keep the
			// new-record image but skip the effect and sound.
			if(!runOnceNewScoreFX)
			{

				m_newScoreFX.SetActive(true);
				AudioManager.Instance.PlaySFX ("BreakRecord");
				runOnceNewScoreFX = true;
				SetTimeout.add(1.7f, delegate() {
					m_newScoreFX.SetActive(false);
				});
			}
			m_topScore.gameObject.SetActive(false);
		}
		else
		{
			m_topScore.gameObject.SetActive(true);
		}

		if(GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless || GameLogicManager.instance.currentGameModel == GameModel.playRecord_mission || GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
		{
			m_topScore.gameObject.SetActive(false);
		}
	}
}
