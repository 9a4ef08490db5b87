/// <summary>
/// Lists wanted actions, with None as the default zero value.
/// </summary>
public enum TaskIndex
{
    None,
    WantToAtk,
    WantToStrongAtk,
    WantToCounter,
    WantToChargeEnergy,
    WantToTransform,
    WantToNormalMove,
    WantToUltimateMove
}
