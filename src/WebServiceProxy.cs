using System.Xml.Serialization;
using System.Web.Services;

namespace Brivato.Erp.PrintClient
{
	public enum RunStatus
	{
		Running,

		WaitStop,

		Stop,
	}


	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
	public delegate void GetAccountsCompletedEventHandler(object sender, GetAccountsCompletedEventArgs e);

	public class GetAccountsCompletedEventArgs : System.EventArgs
	{
	}

}
