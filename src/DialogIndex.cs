/// <summary>
/// Names the dialogs that can be opened, with None valued zero.
/// </summary>
public enum DialogIndex
{
    None,
    MessageDialog,
    ExitGameDialog,
    DailyLoginDialog,
    BuyZeniDialog,
    MessageWithOptionDialog,
    BuyDiamondDialog,
    BuyStarterPackDialog,
    YesNoDialog,
    BoosterDialog,
    AchievementDialog
}
