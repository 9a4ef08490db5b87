/*
 * Help screen that plays the back sound and returns to the previous view.
 */
using UnityEngine;

public class HelpView : View {
	public void OnClose()
	{
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
		ViewManager.SwitchPrevious (null, null);
	}
}
