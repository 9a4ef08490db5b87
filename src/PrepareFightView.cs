/*
 * Pre-fight intro screen. Setup skins the player and NPC Spine portraits from the fighter config,
 * PreWalkIn shows the arcade UI, and WalkedIn starts the intro music and a coroutine that slides
 * both portraits in and then hands off to battle loading; WalkedOut stops the music.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class PrepareFightView : View
{
	public SkeletonGraphic p1Image;

	public SkeletonGraphic p2Image;

	public PrepareFightView()
	{
	}

	public override void Setup(ViewParams viewParams)
	{
		base.Setup(viewParams);
		ConfigFighterRecord configFighterRecord = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.player];
		p1Image.Skeleton.SetSkin(configFighterRecord.skin_name);
		// Refreshes slot attachments so the newly set skin is shown.
		p1Image.Skeleton.SetSlotsToSetupPose();
		ConfigFighterRecord configFighterRecord2 = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc];
		p2Image.Skeleton.SetSkin(configFighterRecord2.skin_name);
		p2Image.Skeleton.SetSlotsToSetupPose();
	}

	public override void WalkedIn()
	{
		base.WalkedIn();
		SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.PREPARE);
		StartCoroutine(Complete());
	}

	public override bool PreWalkIn()
	{
		SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
		return base.PreWalkIn();
	}

	public override void WalkedOut()
	{
		SingletonMono<AudioManager>.I.StopMusic();
	}

	private IEnumerator Complete()
	{
		p1Image.GetComponent<RectTransform>().DOAnchorPosX(250f, 1f).SetEase(Ease.OutSine);
		// The second portrait starts 0.5 s after the first, so the slides overlap; the 3 s wait
		// lets both 1 s tweens finish before battle loading begins.
		yield return new WaitForSeconds(0.5f);
		p2Image.GetComponent<RectTransform>().DOAnchorPosX(-250f, 1f).SetEase(Ease.OutSine);
		yield return new WaitForSeconds(3f);
		SingletonMono<GlobalGUI>.I.loadBattle.EnterBattle(delegate
		{
			ViewManager.SwitchView(ViewIndex.EmptyView);
		});
	}
}
