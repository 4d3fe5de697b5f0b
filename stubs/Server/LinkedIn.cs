// Stand-in for the LinkedIn service (an outside sign-in service) on its own host: the request token, the authorize page,
// the access token and the current member's profile that the LinkedINSharp stand-in asks for; the member comes from the data file.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Handlers
    {
        const string LinkedInHost = "api.linkedin.com";

        // Request token -> its callback and verifier; the access tokens given; both while the server runs.
        readonly ConcurrentDictionary<string, string[]> linkedInRequests = new ConcurrentDictionary<string, string[]>();
        readonly ConcurrentDictionary<string, bool> linkedInAccess = new ConcurrentDictionary<string, bool>();

        static string NewToken()
        {
            return Guid.NewGuid().ToString("N");
        }

        Response LinkedInService(Call c, string path)
        {
            string token = c.Q("oauth_token") ?? "", key = c.Q("oauth_consumer_key");
            var refused = new Response { Status = 401, Body = Encoding.UTF8.GetBytes("oauth_problem=token_rejected") };
            if (string.IsNullOrEmpty(key) && path != "/authorize")
                return refused;
            string[] request;
            if (path == "/requesttoken")
            {
                if (string.IsNullOrEmpty(c.Q("oauth_callback")))
                    return refused;
                token = NewToken();
                linkedInRequests[token] = new[] { c.Q("oauth_callback"), NewToken() };
                return Response.Text("oauth_token=" + token + "&oauth_token_secret=" + NewToken() + "&oauth_callback_confirmed=true");
            }
            if (path == "/authorize")
            {
                if (!linkedInRequests.TryGetValue(token, out request))
                    return new Response { Status = 404, ContentType = "text/html; charset=utf-8", Body = Encoding.UTF8.GetBytes("<p>This sign-in request has expired.</p>") };
                var m = content.LinkedInMember;
                string back = request[0] + (request[0].Contains('?') ? "&" : "?");
                return Response.Text("<html><body><h1>LinkedIn</h1><p>Sign in as " + WebUtility.HtmlEncode((string)m["firstName"] + " " + (string)m["lastName"] + " (" + (string)m["emailAddress"] + ")") +
                    " and let the app read your profile?</p><p><a href=\"" + back + "oauth_token=" + token + "&oauth_verifier=" + request[1] + "\">Allow</a></p>" +
                    "<p><a href=\"" + back + "oauth_problem=user_refused\">Cancel</a></p></body></html>", "text/html; charset=utf-8");
            }
            if (path == "/accesstoken")
            {
                if (!linkedInRequests.TryGetValue(token, out request) || request[1] != c.Q("oauth_verifier") || !linkedInRequests.TryRemove(token, out request))
                    return refused;
                token = NewToken();
                linkedInAccess[token] = true;
                return Response.Text("oauth_token=" + token + "&oauth_token_secret=" + NewToken());
            }
            // people/~:(first-name,last-name,...): the member's fields that were asked for, named as the people API's JSON names them.
            if (path.StartsWith("/people/~:(") && linkedInAccess.ContainsKey(token))
            {
                var member = content.LinkedInMember;
                var fields = path.Substring(11).TrimEnd(')').Split(',').Select(f => string.Concat(f.Split('-').Select((w, i) => i == 0 || w.Length == 0 ? w : char.ToUpperInvariant(w[0]) + w.Substring(1))));
                return Response.Text(new JObject(member.Properties().Where(p => fields.Contains(p.Name)).Select(p => new JProperty(p))).ToString(Newtonsoft.Json.Formatting.None), "application/json; charset=utf-8");
            }
            return refused;
        }
    }
}
