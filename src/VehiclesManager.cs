/*
 * Turns the next, previous and btnPos buttons off together in one call.
 */
using UnityEngine;

/// <summary>
/// The level's vehicle choice buttons.
/// </summary>
public class VehiclesManager : MonoBehaviour
{
    public GameObject btnNext;
    public GameObject btnPrev;
    public GameObject btnPos;

    /// <summary>
    /// SetActive(false) leaves each button in the scene, so it can be switched back on later.
    /// </summary>
    public void DisableButtonNext_Prev_Pos()
    {
        btnNext.SetActive(false);
        btnPrev.SetActive(false);
        btnPos.SetActive(false);
    }
}
