/*
 * Drives one world's card on the world-select screen, reading and updating that world's entry in
 * God._god._wordsData by worldId. Start labels the card and calls SetWorld, which shows either
 * progress stats or the unlock cost. SelectThisWorld handles taps by opening the level screen,
 * buying the world, or moving selection to this card.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldCanvas : MonoBehaviour
{
	public int worldId;
	public GameObject ribon;
	public GameObject unlockGroup;
	public GameObject statsGroup;
	public Image trofy;
	public Text llamasTxt;
	public Color[] trofyColors;
	public Image raycastImage;
	public Text templeName;
	public Text unlockCost;

	void Start ()
	{
		templeName.text = LocalizationManager.Localize ("[TEMPLE]") + " " + worldId;
		SetWorld ();
	}

	public void SetWorld ()
	{
		if (God._god._wordsData [worldId].unlocked) {
			unlockGroup.SetActive (false);
			statsGroup.SetActive (true);

			float _totalTime = 0f;
			float _trofyCounter = 0f;
			int _llamaCounter = 0;
			int _completedCounter = 0;
			for (int i = 0; i < God._god._wordsData [worldId].levelsData.Length; i++) {

				// A level counts as completed only when bestTime is positive, and only completed
				// levels add to the trophy sum.
				if (God._god._wordsData [worldId].levelsData [i].bestTime > 0) {
					_completedCounter++;
					_totalTime += God._god._wordsData [worldId].levelsData [i].bestTime;
					_trofyCounter += God._god._wordsData [worldId].levelsData [i].currentTrofy;
				}

				if (God._god._wordsData [worldId].levelsData [i].llama) {
					_llamaCounter++;
				}
			}

			// The trophy is tinted only when every level is done, using the truncated average
			// trophy: trophies 2, 2 and 1 give 5/3, so index 1.
			if (_completedCounter == God._god._wordsData [worldId].levelsData.Length) {
				trofy.color = trofyColors [(int)(_trofyCounter / God._god._wordsData [worldId].levelsData.Length)];
			}
			llamasTxt.text = _llamaCounter + "/12";
		} else {
			unlockCost.text = God._god._wordsData [worldId].unlockCost.ToString ();
			unlockGroup.SetActive (true);
			statsGroup.SetActive (false);
		}
	}

	public void SelectThisWorld ()
	{
		if (God._god.currentWorld == worldId) {
			if (worldId != SelectWorldScreen._selectWorldscreen.currentZoomed) {
				return;
			}

			if (God._god._wordsData [worldId].unlocked) {
				SelectLevelScreen._selectLevelScreen.SetScreen ();
			} else {
				// Buying deducts the cost, marks the world unlocked, then refreshes the world
				// screen, the coin display and this card.
				if (God._god.totalCoins >= God._god._wordsData [worldId].unlockCost) {
					God._god.totalCoins -= God._god._wordsData [worldId].unlockCost;
					God._god._wordsData [worldId].unlocked = true;
					SelectWorldScreen._selectWorldscreen.UnlockWorld ();
					InitialSceneManager._initialSceneManager.SetCoins ();
					SetWorld ();
				} else {
					LlamaWarning._llamaWarning.NoCoinsTemple ();
				}
			}

		} else {
			// A tap on a card that is not the current world shifts selection from the zoomed world
			// to this one.
			SelectWorldScreen._selectWorldscreen.SetSideSelection (SelectWorldScreen._selectWorldscreen.currentZoomed, worldId);
		}
	}

	public void SelectWorld ()
	{
		ribon.SetActive (true);
		raycastImage.raycastTarget = true;
	}

	public void DeselectWorld ()
	{
		ribon.SetActive (false);
		raycastImage.raycastTarget = false;
	}
}
