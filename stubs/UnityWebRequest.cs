// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP GET, done when Send is called.
// The setting WEB_HOST (for example http://127.0.0.1:8000) replaces the URL's scheme and host, so
// that a run reaches a server on this machine.
using System.Net.Http;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : System.IDisposable
	{
		string url;
		public bool isNetworkError,isHttpError;
		public long responseCode;
		public DownloadHandler downloadHandler=new DownloadHandler();
		public static UnityWebRequest Get(string uri)
		{
			UnityWebRequest www=new UnityWebRequest();
			www.url=uri;
			return www;
		}
		public object Send()
		{
			string host=System.Environment.GetEnvironmentVariable("WEB_HOST");
			if(!string.IsNullOrEmpty(host))
			{
				url=host.TrimEnd('/')+new System.Uri(url).PathAndQuery;
			}
			try
			{
				using(HttpClient client=new HttpClient())
				{
					HttpResponseMessage r=client.GetAsync(url).Result;
					responseCode=(long)r.StatusCode;
					isHttpError=responseCode>=400;
					downloadHandler.text=r.Content.ReadAsStringAsync().Result;
				}
			}
			catch(System.AggregateException)
			{
				isNetworkError=true;
			}
			return null;
		}
		public void Dispose()
		{
		}
	}

	public class DownloadHandler
	{
		public string text;
	}
}
