// Stand-in for MathDunk's game server. Not the real server: it answers the client's seven MATHDUNK_ calls
// (Zalranex_Http.ZalranexHttpCallServlet) over HTTP on 127.0.0.1, and keeps its members in a plain text file,
// read when it starts and written on each change: one line a member, id,os,coins,best,items,country
// (items joined by |). Country: no address lookup here, the server's own region.
// Settings: MATHDUNK_PORT (8411), MATHDUNK_MEMBERS (~/.mathdunk/members.txt).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class MemberServer : IDisposable
    {
        class Member
        {
            public string id, os, country;
            public int coins, best;
            public List<string> items = new List<string>();
        }

        readonly HttpListener listener = new HttpListener();
        readonly string membersFile;
        readonly List<Member> members = new List<Member>();

        public MemberServer(int port, string membersFile)
        {
            this.membersFile = membersFile;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        public static void Main()
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            int port = int.Parse(Environment.GetEnvironmentVariable("MATHDUNK_PORT") ?? "8411");
            string file = Environment.GetEnvironmentVariable("MATHDUNK_MEMBERS") ?? Path.Combine(home, ".mathdunk", "members.txt");
            new MemberServer(port, file).Start();
            Console.WriteLine("game server stand-in on 127.0.0.1:" + port + ", members in " + file);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            if (File.Exists(membersFile))
                foreach (string[] f in File.ReadAllLines(membersFile).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).Select(l => l.Split(',')))
                    members.Add(new Member
                    {
                        id = f[0], os = f[1], coins = int.Parse(f[2]), best = int.Parse(f[3]),
                        items = f[4].Split('|', StringSplitOptions.RemoveEmptyEntries).ToList(), country = f[5],
                    });
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Close();

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                NameValueCollection form = HttpUtility.ParseQueryString(body);
                string answer = Answer(context.Request.Url.AbsolutePath.Trim('/'), form);
                context.Response.StatusCode = answer == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "no such servlet");
                context.Response.OutputStream.Write(bytes);
                context.Response.Close();
            }
        }

        string Answer(string servlet, NameValueCollection form)
        {
            Member member = members.FirstOrDefault(m => m.id == form["userId"]);
            if (servlet == "MATHDUNK_insertMemberInfo")
            {
                if (member != null) return "duplication";
                members.Add(new Member { id = form["userId"], os = form["osType"], coins = 80, items = { "0" }, country = RegionInfo.CurrentRegion.TwoLetterISORegionName });
                return Save();
            }
            if (member == null) return servlet.StartsWith("MATHDUNK_") ? "N" : null;
            switch (servlet)
            {
                case "MATHDUNK_selectUserInfo":
                    return string.Join(",", member.id, member.coins, member.best, member.os);
                case "MATHDUNK_updateUserInfo":
                    member.best = int.Parse(form["maxScore"]);
                    return Save();
                case "MATHDUNK_updateCoinInfo":
                    member.coins = int.Parse(form["coin"]);
                    return Save();
                case "MATHDUNK_insertUserCharacter":
                    if (!member.items.Contains(form["item"])) member.items.Add(form["item"]);
                    return Save();
                case "MATHDUNK_selectUserItemInfo":
                    return string.Join("|", member.items);
                case "MATHDUNK_selectUserRankingNumberUpDown":
                    return Ranking(member);
            }
            return null;
        }

        // 회원 수, 그리고 위, 본인, 아래 순위 (rank,id,score,os,country); 1위는 위가 없음
        string Ranking(Member member)
        {
            List<Member> ranked = members.OrderByDescending(m => m.best).ToList();
            int place = ranked.IndexOf(member);
            IEnumerable<int> rows = Enumerable.Range(place - 1, 3).Where(i => i >= 0 && i < ranked.Count);
            return ranked.Count + "|" + string.Join("|", rows.Select(i => string.Join(",", i + 1, ranked[i].id, ranked[i].best, ranked[i].os, ranked[i].country)));
        }

        string Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(membersFile)));
            File.WriteAllLines(membersFile, new[] { "# id,os,coins,best,items,country" }.Concat(
                members.Select(m => string.Join(",", m.id, m.os, m.coins, m.best, string.Join("|", m.items), m.country))));
            return "Y";
        }
    }
}
