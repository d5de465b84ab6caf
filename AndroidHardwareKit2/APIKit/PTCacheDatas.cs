using System.Collections.Generic;
using System.Net;

namespace Zaltatia.APIKit
{
	public static class PTCacheDatas
	{
		static Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();

		public static byte[] GetURLDatas(string url)
		{
			lock (cache)
			{
				if (!cache.ContainsKey(url))
					cache[url] = new WebClient().DownloadData(url);
				return cache[url];
			}
		}
	}
}
