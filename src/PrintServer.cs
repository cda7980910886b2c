/*
 * Client proxy for the remote print service. Each public method wraps one remote call by name and
 * sends it through Invoke, which posts the arguments to the site bound at construction and either
 * returns the decoded result or throws. Clients register, poll for data keys, fetch each document
 * by key and report results back.
 */
using System;
using Brivato.DI.Core;

namespace Brivato.Erp.PrintClient
{
	public class PrintServer
	{
		private SiteInfo site;
		public SiteInfo Site
		{
			get { return site; }
		}

		public PrintServer(SiteInfo site)
		{
			this.site = site;
		}

		public void Register(PrintClientInfo info)
		{
			Invoke("Register", typeof(void), new object[] { info });
		}

		public void UnRegister(string pncGuid)
		{
			Invoke("UnRegister", typeof(void), new object[] { pncGuid });
		}

		public string CheckClient(string pncGuid)
		{
			return (string)Invoke("CheckClient", typeof(string), new object[] { pncGuid });
		}

		public string GetDataVersion(string pncGuid, string[] printers)
		{
			return (string)Invoke("GetDataVersion", typeof(string), new object[] { pncGuid, printers });
		}

		public int[] GetDataList(string pncGuid)
		{
			return (int[])Invoke("GetDataList", typeof(int[]), new object[] { pncGuid });
		}

		public PrintDataInfo GetData(int docKey)
		{
			return (PrintDataInfo)Invoke("GetData", typeof(PrintDataInfo), new object[] { docKey });
		}

		public void Feedback(PrintResultInfo result)
		{
			Invoke("Feedback", typeof(void), new object[] { result });
		}

		/// <summary>
		/// The query string carries the site URL, the configured site ID and token, a fixed version
		/// and the method name. A failed result is rethrown as an exception rather than returned.
		/// </summary>
		protected object Invoke(string method, Type returnType, params object[] methodParams)
		{
			string url = string.Format("{0}?site={1}&token={2}&version=v1.0&class={3}&method={4}"
				, Site.SiteUrl, Cfg.SiteID, Cfg.SiteToken, "PrintClient.Server", method);
			string para = Brivato.DI.Core.Helper.Encrypt(Jcv.PaToJson(methodParams), Site.SiteProtocol, Site.SitePublicKey);
			string json = HTTP.WebPost(url, para);
			HttpResult res = Jcv.ToResult(json, returnType);
			if (res.IsFail())
				throw res.ToExcept();
			else
				return res.Result;
		}
	}
}
