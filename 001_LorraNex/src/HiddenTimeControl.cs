/*
 * Holds a Timed list and a material list; Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class HiddenTimeControl : MonoBehaviour {
    public List<Timed> Hiddens;
     List<Material> MaterialListDefault;
    // Use this for initialization
    void Start () {
		
	}
}
