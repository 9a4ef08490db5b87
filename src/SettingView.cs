/*
 * Settings screen that flips the sound and music flags in DataManager and keeps the ON/OFF labels
 * in step with them. Setup draws the labels from the stored flags, and the credit and close
 * buttons leave through the loading view, which WalkedIn here closes.
 */
using FyberPlugin;
using UnityEngine;
using UnityEngine.UI;

public class SettingView : View
{
    public Text LBL_SOUND;
    public Text LBL_MUSIC;

    public void OnSoundChange()
    {
        // Flips the flag before the click plays, whereas OnMusicChange plays its click before
        // flipping.
        SingletonMono<DataManager>.I.isSoundOn = !SingletonMono<DataManager>.I.isSoundOn;
        if (SingletonMono<DataManager>.I.isSoundOn) {
            LBL_SOUND.text = "ON";
        }
        else {
            LBL_SOUND.text = "OFF";
        }
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public override void Setup(ViewParams viewParams)
    {
        if (SingletonMono<DataManager>.I.isSoundOn) {
            LBL_SOUND.text = "ON";
        }
        else {
            LBL_SOUND.text = "OFF";
        }
        if (SingletonMono<DataManager>.I.isMusicOn) {
            LBL_MUSIC.text = "ON";
        }
        else {
            LBL_MUSIC.text = "OFF";
        }
    }

    public void OnMusicChange()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<DataManager>.I.isMusicOn = !SingletonMono<DataManager>.I.isMusicOn;
        if (SingletonMono<DataManager>.I.isMusicOn) {
            LBL_MUSIC.text = "ON";
        }
        else {
            LBL_MUSIC.text = "OFF";
        }
    }

    public void OnCredit()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
                ViewManager.SwitchView(ViewIndex.CreditView);
        });
    }

    public void OnClose()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate {
                // Returns to MenuView, not to the previous view, from inside the loading-view
                // callback.
                ViewManager.BackEmptyWithView(ViewIndex.MenuView);
        });
    }
}
