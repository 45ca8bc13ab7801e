using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Engine
{
    public static class DataUploader
    {
        /// <summary>
        /// Posts the data as the JSON body and returns the reply text; null on any failure,
        /// the same as EngineWebClient.DownloadStringAsync.
        /// </summary>
        public static async Task<string> PostJsonDataAsync(string url, string data, double timeoutInSeconds = 30.0)
        {
            EngineWebClient.SetupSecurityProtocol();

            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(timeoutInSeconds) })
                using (var response = await client.PostAsync(url, new StringContent(data ?? "", Encoding.UTF8, "application/json")))
                {
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }
    }
}
