/// <summary>
/// Normal is 0, Good is 1 and Perfect is 2. These are slot indices, so they must stay contiguous.
/// </summary>
public enum eAttackCombo_Key
{
    eAttackCombo_Normal = 0,    // IngameScreenNGUI.cs에서 4x4 슬롯 위치 인덱스.
    eAttackCombo_Good,
    eAttackCombo_Perfect,
}
