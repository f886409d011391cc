using UnityEngine;

namespace LorraNex.MenuGame{
	/// <summary>
	/// The menu's game-base object DataManager.GameBaseManager refers to; nothing reads it.
	/// </summary>
	public class GameBase : MonoBehaviour {
	}
}
