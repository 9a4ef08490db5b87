/*
 * Confirms quitting: OK closes the application, Cancel just hides the dialog.
 */
using UnityEngine;

public class ExitGameDialog : BaseDialog
{

    public void OnOK()
    {
        // No click sound is played on this path.
        Application.Quit();
    }

    public void OnCancel()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
