/*
 * Drives the fight overlay. Each public trigger starts a coroutine that either shows a banner,
 * tweens its scale and hides it after fixed waits, or moves the camera between the fighters before
 * switching to the reward view. ShowNewEnemy waits for outside code to set startShowDeadOne, and
 * every method here only clears that flag.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InGameGUI : SingletonMono<InGameGUI>
{
	public Hub		p1Hub;
	public Hub		p2Hub;
	public Transform readyImg;
	public Transform fightImg;
	public Transform koImg;
	public Transform winImg;
	public Transform loseImg;
	public GameObject menuBtn;
	public GameObject pushBtn;
	/// <summary>
	/// Set true elsewhere to release a waiting ShowNewEnemy, and reset to false before each new
	/// wait.
	/// </summary>
	public bool		  startShowDeadOne;

	public void StartNewEnemySequence()
	{
		startShowDeadOne = false;
		StartCoroutine(ShowNewEnemy());
	}

	public void ActShowNewEnemy()
	{
		startShowDeadOne = false;
		StartCoroutine(ShowNewEnemy());
	}

	public void ExcuteReadyFX()
	{
		StartCoroutine(ExcuteReadyFxAsync());
	}

	public void PlayReadyAnimation()
	{
		StartCoroutine(ExcuteReadyFxAsync());
	}

	IEnumerator ExcuteReadyFxAsync()
	{
		// The banner ends hidden, so each countdown shows it again.
		readyImg.gameObject.SetActive(true);
		readyImg.DOScale(1.0f, 0.2f);
		yield return new WaitForSeconds(1.0f);
		readyImg.DOScale(0.0f, 0.2f);
		// The 0.5 s pause lets the 0.2 s shrink finish before the banner is deactivated, so the
		// whole sequence takes about 1.5 s.
		yield return new WaitForSeconds(0.5f);
		readyImg.gameObject.SetActive(false);
	}

	IEnumerator ShowNewEnemy()
	{
		CameraFxHandle.I.ShowP2();
		// Checks the flag once per frame. If the flag is never set, the coroutine keeps waiting
		// and no enemy is created.
		while (!startShowDeadOne)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1);
		InGameManager.I.CreateNewNpcEnemy();
	}

	public void ExcuteFightFX()
	{
		StartCoroutine(ExcuteFightFxAsync());
	}

	public void PlayFightAnimation()
	{
		StartCoroutine(ExcuteFightFxAsync());
	}

	IEnumerator ExcuteFightFxAsync()
	{
		fightImg.gameObject.SetActive(true);
		// Starting from zero scale makes the banner grow in on every call.
		fightImg.transform.localScale = Vector3.zero;
		fightImg.DOScale(1.0f, 0.2f);
		yield return new WaitForSeconds(1.0f);
		fightImg.gameObject.SetActive(false);
	}

	public void ActEndFight(bool isPlayerWin)
	{
		startShowDeadOne = false;
		menuBtn.SetActive(false);
		// A player win plays EnemyDieAsync, which frames P2 first and then P1. A loss plays
		// WinAsync in the opposite order. Both reach the reward view after about 6 s.
		if (isPlayerWin)
		{
			StartCoroutine(EnemyDieAsync());
		}
		else
		{
			StartCoroutine(WinAsync());
		}
	}

	public void ExcuteWinFX()
	{
		StartCoroutine(WinFxAsync());
	}

	public void PlayWinAnimation()
	{
		StartCoroutine(WinFxAsync());
	}

	IEnumerator WinFxAsync()
	{
		// The KO image appears, grows to full scale at 1 s, and gives way to the win image at 3 s.
		// The win image stays up until HideAll or HideResultImages runs.
		koImg.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		koImg.DOScale(1.0f, 0.2f);
		yield return new WaitForSeconds(2.0f);
		koImg.gameObject.SetActive(false);
		winImg.gameObject.SetActive(true);
	}

	/// <summary>
	/// Clears only the result images, because the ready and fight banners deactivate themselves.
	/// </summary>
	public void HideAll()
	{
		koImg.gameObject.SetActive(false);
		loseImg.gameObject.SetActive(false);
		winImg.gameObject.SetActive(false);
	}

	public void HideResultImages()
	{
		koImg.gameObject.SetActive(false);
		loseImg.gameObject.SetActive(false);
		winImg.gameObject.SetActive(false);
	}

	public void EndFightWithResult(bool isPlayerWin)
	{
		startShowDeadOne = false;
		menuBtn.SetActive(false);
		if (isPlayerWin)
		{
			StartCoroutine(EnemyDieAsync());
		}
		else
		{
			StartCoroutine(WinAsync());
		}
	}

	IEnumerator WinAsync()
	{
		CameraFxHandle.I.ShowP1();
		yield return new WaitForSeconds(3.0f);
		CameraFxHandle.I.ShowP2();
		yield return new WaitForSeconds(3.0f);
		ViewManager.SwitchView(ViewIndex.RewardView);
	}

	public void ExcuteLoseFX()
	{
		StartCoroutine(LoseFxAsync());
	}

	public void PlayLoseAnimation()
	{
		StartCoroutine(LoseFxAsync());
	}

	IEnumerator LoseFxAsync()
	{
		koImg.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		koImg.DOScale(1.0f, 0.2f);
		yield return new WaitForSeconds(2.0f);
		koImg.gameObject.SetActive(false);
		loseImg.gameObject.SetActive(true);
	}

	IEnumerator EnemyDieAsync()
	{
		CameraFxHandle.I.ShowP2();
		yield return new WaitForSeconds(3.0f);
		CameraFxHandle.I.ShowP1();
		yield return new WaitForSeconds(3.0f);
		ViewManager.SwitchView(ViewIndex.RewardView);
	}

	public void ShowPauseMenu()
	{
		ViewManager.SwitchView(ViewIndex.PauseView);
	}

	public void OnPause()
	{
		ViewManager.SwitchView(ViewIndex.PauseView);
	}
}
