/*
 * A mode-selection button that keeps whether its mode is unlocked in PlayerPrefs under the title
 * followed by "unlocked". setInfo must run before any click, since it fills the sprites, texts,
 * index and the ModeManager that clicks are sent to. A click on a locked button asks the manager
 * to unlock the mode, and a click on an unlocked one selects it. UnlockButton saves the flag that
 * setInfo reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductCustom : MonoBehaviour
{
    [SerializeField]
    private Text textTitle;
    [HideInInspector]
    public int indexButton;
    [SerializeField]
    private Image previewImg;
    [SerializeField]
    private Image imgBlock;
    private string keyProduct = string.Empty;
    private ModeManager modeManager;
    [SerializeField]
    private GameObject goBlock;
    public bool unlocked;
    [SerializeField]
    private Text txtPrice;
    public bool disabled;

    void Start()
    {
        if(disabled)
        {
            GetComponent<Button>().enabled = false;
        }
    }

    public void setInfo(string Title, int price, int _indexButton, ModeManager mode, string str)
    {
        // Sprite paths use the 1-based index, so with prefix "X" and index 0 this loads "X1_Lock"
        // and the preview loads "X1".
        imgBlock.sprite = Resources.Load<Sprite>(str + (_indexButton + 1) + "_Lock");
        textTitle.text = Title;
        keyProduct = Title;

        previewImg.sprite = Resources.Load<Sprite>(str + (_indexButton + 1));
        txtPrice.text = "-" + price;

        // A free mode is always unlocked and its saved flag is never read.
        if(price != 0)
        {
            unlocked = PlayerPrefs.GetInt(Title + "unlocked") != 0;
        }
        else
        {
            unlocked = true;
        }

        indexButton = _indexButton;
        modeManager = mode;
        goBlock.SetActive(!unlocked);
    }

    public void OnClickButton()
    {
        if(!unlocked)
        {
            modeManager.OnUnlockMode(indexButton);
            return;
        }

        modeManager.OnClickMode(indexButton);
    }

    public void UnlockButton()
    {
        unlocked = true;
        goBlock.SetActive(!unlocked);

        // keyProduct is the title, so this writes the same key that setInfo reads.
        PlayerPrefs.SetInt(keyProduct + "unlocked", 1);
        PlayerPrefs.Save();
    }
}
