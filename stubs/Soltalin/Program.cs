// Stands in for the www.soltalin.com web service of the in.touch app: the SOAP news/dealer service
// (/InTouch.asmx: GetNews, GetStores, answered from data.xml beside the program), the news pages and their images.
// Run: dotnet Soltalin.dll --urls http://127.0.0.3:80 (reached as www.soltalin.com through the run's hosts file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using SoapCore;
using InTouch_Generic_2.x.x_A.www.soltalin.com;

namespace Soltalin
{
	public class NewsItem
	{
		[XmlAttribute] public string FirmwareID;
		[XmlAttribute] public Language Language;
		[XmlAttribute] public string Title;
		[XmlAttribute] public string Subtitle;
		[XmlAttribute] public string Link;
	}

	[XmlRoot("Soltalin")]
	public class Data
	{
		[XmlElement("News")] public List<NewsItem> News = new List<NewsItem>();
		[XmlElement("Store")] public List<Store> Stores = new List<Store>();
	}

	public class Service : InTouchSoap
	{
		public static Data Data;
		readonly IHttpContextAccessor http;

		public Service(IHttpContextAccessor http)
		{
			this.http = http;
		}

		public News[] GetNews(string firmwareID, Language lang)
		{
			string root = "http://" + http.HttpContext.Request.Host + "/news/";
			return Data.News.Where(n => n.FirmwareID == firmwareID && n.Language == lang)
				.Select(n => new News { Title = n.Title, Subtitle = n.Subtitle, URL = root + Data.News.IndexOf(n) }).ToArray();
		}

		public Store[] GetStores(double lat, double lon, double latBias, double lonBias, string firmwareID, Language lang)
		{
			return Data.Stores.Where(s => Math.Abs(s.Latitude - lat) <= latBias && Math.Abs(s.Longitude - lon) <= lonBias).ToArray();
		}
	}

	public static class Program
	{
		// a 1x1 transparent PNG: the placeholder of every news image
		static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGBgAAAABQABpfZFQAAAAABJRU5ErkJggg==");

		public static void Main(string[] args)
		{
			using (var f = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "data.xml")))
				Service.Data = (Data)new XmlSerializer(typeof(Data)).Deserialize(f);
			var builder = WebApplication.CreateBuilder(args);
			builder.Services.AddSoapCore();
			builder.Services.AddHttpContextAccessor();
			builder.Services.AddSingleton<InTouchSoap, Service>();
			var app = builder.Build();
			((IApplicationBuilder)app).UseSoapEndpoint<InTouchSoap>("/InTouch.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
			// the news page as PTView_Publicity reads it: the first <a href="…"> holding an <img src="…"> (relative to the page URL)
			app.MapGet("/news/{id:int}", (int id) => id < 0 || id >= Service.Data.News.Count ? Results.NotFound()
				: Results.Content("<html><body><a href=\"" + Service.Data.News[id].Link + "\"><img src=\"banner.png\"></a></body></html>", "text/html"));
			app.MapGet("/news/{id:int}/{file}", () => Results.Bytes(Blank, "image/png"));
			app.Run();
		}
	}
}
