// Stand-in for the Facebook SDK for Unity (Facebook.Unity): init, publish login, app activation and a small
// in-memory Graph API with the games.victory / games.celebrate objects the game shares. Nothing goes to a network;
// with the device off line, login and graph requests answer an error.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod
    {
        GET,
        POST,
    }

    // How the user (or the graph) answers the next requests; a test may set it.
    public enum Answer
    {
        Accept,
        Refuse,
        Cancel,
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    public static class FB
    {
        // The name the user signs in with.
        public static string UserName;
        // How the login dialog is answered.
        public static Answer LoginAnswer;
        // How graph requests are answered.
        public static Answer GraphAnswer;
        // ActivateApp calls made.
        public static int ActivateAppCount;

        // The games.victory objects posted: id -> the object's JSON.
        public static readonly Dictionary<string, string> Victories = new Dictionary<string, string>();

        private static int lastId;
        private const string NoInternet = "The Internet connection appears to be offline";

        private static bool Offline
        {
            get { return Application.internetReachability == NetworkReachability.NotReachable; }
        }

        static FB()
        {
            Engine.OnReset(Reset);
            Reset();
        }

        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            onInitComplete();
        }

        /// <summary>
        /// The call is only counted in this stub, while the SDK logs an app activation event to
        /// Facebook.
        /// </summary>
        public static void ActivateApp()
        {
            ActivateAppCount++;
        }

        /// <summary>
        /// No dialog appears in this stub and the permissions are only echoed back in the result:
        /// the answer comes from LoginAnswer, or Refuse when off line.
        /// </summary>
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var answer = Offline ? Answer.Refuse : LoginAnswer;
            IsLoggedIn = IsLoggedIn || answer == Answer.Accept;
            var result = MakeResult(answer, Offline ? NoInternet : "Login refused", new Dictionary<string, object> { { "permissions", string.Join(",", permissions) } });
            Debug.Log("Facebook login as " + UserName + ": " + result.RawResult);
            callback(result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            var outcome = IsLoggedIn && !Offline ? GraphAnswer : Answer.Refuse;
            var error = Offline ? NoInternet : IsLoggedIn ? "Request refused" : "An active access token is required";
            Dictionary<string, object> answer = null;
            if (outcome == Answer.Accept)
            {
                answer = Graph(query, method, formData ?? new Dictionary<string, string>());
                if (answer == null)
                {
                    outcome = Answer.Refuse;
                    error = "Unsupported request: " + query;
                }
            }
            var result = MakeResult(outcome, error, answer);
            Debug.Log("Facebook " + method + " " + query + ": " + result.RawResult);
            callback(result);
        }

        // The graph's answer to a request of the signed-in user; null for one it doesn't know.
        private static Dictionary<string, object> Graph(string query, HttpMethod method, IDictionary<string, string> form)
        {
            // Only these three requests are known in this stub, and any other query answers an
            // error, unlike the Graph API, which serves it.
            string victory;
            if (method == HttpMethod.GET && query == "/me?fields=first_name")
            {
                return new Dictionary<string, object> { { "first_name", UserName } };
            }
            if (method == HttpMethod.POST && query == "/me/objects/games.victory" && form.ContainsKey("object"))
            {
                victory = (++lastId).ToString();
                Victories[victory] = form["object"];
                Debug.Log("Facebook victory: " + form["object"]);
                return new Dictionary<string, object> { { "id", victory } };
            }
            if (method == HttpMethod.POST && query == "/me/games.celebrate" && form.TryGetValue("victory", out victory) && Victories.ContainsKey(victory))
            {
                return new Dictionary<string, object> { { "id", (++lastId).ToString() } };
            }
            return null;
        }

        private static Result MakeResult(Answer answer, string error, Dictionary<string, object> result)
        {
            if (answer == Answer.Cancel)
            {
                return new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
            }
            if (answer == Answer.Refuse)
            {
                return new Result { Error = error, RawResult = "{\"error\":{\"message\":\"" + error + "\"}}" };
            }
            return new Result
            {
                ResultDictionary = result,
                RawResult = "{" + string.Join(",", result.Select(p => "\"" + p.Key + "\":\"" + p.Value + "\"")) + "}",
            };
        }

        private static void Reset()
        {
            UserName = "Player";
            LoginAnswer = Answer.Accept;
            GraphAnswer = Answer.Accept;
            ActivateAppCount = 0;
            IsLoggedIn = false;
            Victories.Clear();
            lastId = 0;
        }

        private class Result : IGraphResult, ILoginResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
            public IDictionary<string, object> ResultDictionary { get; set; }
            public string RawResult { get; set; }
        }
    }
}

namespace Facebook.Unity.Settings
{
    // The app's settings as the SDK's settings asset holds them.
    public class FacebookSettings
    {
        public static string AppId { get; set; }
    }
}
