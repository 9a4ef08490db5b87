/*
 * Pause screen: entering freezes game time and tells the match manager to pause, while resume or
 * exit restores normal time before leaving.
 */
using UnityEngine;

public class PauseView : View
{
	public void OnHelp()
	{
		ViewManager.SwitchView(ViewIndex.HelpView);
	}

	public override bool PreWalkIn()
	{
		SingletonMono<InGameManager>.I.OnPause();
		Time.timeScale = 0f;
		return base.PreWalkIn();
	}

	public void OnExit()
	{
		Time.timeScale = 1f;
		SingletonMono<GameManager>.I.ClearToMenu();
		ViewManager.BackEmptyWithView(ViewIndex.EmptyView, null, delegate
		{
			SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
		});
	}

	public void OnResume()
	{
		// Undoes the zero time scale set in PreWalkIn before the match continues.
		Time.timeScale = 1f;
		SingletonMono<InGameManager>.I.OnResume();
		ViewManager.BackEmptyWithView(ViewIndex.EmptyView);
	}
}
