/*
 * Fills one leaderboard row with a player's name, score, rank and head icon, and highlights the
 * row when its id matches the logged-in user's id. The icon loads asynchronously, so the sprite
 * only appears once the resource callback runs. The stored id and the displayed score text are
 * later handed to the playback controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GALMETOR;
public class RankingListItem : MonoBehaviour {
    public Text labelname;
    public Text score;
    public Text rank;
    public Image headIconImage;
    public Image selfbg;
    /// <summary>
    /// Player id of this row, kept so Button_playback can replay that player's run; empty when the
    /// caller passes none.
    /// </summary>
    private string id;

    public void Initialize(string name, string score, string rank,string headIcon, string id="") {

        this.labelname.text = name;
        this.score.text = score;
        this.rank.text = rank;
        List<PlayerHeadIconConfig> playerHeadIconConfigs = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
        // A null or empty headIcon falls back to the icon config with id "0", so every row looks
        // up some icon config.
        if (string.IsNullOrEmpty(headIcon))
        {
            headIcon = "0";
        }
        PlayerHeadIconConfig playerHeadIconConfig = Utils.GetItemFromFieldValue<PlayerHeadIconConfig>(playerHeadIconConfigs, "id", headIcon);
        // The sprite is set inside the callback, so the image keeps its old sprite until the
        // texture arrives; headIconImage is checked there because the callback may run later.
        ResourcesManager.Instance.LoadResourcesDataAsync(playerHeadIconConfig.iconPath, new CallBack<ResourceAssetData>((ResourceAssetData data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D tempTex = (Texture2D)data.MemoryData;
                if (headIconImage != null)
                {
                    headIconImage.sprite = Sprite.Create(tempTex, new Rect(0f, 0f, tempTex.width, tempTex.height), new Vector2(0.5f, 0.5f));
                }
            }
        }));
        this.id = id;
        // Without a selfbg the highlight step is skipped, but id is already stored above, so
        // playback still gets it.
        if (selfbg == null)
        {
            return;
        }
        // The empty check stops a row without an id from being highlighted when UserData.ID is
        // empty too: "" == "" alone would match.
        if (UserData.ID == id && id != string.Empty)
        {
            selfbg.gameObject.SetActive(true);
        }
        else
        {
            selfbg.gameObject.SetActive(false);
        }
    }
    public void Button_playback() {
        AudioManager.Instance.PlaySFX("button", -1f);
        // The score is parsed back from the label set in Initialize, so it is the same number the
        // row shows.
        PlaybackController.Instance.Initialize(id, GameModel.endlessModel, int.Parse(score.text));
    }

    /// <summary>
    /// Both gift and receive buttons only play the click sound and show the "functionLock" hint.
    /// </summary>
    public void Button_giftTiLi()
    {
        AudioManager.Instance.PlaySFX("button", -1f);
        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "functionLock");
    }

    public void Button_receiveTiLi()
    {
        AudioManager.Instance.PlaySFX("button", -1f);
        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "functionLock");
    }
}
