/*
 * Drives a HUD showing an avatar, an HP bar with a trailing damage bar, and ki. SetHp restarts a
 * 0.8-second timer, and Update then drains the trailing bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hub : MonoBehaviour
{

    public Image IMG_AVATAR;
    public Image IMG_HP;
    public Image IMG_DELAYHP;
    public Text TXT_KI;

    const float delayHP = 0.8f;
    float delayTimerHp;
    public void SetAvatar(string image)
    {
        IMG_AVATAR.sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", image));
    }

    public void SetHp(float hp_)
    {
        // On healing, or once the timer has run out, the trailing bar snaps to the old HP fill.
        if(IMG_HP.fillAmount > IMG_DELAYHP.fillAmount || delayTimerHp<0)
        {
            IMG_DELAYHP.fillAmount = IMG_HP.fillAmount;
        }
        delayTimerHp = delayHP;
        IMG_HP.fillAmount = hp_;
    }

    public void SetKi(float ki_)
    {
        TXT_KI.text = string.Format("{0}%", (int)ki_);
    }

    public void SetAvatar(Sprite spr)
    {
        IMG_AVATAR.sprite =spr;
    }

    private void Update()
    {
        delayTimerHp -=  Time.deltaTime;
        if (delayTimerHp < 0)
        {
            // Falls 0.001 per frame, so a drop from 0.8 to 0.5 takes 300 frames.
            IMG_DELAYHP.fillAmount = Mathf.Max(IMG_HP.fillAmount,IMG_DELAYHP.fillAmount- 0.001f);
        }
    }
}
