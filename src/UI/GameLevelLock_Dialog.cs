using UnityEngine;
using UnityEngine.UI;

/// <summary>The dialog of a locked page: shows its difficulty text until closed.</summary>
public class GameLevelLock_Dialog : MonoBehaviour
{
    public Text diffInfo_Text;

    public void Open(LevelTopShowItem item, string diffInfo)
    {
        diffInfo_Text.text = diffInfo;
        gameObject.SetActive(true);
    }

    public void Button_close()
    {
        gameObject.SetActive(false);
    }
}
