/*
 * Shows the stored coin count in this Text and refreshes it on coin-update events. On a no-money
 * event it vibrates, plays the attached sound and flashes the count red.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_Coins : MonoBehaviour
{
    private Text coinTxt;
    private int cycle=2;
    private AudioSource source;

    private void Awake()
    {
        coinTxt = GetComponent<Text>();
        source = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        GUIEvents.UpdateCoinsEvent += UpdateCoins;
        GUIEvents.NoMoneyEvent += NoMoney;
        UpdateCoins();
    }
    private void OnDisable()
    {
        GUIEvents.UpdateCoinsEvent -= UpdateCoins;
        GUIEvents.NoMoneyEvent -= NoMoney;
    }

    private void UpdateCoins() 
    {
        coinTxt.color = Color.white;
        coinTxt.text = PrefsManager.Coins.ToString();
    }

    private void NoMoney()
    {
        VibrationManager.Instance.VidroByTime(0.5f);
        // A flash still running is stopped and the next starts with the full count.
        StopCoroutine("NoMoneyAnim");
        cycle = 2;
        source.Play();
        // The coroutine is started by name because StopCoroutine with a string only stops
        // coroutines started with that same name.
        StartCoroutine("NoMoneyAnim");
    }

    private IEnumerator NoMoneyAnim()
    {
        // Each cycle is red for 0.2 s, then white for 0.2 s. With cycle starting at 2, a flash
        // lasts 0.8 s.
        while (cycle>0)
        {
            coinTxt.color = Color.red;
            yield return new WaitForSeconds(0.2f);
            coinTxt.color = Color.white;
            yield return new WaitForSeconds(0.2f);

            cycle--;
        }
        cycle = 2;
        yield break;
    }
}
