/*
 * Copies a flag from the shared AllInOne instance at start, then waits a quarter second of real
 * time and tells it that level 1 has loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Faker : MonoBehaviour
{
   bool isFake;
    // Use this for initialization
    void Start()
    {
        isFake = AllInOne.Instance.isFake;
        SetUpGame();
    }
    void SetUpGame()
    {
        StartCoroutine(delay());
    }
    IEnumerator delay()
    {
        yield return new WaitForSecondsRealtime(0.25f);
        AllInOne.Instance._OnLevelWasLoaded(1);
    }
}
