/*
 * Declares the contract a printer implementation uses to print one fetched document through a
 * server.
 */
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using ADODB;
using Brivato.DI.Core;
using Brivato.Erp.PrintClient;

namespace Brivato.Erp.PrintClient
{
	public interface IPrintProvider
	{
		void Print(PrintServer server, PrintDataInfo data);
	}
}
