// Stand-in for the WSP turret asset (not the vendor's): a turret whose current target is the nearest object with its target tag in range.
using UnityEngine;

public class WSP_TurretController : MonoBehaviour
{
	public Transform CurrentTargetTransform;
	public string targetTag = "Player";   // empty: the target is only what a script sets
	public float range = 100f;

	void Update()
	{
		if (string.IsNullOrEmpty(targetTag)) return;
		Transform nearest = null;
		float best = range;
		foreach (var go in GameObject.FindGameObjectsWithTag(targetTag))
		{
			float d = Vector3.Distance(go.transform.position, transform.position);
			if (d <= best) { best = d; nearest = go.transform; }
		}
		CurrentTargetTransform = nearest;
	}
}
