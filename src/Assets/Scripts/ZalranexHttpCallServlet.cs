/*
 * Wraps the game server's named calls as blocking HTTP POSTs: each public method pairs its
 * arguments with form field names and passes them to CallServlet, which posts them as a
 * URL-encoded form to the server address joined with the call's name and returns the response
 * body. A non-success status, a thrown exception or the timeout all yield the string SERVER_ERROR
 * instead of an exception, so callers must compare the result against it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace Zalranex_Http
{
    // 게임 서버 호출: 서버 주소는 MATHDUNK_SERVER, 기본값 http://localhost:8411/
    public class ZalranexHttpCallServlet
    {
        /// <summary>
        /// Shared by every instance; Send blocks the calling thread until the reply arrives or five
        /// seconds pass.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private readonly string serverUrl = Environment.GetEnvironmentVariable("MATHDUNK_SERVER") ?? "http://localhost:8411/";

        public string MATHDUNK_insertMemberInfo(string userId, string userIp, string osType)
        {
            return CallServlet("MATHDUNK_insertMemberInfo", "userId", userId, "userIp", userIp, "osType", osType);
        }

        public string MATHDUNK_selectUserInfo(string userId, string userIp)
        {
            return CallServlet("MATHDUNK_selectUserInfo", "userId", userId, "userIp", userIp);
        }

        public string MATHDUNK_updateUserInfo(string userId, string score, string maxScore, string deviceId)
        {
            return CallServlet("MATHDUNK_updateUserInfo", "userId", userId, "score", score, "maxScore", maxScore, "deviceId", deviceId);
        }

        public string MATHDUNK_updateCoinInfo(string userId, string coin, string userIp)
        {
            return CallServlet("MATHDUNK_updateCoinInfo", "userId", userId, "coin", coin, "userIp", userIp);
        }

        public string MATHDUNK_insertUserCharacter(string userId, string item, string userIp)
        {
            return CallServlet("MATHDUNK_insertUserCharacter", "userId", userId, "item", item, "userIp", userIp);
        }

        public string MATHDUNK_selectUserItemInfo(string userId)
        {
            return CallServlet("MATHDUNK_selectUserItemInfo", "userId", userId);
        }

        public string MATHDUNK_selectUserRankingNumberUpDown(string userId)
        {
            return CallServlet("MATHDUNK_selectUserRankingNumberUpDown", "userId", userId);
        }

        // 이름, 값 쌍을 폼으로 보내고 응답 글을 돌려줌. 실패하면 SERVER_ERROR
        private string CallServlet(string servletName, params string[] namesAndValues)
        {
            try
            {
                List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
                // Arguments alternate name and value: ("userId", "u1", "score", "7") gives fields
                // userId=u1 and score=7. An odd count reads past the end, and the resulting
                // IndexOutOfRangeException becomes SERVER_ERROR.
                for (int i = 0; i < namesAndValues.Length; i += 2)
                {
                    form.Add(new KeyValuePair<string, string>(namesAndValues[i], namesAndValues[i + 1]));
                }
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, serverUrl.TrimEnd('/') + "/" + servletName);
                request.Content = new FormUrlEncodedContent(form);
                using (HttpResponseMessage response = httpClient.Send(request))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        return "SERVER_ERROR";
                    }
                    // The body is returned unparsed, so a server that itself answers SERVER_ERROR
                    // looks the same as a local failure.
                    return new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                }
            }
            catch (Exception)
            {
                return "SERVER_ERROR";
            }
        }
    }
}
