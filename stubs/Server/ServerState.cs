// Stand-in du backend : l'état en mémoire, chargé de seed.json. Les dates du seed sont des décalages en jours depuis
// aujourd'hui : "today", "today+3", "today-2 08:30" deviennent une date; "datekey:today+3" devient la clé yyyyMMdd.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelberia.Mobile;
using Pelberia.Mobile.Models;

namespace Pelberia.Server
{
    public sealed class ServerState
    {
        private static readonly Regex DayOffset = new Regex(@"^(datekey:)?today([+-]\d+)?( \d\d:\d\d)?$");
        private readonly string seedPath;
        private readonly SymmetricSecurityKey signingKey = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
        private readonly Dictionary<string, object> areas = new Dictionary<string, object>();
        private JObject seed;
        private int lastId;

        public ServerState(string seedPath)
        {
            this.seedPath = seedPath;
            Reset();
        }

        public List<Employee> Employees { get; private set; }

        public List<VersionModel> Versions { get; private set; }

        public ShellData Shell { get; private set; }

        // Ce que le serveur a « envoyé » (courriels, textos, journaux) : ce qu'un job écrit et qu'aucune lecture ne rend.
        public List<string> Outbox { get; } = new List<string>();

        // Recharge le seed : l'état redevient celui du départ.
        public void Reset()
        {
            seed = JObject.Parse(File.ReadAllText(seedPath));
            ResolveDates(seed);
            areas.Clear();
            Outbox.Clear();
            lastId = 100000;
            Employees = seed["employees"].ToObject<List<Employee>>();
            Versions = seed["versions"].ToObject<List<VersionModel>>();
            Shell = seed["shell"].ToObject<ShellData>();
        }

        // Les données d'un domaine (news, training, time, profile), lues une fois du seed puis gardées.
        public T Area<T>(string name) where T : new()
        {
            if (!areas.TryGetValue(name, out object data))
            {
                var section = seed[name];
                data = section != null ? section.ToObject<T>() : new T();
                areas[name] = data;
            }

            return (T)data;
        }

        public int NextId() => ++lastId;

        public Employee Find(string username)
            => Employees.FirstOrDefault(e => e.Username == username) ?? throw new KeyNotFoundException("Unknown employee " + username);

        public Employee FindById(string id)
            => Employees.FirstOrDefault(e => e.Id == id) ?? throw new KeyNotFoundException("Unknown employee id " + id);

        public string IssueToken(Employee employee)
        {
            var token = new JwtSecurityToken("Issuer", "Audience", new[] { new Claim(JwtRegisteredClaimNames.Sub, employee.Username) },
                expires: DateTime.UtcNow.AddHours(1), signingCredentials: new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256));
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        public Employee FromToken(string authorization)
        {
            if (string.IsNullOrEmpty(authorization) || !authorization.StartsWith("Bearer "))
            {
                return null;
            }

            try
            {
                var parameters = new TokenValidationParameters { ValidIssuer = "Issuer", ValidAudience = "Audience", IssuerSigningKey = signingKey };
                var principal = new JwtSecurityTokenHandler { MapInboundClaims = false }.ValidateToken(authorization.Substring(7), parameters, out _);
                return Employees.FirstOrDefault(e => e.Username == principal.FindFirst(JwtRegisteredClaimNames.Sub)?.Value);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void ResolveDates(JToken token)
        {
            foreach (var value in token.SelectTokens("..*").OfType<JValue>().Where(v => v.Type == JTokenType.String).ToList())
            {
                var match = DayOffset.Match((string)value.Value);
                if (!match.Success)
                {
                    continue;
                }

                var date = DateTime.Today.AddDays(match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 0);
                if (match.Groups[3].Success)
                {
                    date = date.Add(TimeSpan.Parse(match.Groups[3].Value.Trim()));
                }

                value.Value = match.Groups[1].Success ? (object)int.Parse(date.ToString("yyyyMMdd")) : date;
            }
        }
    }

    // Un employé tel que le serveur le garde : l'utilisateur de l'app, plus ce que seul le serveur connaît.
    public class Employee : UserWithSettings
    {
        public DateTime BirthDay { get; set; }

        public bool Linked { get; set; }

        public string Email { get; set; }

        public bool NewsFeedBirthdayConsent { get; set; }

        // Ce que l'app reçoit : l'utilisateur sans son mot de passe.
        public UserWithSettings ToUser()
        {
            var user = JObject.FromObject(this).ToObject<UserWithSettings>();
            user.Password = null;
            return user;
        }
    }

    // Réglages du démarrage : fonctions actives du support mobile.
    public class ShellData
    {
        public bool ApprobationSolvafenActive { get; set; }
    }
}
