using UnityEngine;

/// <summary>
/// Marks an armed guard's shooting point; switched on when the guard engages.
/// </summary>
public class ArmedEnemyShootingPoint : MonoBehaviour {
}
