// Stand-in of the Photon client SDK (ExitGames.Client.Photon). It opens no socket and answers nothing
// by itself: the operations the game sends are recorded (and written to standard output); a test or a
// driver plays the server's part by queuing the responses and events, which reach the listener on the
// next Service(), as a status change does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
	public enum StatusCode { Connect = 1024, Disconnect = 1025, Exception = 1026 }
	public enum DebugLevel { OFF, ERROR, WARNING, INFO, ALL }
	public enum ConnectionProtocol { Udp, Tcp }

	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
	}

	/// <summary>Отправленная операция: код и параметры.</summary>
	public class SentOperation
	{
		public byte Code;
		public Dictionary<byte, object> Parameters;
	}

	public class PhotonPeer
	{
		/// <summary>Последний созданный клиент: через него тест или драйвер играет роль сервера.</summary>
		public static PhotonPeer Last;

		readonly IPhotonPeerListener listener;
		readonly Queue<Action> incoming = new Queue<Action>();
		bool connected, connecting;
		public readonly List<SentOperation> Sent = new List<SentOperation>();
		public string ServerAddress { get; private set; }

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocol)
		{
			this.listener = listener;
			Last = this;
		}

		public bool Connect(string serverAddress, string applicationName)
		{
			if (connected || connecting) return false;
			connecting = true;
			ServerAddress = serverAddress;
			incoming.Enqueue(() => { connecting = false; connected = true; listener.OnStatusChanged(StatusCode.Connect); });
			return true;
		}

		public void Disconnect()
		{
			if (!connected && !connecting) return;
			connected = connecting = false;
			incoming.Enqueue(() => listener.OnStatusChanged(StatusCode.Disconnect));
		}

		public void Service()
		{
			int count = incoming.Count;
			for (int i = 0; i < count && incoming.Count > 0; i++)
				incoming.Dequeue()();
		}

		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			Sent.Add(new SentOperation { Code = customOpCode, Parameters = customOpParameters ?? new Dictionary<byte, object>() });
			Console.WriteLine("Photon: operation " + customOpCode + " " + string.Join(", ",
				(customOpParameters ?? new Dictionary<byte, object>()).Select(p => p.Key + "=" + Show(p.Value))));
			return connected;
		}

		static string Show(object value)
		{
			if (value is byte[]) return "[" + string.Join(" ", (byte[])value) + "]";
			return value == null ? "null" : value.ToString();
		}

		/// <summary>Ответ сервера на операцию: дойдёт до клиента на следующем Service.</summary>
		public void Respond(byte operationCode, Dictionary<byte, object> parameters)
		{
			OperationResponse r = new OperationResponse { OperationCode = operationCode, Parameters = parameters };
			incoming.Enqueue(() => listener.OnOperationResponse(r));
		}

		/// <summary>Событие сервера: дойдёт до клиента на следующем Service.</summary>
		public void Raise(byte eventCode, Dictionary<byte, object> parameters)
		{
			EventData e = new EventData { Code = eventCode, Parameters = parameters };
			incoming.Enqueue(() => listener.OnEvent(e));
		}
	}
}
