// Stand-ins for the GameSparks SDK (a hosted backend service, not rebuilt here): the types the project's
// DefaultPlatform and GameSparksUnity scripts compile against. The timer is empty (nothing calls it), the
// web socket is empty (no connection is made), MakeHmac is computed for real (HMAC-SHA256 of the UTF-8
// text with the UTF-8 secret, base64).
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using GameSparks.Core;

namespace GameSparks.Platforms
{
    public abstract class PlatformBase : MonoBehaviour
    {
        public abstract IGameSparksTimer GetTimer();
        public abstract string MakeHmac(string stringToHmac, string secret);
        public abstract IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed,
            Action opened, Action<string> error);
    }
}

namespace GameSparks.Core
{
    public interface IGameSparksTimer
    {
    }

    public class GameSparksTimer : IGameSparksTimer
    {
    }

    public static class GameSparksUtil
    {
        public static string MakeHmac(string stringToHmac, string secret)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToHmac)));
        }
    }

    public interface IGameSparksWebSocket
    {
    }

    // Opens no connection.
    public class GameSparksWebSocket : IGameSparksWebSocket
    {
        public void Initialize(string url, Action<string> messageReceived, Action closed, Action opened,
            Action<string> error)
        {
        }
    }

    public class GameSparksSettings
    {
        public static bool PreviewBuild;

        static GameSparksSettings()
        {
            Host.OnReset(() => PreviewBuild = false);
        }
    }
}
