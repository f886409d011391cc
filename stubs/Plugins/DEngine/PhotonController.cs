// Stand-in for the DEngine framework's Photon client (not DEngine): connects to the in-process DEngine.Server.GameServer registered
// under an address, sends it operations and dispatches its responses and events to the virtual handlers, on the main thread each frame.
using System;
using System.Collections.Generic;
using DEngine.Server;
using ExitGames.Client.Photon;
using UnityEngine;

namespace DEngine.Unity.Photon
{
	public class PhotonController
	{
		const int ConnectFrames = 2;
		string address;
		int wait;
		GameServer.Session session;

		internal bool IsConnected => session != null && !session.closed;

		public void Connect(string serverAddress, string applicationName)
		{
			if (session != null || wait > 0) { Debug.LogWarning("PhotonController.Connect: already connected or connecting."); return; }
			address = serverAddress;
			wait = ConnectFrames;
			Host.BeforeFrame -= Pump;
			Host.BeforeFrame += Pump;
		}

		public void SendOperation(byte operationCode, bool sendReliable)
		{
			SendOperation(operationCode, new Dictionary<byte, object>(), sendReliable);
		}

		public void SendOperation(byte operationCode, Dictionary<byte, object> parameters, bool sendReliable)
		{
			if (!IsConnected) { Debug.LogWarning("PhotonController.SendOperation " + operationCode + ": not connected."); return; }
			session.server.Handle(session, operationCode, new Dictionary<byte, object>(parameters));
		}

		public virtual void OnConnect() { }
		public virtual void OnDisconnect(StatusCode statusCode) { }
		public virtual void OnResponse(OperationResponse response) { }
		public virtual void OnEvent(EventData eventData) { }

		void Pump()
		{
			if (wait > 0)
			{
				if (--wait > 0) return;
				var server = GameServer.Find(address);
				if (server == null) { Host.BeforeFrame -= Pump; Safe(() => OnDisconnect(StatusCode.ExceptionOnConnect)); }
				else { session = server.Open(); Safe(OnConnect); }
				return;
			}
			if (session == null) return;
			if (session.closed)
			{
				session = null;
				Host.BeforeFrame -= Pump;
				Safe(() => OnDisconnect(StatusCode.DisconnectByServer));
				return;
			}
			for (int n = session.inbox.Count; n > 0 && IsConnected; n--)
			{
				var message = session.inbox.Dequeue();
				if (message is OperationResponse response) Safe(() => OnResponse(response));
				else Safe(() => OnEvent((EventData)message));
			}
		}

		static void Safe(Action a)
		{
			try { a(); } catch (Exception e) { Debug.LogException(e); }
		}
	}
}
