/*
 * Shows the fighter whose config record is picked by GameManager's npc index, loading its sprite
 * from Resources, and switches to the arcade view on OK.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockFighterView : View {

	public Image newFighterImage;

    public override void Setup(ViewParams viewParams) {
        base.Setup(viewParams);

        ConfigFighterRecord fighterRecord = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc];
        // Resources.Load returns null when no sprite exists at UI/Intro/ plus the record's image
        // name, which leaves the Image without a sprite.
        newFighterImage.sprite = Resources.Load<Sprite>(string.Format("UI/Intro/{0}", fighterRecord.image));
    }

    public void OnOK() {

        ViewManager.SwitchView(ViewIndex.ArcadeView);
    }

    public override bool PreWalkIn() {

		SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }
}
