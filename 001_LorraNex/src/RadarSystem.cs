using UnityEngine;

/// <summary>
/// Minimap radar of a PvP player; missions remove it from the local player.
/// </summary>
public class RadarSystem : MonoBehaviour
{
}
