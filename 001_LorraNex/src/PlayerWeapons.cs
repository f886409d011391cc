using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's weapons by kind and the selected one of each. totalWeapons lists them all in the
/// order primary, secondary, grenade, flash; a hit's weapon index points into it.
/// </summary>
public class PlayerWeapons : MonoBehaviour
{
	public enum FireType { Normal, Shotgun }

	[System.Serializable]
	public class WeaponSet
	{
		public int ID;
		public FireType fireType;
		public int headDamage;
		public int torsoDamage;
		public int limbsDamage;
	}

	public List<WeaponSet> primaryWeapons = new List<WeaponSet>();
	public List<WeaponSet> secondaryWeapons = new List<WeaponSet>();
	public List<WeaponSet> Grenade = new List<WeaponSet>();
	public List<WeaponSet> Flash = new List<WeaponSet>();
	public List<WeaponSet> totalWeapons
	{
		get { return primaryWeapons.Concat(secondaryWeapons).Concat(Grenade).Concat(Flash).ToList(); }
	}

	public int selectedPrimary;
	public int selectedSecondary;
	public int selectedGrenade;
	public int selectedFlash;

	public Transform playerCamera;
}
