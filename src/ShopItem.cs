/*
 * Drives one shop tile for a fighter. SetUnlocked switches between showing the unlock button with
 * its store link and showing the unlocked marker. SetPrice picks the currency icon, the price text
 * and the button sprite.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    [HideInInspector]
    public int fighterIndex;
    public Sprite NormalSprite;
    public Sprite AdsSprite;
    public Button BTN_UNLOCK;
    public SkeletonGraphic IMG_FIGHTER;
    public Text LBL_PRICE;
    public Image IMG_ZENIE;
    public Image IMG_DIAMOND;
    public GameObject OBJ_UNLOCKED;
    public GameObject OBJ_GOTOSTORE;
    public Text VIEWADS;

    public void SetUnlocked(bool isUnlocked)
    {
        BTN_UNLOCK.gameObject.SetActive(!isUnlocked);
        OBJ_UNLOCKED.SetActive(isUnlocked);
        OBJ_GOTOSTORE.SetActive(!isUnlocked);
    }

    public void SetPrice(CurrencyType type, int amount)
    {
        IMG_ZENIE.gameObject.SetActive(type == CurrencyType.ZENIE);
        IMG_DIAMOND.gameObject.SetActive(type == CurrencyType.DIAMOND);
        // ADS hides both icons and the price label and shows the ad count instead; for amount 3
        // the text reads "View total 3 Ads" with "to unlock" on the next line.
        if (type == CurrencyType.ADS) {
            var localPosition = LBL_PRICE.transform.localPosition;
            localPosition.x = 19f;
            LBL_PRICE.transform.localPosition = localPosition;
            LBL_PRICE.gameObject.SetActive(false);
            VIEWADS.gameObject.SetActive(true);
            VIEWADS.text = string.Format("View total {0} Ads\nto unlock", amount);
            BTN_UNLOCK.image.sprite = AdsSprite;
        }
        else {
            LBL_PRICE.gameObject.SetActive(true);
            VIEWADS.gameObject.SetActive(false);
            LBL_PRICE.text = string.Format("x{0}", amount);
            // Each branch sets the sprite, so a tile reused with another currency type shows the
            // right one.
            BTN_UNLOCK.image.sprite = NormalSprite;
        }
    }
}
