// Stand-in for LinkedINSharp: OAuth 1.0a sign-in and the current member's profile, against the service at ServiceUrl.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using LinkedINSharp.Model.OAuth;
using LinkedINSharp.Model.People;

namespace LinkedINSharp
{
    public class LinkedINRestClient
    {
        // Base address of the LinkedIn service (answered by the server replacement through the proxy).
        const string ServiceUrl = "https://api.linkedin.com/";

        static readonly HttpClient http = new HttpClient();
        readonly string consumerKey;
        readonly AccessToken accessToken;

        public LinkedINRestClient(string consumerKey, string consumerSecret)
        {
            // consumerSecret is dropped and no request is signed: the consumer key and token
            // travel as plain query parameters and token secrets are never used, whereas OAuth
            // 1.0a signs each request with the consumer secret and, once issued, the token secret.
            this.consumerKey = consumerKey;
        }

        public LinkedINRestClient(string consumerKey, string consumerSecret, AccessToken accessToken) : this(consumerKey, consumerSecret)
        {
            this.accessToken = accessToken;
        }

        public Uri RequestAuthorizationToken(Uri callbackUri, out RequestToken token)
        {
            var form = Form(Get("requestToken?oauth_consumer_key=" + Esc(consumerKey) + "&oauth_callback=" + Esc(callbackUri.ToString())));
            token = new RequestToken(form["oauth_token"], form["oauth_token_secret"]);
            return new Uri(Url("authorize?oauth_token=" + Esc(token.Token)));
        }

        // The callback's query holds oauth_verifier, or oauth_problem when the sign-in was refused.
        public AccessToken ExchangeCodeForAccessToken(Uri callbackUri, RequestToken requestToken)
        {
            var query = Form(callbackUri.Query.TrimStart('?'));
            string verifier;
            if (!query.TryGetValue("oauth_verifier", out verifier))
                throw new InvalidOperationException("LinkedIn sign-in refused: " + (query.ContainsKey("oauth_problem") ? query["oauth_problem"] : "no verifier"));
            var form = Form(Get("accessToken?oauth_consumer_key=" + Esc(consumerKey) + "&oauth_token=" + Esc(requestToken.Token) + "&oauth_verifier=" + Esc(verifier)));
            return new AccessToken(form["oauth_token"], form["oauth_token_secret"]);
        }

        public Person RetrieveCurrentMemberProfile(IEnumerable<ProfileField> fields)
        {
            string sel = string.Join(",", fields.Select(f => f.Name));
            string json = Get("people/~:(" + sel + ")?format=json&oauth_consumer_key=" + Esc(consumerKey) + "&oauth_token=" + Esc(accessToken == null ? "" : accessToken.Token));
            using (var doc = JsonDocument.Parse(json))
                return Person.From(doc.RootElement);
        }

        static string Url(string path)
        {
            return ServiceUrl + path;
        }

        static string Get(string path)
        {
            using (var resp = http.GetAsync(Url(path)).GetAwaiter().GetResult())
            {
                resp.EnsureSuccessStatusCode();
                return resp.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
        }

        static Dictionary<string, string> Form(string body)
        {
            var d = new Dictionary<string, string>();
            foreach (var pair in body.Trim().Split('&'))
            {
                int n = pair.IndexOf('=');
                if (n > 0)
                    d[Uri.UnescapeDataString(pair.Substring(0, n))] = Uri.UnescapeDataString(pair.Substring(n + 1));
            }
            return d;
        }

        static string Esc(string s)
        {
            return Uri.EscapeDataString(s ?? "");
        }
    }
}

namespace LinkedINSharp.Model.OAuth
{
    public class OAuthToken
    {
        public OAuthToken(string token, string secret)
        {
            Token = token;
            Secret = secret;
        }

        public string Token { get; private set; }
        public string Secret { get; private set; }
    }

    public class RequestToken : OAuthToken
    {
        public RequestToken(string token, string secret) : base(token, secret)
        {
        }
    }

    public class AccessToken : OAuthToken
    {
        public AccessToken(string token, string secret) : base(token, secret)
        {
        }
    }
}

namespace LinkedINSharp.Model.People
{
    public class FieldSelector
    {
        public FieldSelector(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class ProfileField : FieldSelector
    {
        ProfileField(string name) : base(name)
        {
        }

        public static readonly ProfileField[] All =
        {
            new ProfileField("first-name"), new ProfileField("last-name"), new ProfileField("email-address"),
            new ProfileField("location"), new ProfileField("positions"), new ProfileField("phone-numbers")
        };
    }

    public class Country
    {
        public string Code { get; set; }
    }

    public class Location
    {
        public string Name { get; set; }
        public Country Country { get; set; }
    }

    public class Company
    {
        public string Name { get; set; }
    }

    public class Position
    {
        public string Title { get; set; }
        public Company Company { get; set; }
    }

    public class TelephoneNumber
    {
        public string PhoneNumber { get; set; }
    }

    // Read from the people API's JSON (firstName, lastName, emailAddress, location, positions.values, phoneNumbers.values).
    public class Person
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public Location Location { get; set; }
        public Collection<Position> Positions { get; set; } = new Collection<Position>();
        public Collection<TelephoneNumber> PhoneNumbers { get; set; } = new Collection<TelephoneNumber>();

        internal static Person From(JsonElement j)
        {
            var p = new Person { FirstName = Str(j, "firstName"), LastName = Str(j, "lastName"), EmailAddress = Str(j, "emailAddress") };
            JsonElement loc;
            if (j.TryGetProperty("location", out loc) && loc.ValueKind == JsonValueKind.Object)
            {
                JsonElement c;
                p.Location = new Location { Name = Str(loc, "name"), Country = new Country() };
                if (loc.TryGetProperty("country", out c) && c.ValueKind == JsonValueKind.Object)
                    p.Location.Country.Code = Str(c, "code");
            }
            foreach (var v in Values(j, "positions"))
            {
                JsonElement c;
                var pos = new Position { Title = Str(v, "title"), Company = new Company() };
                if (v.TryGetProperty("company", out c) && c.ValueKind == JsonValueKind.Object)
                    pos.Company.Name = Str(c, "name");
                p.Positions.Add(pos);
            }
            foreach (var v in Values(j, "phoneNumbers"))
                p.PhoneNumbers.Add(new TelephoneNumber { PhoneNumber = Str(v, "phoneNumber") });
            return p;
        }

        static string Str(JsonElement j, string name)
        {
            JsonElement v;
            return j.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        static IEnumerable<JsonElement> Values(JsonElement j, string name)
        {
            JsonElement v, vals;
            if (j.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.Object && v.TryGetProperty("values", out vals) && vals.ValueKind == JsonValueKind.Array)
                return vals.EnumerateArray().ToList();
            return new JsonElement[0];
        }
    }
}
