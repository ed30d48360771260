using UnityEngine;

/// <summary>
/// Pop-up states of a panel. show and showII make it visible, hide hides it; hideII only lowers a
/// panel that stays on screen, as the gas buttons do while the car moves.
/// </summary>
public class AnimatorPopUpScript : MonoBehaviour
{
    public void show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public void showII()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    public void hideII()
    {
    }
}
