// Stand-in for UnityEngine.Networking's UnityWebRequest (the Unity engine is not here): only the URL
// escaping the game calls; spaces become "+", as Unity's does.
using System.Net;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
