/// <summary>
/// Names fighter states; each state class stores one in _stateID, NullStateID being the default
/// (0).
/// </summary>
public enum StateID
{
    NullStateID,
    IdleStateID,
    MoveStateID,
    AtkComboStateID,
    DashStateID,
    BlockStateID,
    CounterStateID,
    ChargeEnergyStateID,
    NormalMoveStateID,
    UltimateMoveStateID,
    SuperMoveStateID,
    HitNormalStateID,
    HitHardStateID,
    DeadStateID,
    WinStateID
}
