/*
 * Daily-reward popup: SetScreen labels the day slots, highlights the slot that matches God's
 * dailyRewardTimes and shows the video button when an ad is ready. A claim pays from a table keyed
 * by that streak day, stamps lastDaily with God's current date, advances the streak and hides the
 * popup. GetDouble pays twice as much, either after the ad reports a reward or at once when no
 * video is ready.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class DailyReward : MonoBehaviour
{

    public Image[] dayBack;
    public Color[] backColors;
    public Sprite[] backSprite;
    public Text[] dayText;
    public GameObject videoBt;
    public GameObject particles2D;
    // Use this for initialization
    void Start()
    {
        SetScreen();
    }

    public void SetScreen()
	{
        // Slot a shows day a+1; the slot equal to dailyRewardTimes gets colour and sprite 0, all
        // others get index 1, e.g. a streak of 3 highlights the third slot.
        for (int a = 0; a < dayText.Length; a++)
        {
            dayText[a].text = LocalizationManager.Localize("[DAY]") + " " + (a + 1);
            if (God._god.dailyRewardTimes != (a + 1))
            {
                dayBack[a].color = backColors[1];
                dayBack[a].sprite = backSprite[1];
            }
            else
            {
                dayBack[a].color = backColors[0];
                dayBack[a].sprite = backSprite[0];
            }

            // The fifth slot is marked with a trailing "+".
            if (a == 4)
            {
                dayText[a].text += " +";
            }

        }

        if (AdsManager._adsManager.VideoIsReady())
        {
            videoBt.SetActive(true);
        }
    }
	private void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
        }
	}
	public void GetDaily()
    {
        // The payout runs before the increment, because both reward tables read the current streak
        // day.
        RewardValue();

        God._god.lastDaily = God._god.currentDateTime;
        God._god.dailyRewardTimes++;
        particles2D.SetActive(true);
        gameObject.SetActive(false);
    }

    public void GetDouble()
    {

        if(AdsManager._adsManager.VideoIsReady())
        {
            // The flag is cleared before the ad is shown, so a leftover true cannot pay at once;
            // GetReward then waits for it.
            AdsManager._adsManager.rewardPlayer = false;
            AdsManager._adsManager.ShowRewardBasedVideo();
            StartCoroutine(GetReward());
        }
        else
        {
            RewardDoubleValue();

            God._god.lastDaily = God._god.currentDateTime;
            God._god.dailyRewardTimes++;
            particles2D.SetActive(true);
            gameObject.SetActive(false);
        }
        
    }

    IEnumerator GetReward()
    {
        // Waits 0.3 s and then polls each frame until the ad manager sets rewardPlayer, and pays
        // only after that.
        yield return new WaitForSeconds(0.3f);
        while (!AdsManager._adsManager.rewardPlayer)
        {
            yield return null;
        }

        AdsManager._adsManager.rewardPlayer = false;

        RewardDoubleValue();

        God._god.lastDaily = God._god.currentDateTime;
        God._god.dailyRewardTimes++;
        particles2D.SetActive(true);
        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// Days 1 to 3 pay 100, 150 and 200 coins, days 4 and 5 pay 1 and 2 medals; any other value
    /// pays nothing, but the coin display is still refreshed.
    /// </summary>
    void RewardValue()
    {
        switch (God._god.dailyRewardTimes) //day of the daily reward on the streak
        {
            case 1:       
                God._god.totalCoins += 100;
                break;
            case 2:            
                God._god.totalCoins += 150;
                break;
            case 3:          
                God._god.totalCoins += 200;
                break;
            case 4:
                God._god.totalMedals += 1;
                break;
            case 5:
               
                God._god.totalMedals += 2;
                break;

        }

        InitialSceneManager._initialSceneManager.SetCoins();
    }

    /// <summary>
    /// Pays exactly twice each amount in RewardValue.
    /// </summary>
    void RewardDoubleValue()
    {
        switch (God._god.dailyRewardTimes) //day of the daily reward on the streak
        {
            case 1:
                God._god.totalCoins += 200;
                break;
            case 2:
                God._god.totalCoins += 300;
                break;
            case 3:
                God._god.totalCoins += 400;
                break;
            case 4:
                God._god.totalMedals += 2;
                break;
            case 5:
                God._god.totalMedals += 4;
                break;
        }

        InitialSceneManager._initialSceneManager.SetCoins();
    }

}
