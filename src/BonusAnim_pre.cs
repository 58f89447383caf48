using UnityEngine;

/// <summary>
/// The coin burst of the collect box. CollectBox_pre holds it as a field and plays nothing on it,
/// so it is only its place in the prefab.
/// </summary>
public class BonusAnim_pre : ViewBase
{
}
