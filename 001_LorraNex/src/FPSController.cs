using UnityEngine;

/// <summary>
/// First-person movement from the "Vertical"/"Horizontal" axes. It also tells whether the player
/// stands in a bomb-defuse ("Diffuse") or C4 ("C4", "C4X") zone, found by the zones' tags.
/// </summary>
public class FPSController : MonoBehaviour
{
	public float speed = 5f;
	public float zoneRadius = 1f;

	[HideInInspector]
	public float inputYSet;
	[HideInInspector]
	public bool isMoving;
	[HideInInspector]
	public bool Diffusetg, C4XTG, C4tg;

	void Update()
	{
		inputYSet = Input.GetAxis("Vertical");
		Vector3 move = transform.rotation * new Vector3(Input.GetAxis("Horizontal"), 0, inputYSet);
		isMoving = move.magnitude > 0.01f;
		transform.position += move * speed * Time.deltaTime;

		Diffusetg = C4XTG = C4tg = false;
		foreach (Collider zone in Physics.OverlapSphere(transform.position, zoneRadius))
		{
			string zoneTag = zone.gameObject.tag;
			Diffusetg |= zoneTag == "Diffuse";
			C4tg |= zoneTag == "C4";
			C4XTG |= zoneTag == "C4X";
		}
	}
}
