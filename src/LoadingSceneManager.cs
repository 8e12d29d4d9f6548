/*
 * Runs on the loading scene: stops music, frees unused assets, reports the finished scene's stats
 * to Unity Analytics, then after God's wait time loads levelToBeLoaded asynchronously. Before
 * loading it saves unless this is the first opening and, when ads are not removed, shows an
 * interstitial once the cooldown has passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using System;

public class LoadingSceneManager : MonoBehaviour {

	void Start () {
		SoundManager._soundManager.StopMusic ();

		Resources.UnloadUnusedAssets ();
		GC.Collect ();
		SendUnityAnalytics ();
        
        StartCoroutine(LoadNextScene());
		
	}



	IEnumerator LoadNextScene(){


		if (God._god.firtsOpening == false) {
			God._god.SaveGame ();
		}

		// ADS
		if (God._god.removeAds == 0) {
			if (God._god.adsTimer < Time.time) {
				AdsManager._adsManager.ShowIntertitial();
				// Restarts the cooldown; e.g. time 100 with delay 180 blocks the next interstitial
				// until 280.
				God._god.adsTimer = Time.time+ God._god.adsDelay;
			} else{
				if (!God._god.firtsOpening)	{
					AdsManager._adsManager.InterticialIsReady();
					AdsManager._adsManager.VideoIsReady();
				}				
			}
		}




		
		yield return new WaitForSeconds (God._god.loadingWaitTime);
		AsyncOperation async = SceneManager.LoadSceneAsync(God._god.levelToBeLoaded);
		yield return async;
	}

	void SendUnityAnalytics(){

		// Nothing is sent after the 'Inicial' scene; otherwise the counters are reset so each
		// event covers only play since the last report.
		if (God._god.lastScene != "Inicial") {
			string tempLast = God._god.lastScene;
			if (God._god.wasTimeAttack) {

				// lastScene gains the suffix, but the event is still sent under the earlier name
				// kept in tempLast.
				God._god.lastScene = God._god.lastScene+ "_TimeAttack";
                
                Dictionary<string, object> draftAnalyticsData = new Dictionary<string, object>();
				draftAnalyticsData.Add("TimeAttackTimes", God._god.timeAttackTimes);
				draftAnalyticsData.Add("CurrentTroffy", God._god._wordsData[God._god.lastWorld].levelsData[God._god.lastLevel].currentTrofy);
				draftAnalyticsData.Add("BestTime", God._god._wordsData[God._god.lastWorld].levelsData[God._god.lastLevel].bestTime);	
				UnityEngine.Analytics.Analytics.CustomEvent(tempLast,draftAnalyticsData);
				


			} else {
				
                Dictionary<string, object> draftAnalyticsData = new Dictionary<string, object>();
				draftAnalyticsData.Add("TimesPlayed", God._god.timesPlayed);
				draftAnalyticsData.Add("Deaths", God._god.deaths);	
				UnityEngine.Analytics.Analytics.CustomEvent(tempLast,draftAnalyticsData);

			}

			God._god.timesPlayed = 0;
			God._god.deaths = 0;
			God._god.timeAttackTimes = 0;
		}
	}
}
