// Stand-in for Photon PUN classic's PhotonView, PunRPC and Photon.MonoBehaviour (not Photon): a networked object's identity,
// its instantiation data, and RPCs run on the [PunRPC] methods of the object's components (one client: All runs here, Others nobody).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonView : UnityEngine.MonoBehaviour
{
	internal int viewID;
	// 0 for an object placed in the scene (it belongs to the master client), otherwise the creator's player ID.
	internal int ownerId;
	bool instantiated;
	object[] data;

	public object[] instantiationData
	{
		get => instantiated ? data : PhotonNetwork.spawning ? PhotonNetwork.spawnData : null;
		set { data = value; instantiated = true; }
	}

	public bool isMine
	{
		get
		{
			if (!instantiated && PhotonNetwork.spawning) return true;
			return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID;
		}
	}

	internal void SetInstantiated(int owner, int id, object[] instData)
	{
		ownerId = owner;
		viewID = id;
		instantiationData = instData;
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom) { Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is not executed."); return; }
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
		parameters = parameters ?? new object[0];
		bool found = false;
		foreach (var c in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
			for (var t = c.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && m.IsDefined(typeof(PunRPC), true) && m.GetParameters().Length == parameters.Length)
					{
						found = true;
						try { m.Invoke(c, parameters); }
						catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
					}
		if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no [PunRPC] method \"" + methodName + "\" taking " + parameters.Length + " argument(s).");
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}
