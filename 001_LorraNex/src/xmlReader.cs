using UnityEngine;

/// <summary>
/// Holder of the match's localized UI strings; the scene wires it into GamePlayControler.xml.
/// </summary>
public class xmlReader : MonoBehaviour
{
}
