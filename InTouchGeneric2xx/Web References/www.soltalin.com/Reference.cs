// The web-reference proxy of the www.soltalin.com news/dealer web service (the generated "Web Reference"
// Reference.cs was missing), written from its callers PeldeFen/News.cs and PeldeFen/StoresLocator.cs:
// a WCF client on BasicHttpBinding (SOAP 1.1, XmlSerializer) to http://www.soltalin.com/InTouch.asmx.
using System;
using System.ServiceModel;

namespace InTouch_Generic_2.x.x_A.www.soltalin.com
{
	public enum Language
	{
		English, French
	}

	public class News
	{
		public string Title;
		public string Subtitle;
		public string URL;
	}

	public class Store
	{
		public int IdCompagnie;
		public string NomCompagnie;
		public string Adresse1;
		public string Adresse2;
		public string Ville;
		public string Province;
		public string CodePostal;
		public string Telephone;
		public string TypeCompagnie;
		public double Latitude;
		public double Longitude;
	}

	[ServiceContract(Namespace = "http://www.soltalin.com/")]
	[XmlSerializerFormat]
	public interface InTouchSoap
	{
		[OperationContract(Action = "http://www.soltalin.com/GetNews")]
		News[] GetNews(string firmwareID, Language lang);

		[OperationContract(Action = "http://www.soltalin.com/GetStores")]
		Store[] GetStores(double lat, double lon, double latBias, double lonBias, string firmwareID, Language lang);
	}

	public class InTouch : ClientBase<InTouchSoap>, InTouchSoap, IDisposable
	{
		public InTouch() : base(new BasicHttpBinding { MaxReceivedMessageSize = 1 << 20 }, new EndpointAddress("http://www.soltalin.com/InTouch.asmx"))
		{
		}

		public News[] GetNews(string firmwareID, Language lang)
		{
			return Channel.GetNews(firmwareID, lang);
		}

		public Store[] GetStores(double lat, double lon, double latBias, double lonBias, string firmwareID, Language lang)
		{
			return Channel.GetStores(lat, lon, latBias, lonBias, firmwareID, lang);
		}

		public void Dispose()
		{
			if (State == CommunicationState.Faulted)
				Abort();
			else
				Close();
		}
	}
}
