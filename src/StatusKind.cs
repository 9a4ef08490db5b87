/// <summary>
/// Thirty-three statuses numbered from Idle at zero to Die at thirty-two in declaration order; Idle
/// is the default, and reordering members changes every stored number.
/// </summary>
public enum StatusKind
{
    Idle,

    Defend,

    DenyCounter,

    RunFrontStomp1,

    RunFrontStomp2,

    RunBack,

    StepLeft,

    StepRight,

    AtkMelee082,

    AtkStrong,

    AtkCounterStrong,

    AtkCounterStrongForFever,

    Teleport1,

    Teleport2,

    ThreeStart,

    DashCounterMelee,

    BlockCounter,

    CounterAtk,

    CounterAtkSuccess,

    CounterBlock,

    BlockCounterReady,

    BlockCounterSuccess,

    CounterCounter,

    Damage,

    UnArmDamage,

    ChangeStyle,

    NormalSkill01,

    SuperSkill01,

    EndSkill,

    Phase2Trans,

    Phase2Trans2,

    Phase3Trans,

    Die
}
