// Stand-in for the Photon client library's ExitGames.Client.Photon types (not Photon): Hashtable, operation responses, events, status codes.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	// Photon's property table: a dictionary whose indexer returns null for a missing key.
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }
		public Hashtable(IDictionary<object, object> source) : base(source) { }
		public new object this[object key]
		{
			get { return TryGetValue(key, out var v) ? v : null; }
			set { base[key] = value; }
		}
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
		public object this[byte parameterCode]
		{
			get { return Parameters.TryGetValue(parameterCode, out var v) ? v : null; }
			set { Parameters[parameterCode] = value; }
		}
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
	}

	public enum StatusCode
	{
		Connect,
		Disconnect,
		ExceptionOnConnect,
		TimeoutDisconnect,
		DisconnectByServer
	}
}
