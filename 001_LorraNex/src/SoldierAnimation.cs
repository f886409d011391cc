using UnityEngine;

/// <summary>
/// Third-person body of a player; plays its death when the player is killed.
/// </summary>
public class SoldierAnimation : MonoBehaviour
{
	public Animator animator;

	public void PlayKillAnimation()
	{
		animator.SetTrigger("death");
	}
}
