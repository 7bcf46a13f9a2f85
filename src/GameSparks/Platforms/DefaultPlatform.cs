/*
 * Supplies the platform layer's services: a new GameSparksTimer on each GetTimer call, HMAC
 * signing passed on to GameSparksUtil, and a socket given its callbacks before it is returned.
 */
using GameSparks.Core;
namespace GameSparks.Platforms {
	
	public class DefaultPlatform : PlatformBase {

		public override IGameSparksTimer GetTimer(){
			return new GameSparksTimer();
		}
		
		public override string MakeHmac(string stringToHmac, string secret){
			return GameSparksUtil.MakeHmac(stringToHmac, secret);
		}
		
		public override IGameSparksWebSocket GetSocket(string url, System.Action<string> messageReceived, System.Action closed, System.Action opened, System.Action<string> error){
			var socket = new GameSparksWebSocket();
			socket.Initialize(url, messageReceived, closed, opened, error);
			return socket;
		}
	}
}
