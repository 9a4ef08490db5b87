using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One fighter in the choice lists of ArcadeView and VersusView.
/// </summary>
public class CharacterItem : MonoBehaviour
{
    public Button BTN_CHOOSE;
    public Image IMG_AVATAR;
    public Image IMG_BG;
    public GameObject OBJ_CHOOSED;

    public void SetChoosed(bool choosed)
    {
        OBJ_CHOOSED.SetActive(choosed);
    }

    /// <summary>
    /// A locked fighter is greyed as the views grey an empty slot.
    /// </summary>
    public void ShowData(string image, bool unlocked)
    {
        IMG_AVATAR.sprite = Resources.Load<Sprite>(string.Format(GameConfig.MENU_AVATAR_PATH, image));
        IMG_AVATAR.color = unlocked ? Color.white : Color.black;
        IMG_BG.material = unlocked ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
    }
}
