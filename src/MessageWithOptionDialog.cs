/*
 * Shows a message with an option button and an OK/back button, each of which may carry a callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageWithOptionDialog : BaseDialog
{
    public Text msg;
    public Text optionText;
    public Text okText;
    public Button optionButton;
    
    System.Action onOption;
    System.Action onBack;

    public override void Setup(DialogParams dialogParams)
    {
        MessageWithOptionDialogParams param = dialogParams as MessageWithOptionDialogParams;
        msg.text = param.msg;
        onOption = param.OnOptionButton;
        onBack = param.OnBackButton;
        // The dialog is reused, so previous option handlers are cleared to stop an old callback
        // from firing.
        optionButton.onClick.RemoveAllListeners();
        optionButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            // The dialog is hidden before the callback runs.
            DialogManager.Hide();
            if (onOption != null)
            {
                onOption();
            }
        });
        optionText.text = param.option;
        // With no defaultOption, okText keeps whatever text it had before.
        if (!string.IsNullOrEmpty(param.defaultOption))
        {
            okText.text = param.defaultOption;
        }
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        if (onBack != null)
        {
            onBack();
        }
    }
}
