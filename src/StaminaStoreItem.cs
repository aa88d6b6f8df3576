/*
 * One entry of the stamina store: it shows a config's icon, stamina gain and cost, and on click
 * passes itself to the owning StaminaStoreWindow, which can toggle its highlight through Choose.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaStoreItem : MonoBehaviour
{
    public Image stamina_Image;

    public Image choose_Image;

    public Text stamina_Num_Text;

    public Text diamondNum_text;

    public StaminaStoreConfig conf;

    private StaminaStoreWindow win;

    public void Initialize(StaminaStoreConfig conf, StaminaStoreWindow win)
    {
        this.conf = conf;
        this.win = win;

        // The icon loads asynchronously; when the asset has no data, the sprite is left unchanged.
        ResourcesManager.Instance.LoadResourcesDataAsync(conf.iconPath, (ResourceAssetData data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D iconTexture = (Texture2D)data.MemoryData;
                stamina_Image.sprite = Sprite.Create(iconTexture, new Rect(0.0f, 0.0f, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
            }
        });
        // Starts unselected; a config with goodsNumber 5 and costNum 20 shows +5 and x20.
        choose_Image.gameObject.SetActive(false);
        stamina_Num_Text.text = "+" + conf.goodsNumber;
        diamondNum_text.text = "x" + conf.costNum;
    }

    public void Choose(bool choose)
    {
        choose_Image.gameObject.SetActive(choose);
    }

    public void Button_click()
    {
        AudioManager.Instance.PlaySFX("button");

        win.ChooseItem(this);
    }
}
