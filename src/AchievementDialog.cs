/*
 * Shows the saved count of watched ads toward a goal of 100, as an "n/100" label and a fill bar.
 * Both close actions play a click sound and hide the dialog.
 */
using FyberPlugin;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AchievementDialog : BaseDialog
{
	public Text CurrentAdsWatched;
	public Image	ProgressBar;

	public override void Setup(DialogParams dialogParams)
	{
		int currentAdsWatched = SingletonMono<DataManager>.I.saveData.totalAdsWatched;
		// The count is capped at 100, so 150 watched ads reads "100/100" with a full bar.
		if (currentAdsWatched > 100)
		{
			currentAdsWatched = 100;
		}

		CurrentAdsWatched.text = string.Format("{0}/100", currentAdsWatched);
		ProgressBar.fillAmount = currentAdsWatched / 100f;
	}

	public void OnBack()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide();
	}

	public void CloseWithClickSound()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide();
	}
}
