/*
 * Static helpers shared across the game. They cover tag-based enemy checks, random integer
 * splitting, list shuffling, recursive hierarchy walks for layers, colors and name lookup, string
 * splitting, current-animation lookup, and a map from shop item ids to purchase ids. The random
 * helpers draw from two shared System.Random instances.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using System.Security.Cryptography;
using System;

public class Helper : MonoBehaviour {

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the children still exist while they are
    /// being enumerated.
    /// </summary>
    public static void DestroyAllChild(Transform go)
    {
        foreach (Transform child in go)
        {
            Destroy(child.gameObject);
        }		
    }

    public void TimMaxTrongList()
    {

    }

    /// <summary>
    /// Only shop ids 25 to 32 have an entry; any other id is absent.
    /// </summary>
    public static Dictionary<int, string> ShopItemToPurchasableItemID = new Dictionary<int, string>()
    {
        { 25, "gems388"},
        { 26, "gems968"},
        { 27, "gems1938"},
        { 28, "gems4838"},
        { 29, "gems9688"},
        { 30, "offer1"},
        { 31, "offer2"},
        { 32, "offer3"},
    };


    /// <summary>
    /// Returns the tags hostile to myTeam; any team other than "Enemy" or "Player" gets an empty
    /// list. CheckTagEnemy also accepts "Wall" for "Player", which this list leaves out.
    /// </summary>
    public static List<string> listTagEnemy(string myTeam) {

        List<string> list = new List<string>();
        if (myTeam == "Enemy") {
            list.Add("Player");
            list.Add("torre_player");
            list.Add("torre_player_rei");
            list.Add("FlyPlayer");
        }

        if (myTeam == "Player") {
            list.Add("Enemy");
            list.Add("torre_enemy");
            list.Add("torre_enemy_rei");
            list.Add("FlyEnemy");
            list.Add("Building");
        }
        return list;
    }

    /// <summary>
    /// Checks the tag enemy.
    /// </summary>
    /// <returns><c>true</c>, if tag enemy was checked, <c>false</c> otherwise.</returns>
    /// <param name="myTeam">My team.</param>
    /// <param name="TagTarget">Tag target.</param>
    public static bool CheckTagEnemy(string myTeam, string TagTarget) {
        if (myTeam == "Enemy") {
            if (TagTarget == "Player" || TagTarget == "torre_player" || TagTarget == "torre_player_rei" || TagTarget == "FlyPlayer") {
                return true;
            }
        }

        if (myTeam == "Player") {
            if (TagTarget == "Enemy" || TagTarget == "torre_enemy" || TagTarget == "torre_enemy_rei" || TagTarget == "FlyEnemy" || TagTarget == "Building" || TagTarget == "Wall") {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// rng feeds Shuffle; rand feeds divider and Split.
    /// </summary>
    static System.Random rng = new System.Random();

    static System.Random rand = new System.Random();

    /// <summary>
    /// Hands out number units one at a time to random slots, so the parts always add up to number.
    /// For example, divider(5,2) could give {3,2}; a number of 0 or less gives all zeros.
    /// </summary>
    public static int[] divider(int number, int divisions)
    {


        int[] parts = new int[divisions];
        while (number > 0)
        {
            parts[rand.Next(divisions)]++;
            number--;
        }
        return parts;
    }

    /// <summary>
    /// Fisher–Yates shuffle done in place; the same list object is returned.
    /// </summary>
    public static List<T> Shuffle<T>(List<T> list) {
		 int n = list.Count;
         while (n > 1) {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
         }
		return list;
    }

	/// <summary>
	/// Places number_of_parts-1 random cuts in 1..number-1 between the markers 0 and number, sorts
	/// them, and returns the gaps. For example, number 10 with 3 parts and cuts 4 and 7 gives
	/// markers 0,4,7,10 and parts {4,3,3}. Repeated cuts produce zero-sized parts.
	/// </summary>
	public static int[] Split(int number, int number_of_parts) {
		List<int> division_markers = new List<int>();
		division_markers.Add(0);
		division_markers.Add(number);
		int target_count = number_of_parts+1;
		while (division_markers.Count < target_count) {
			division_markers.Add(1+rand.Next(number-1));
		}
		int[] mark_array = division_markers.ToArray();
		Array.Sort(mark_array);
		int[] parts = new int[number_of_parts];
		int current_mark = 1;
		int current_part = 0;
		while (current_mark < mark_array.Count()) {
			// current_mark is always current_part+1, so each part is the difference between two
			// neighbouring markers.
			parts[current_part] = mark_array[current_mark] - mark_array[current_part];
			current_mark++;
			current_part++;
		}
		return parts;
	}

    /// <summary>
    /// With allChild false, only go and its direct children are changed.
    /// </summary>
    public static void SetLayerAllChild(Transform go, int ilayer, bool allChild)
    {
        go.gameObject.layer = ilayer; //Update 15 to 16 weapon

        foreach (Transform child in go)
        {
            child.gameObject.layer = ilayer; 
            if (allChild)
            {
                if (child.childCount > 0)
                {
                    SetLayerAllChild(child, ilayer, allChild);
                }
            }
        }
    }
    /// <summary>
    /// The root itself is not recolored; every material on each descendant's Renderer gets the
    /// color.
    /// </summary>
    public static void SetColorAllChild(Transform transform, Color color)
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<Renderer>())
            {
                for (int i = 0; i < child.GetComponent<Renderer>().materials.Length; i++)
                {
                    child.GetComponent<Renderer>().materials[i].color = color;
                }
            }
            if (child.childCount > 0)
            {
                SetColorAllChild(child, color);
            }
        }
    }

    public static string[] GetArrayString(string input, string[] separatingChars)
    {
        return input.Split(separatingChars, System.StringSplitOptions.RemoveEmptyEntries);
    }
    public static string[] GetArrayString(string input, char split = ';')
    {
        return input.Split(split);
    }

    /// <summary>
    /// Depth-first search in child order that returns the first match; Parent itself is not
    /// compared, and the result is null when nothing matches.
    /// </summary>
    public static Transform FindGoInAllChild(string name, Transform Parent)
    {
        Transform result = null;
        foreach (Transform child in Parent)
        {
            if (child.name == name)
            {
                result = child;
            }
            else
            {
                result = FindGoInAllChild(name, child);
            }
            if (result != null)
            {
                break;
            }
        }

        return result;
    }

    public static string[] Split(string str, char[] chars)
    {
        return str.Split(chars);
    }


    public static void RemoveAll()
    {

    }
    /// <summary>
    /// Returns the first playing state in enumeration order, or an empty string when none is
    /// playing.
    /// </summary>
    public static string CurAnimation(Animation animation)
    {
        foreach (AnimationState state in animation)
        {
            if (animation.IsPlaying(state.name))
            {
                return state.name;
            }
        }
        return string.Empty;
    }



    /// <summary>
    /// Uses the runtime type of the passed instance, so it finds every component of that exact type
    /// on Go and its children.
    /// </summary>
    public static Component[] GetScriptComponentInAllChild(GameObject Go, MonoBehaviour Script)
    {
        return Go.GetComponentsInChildren(Script.GetType());
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
