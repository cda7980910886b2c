  
/*
 * Carries one print job as returned by PrintServer.GetData: its key, target printer name, mode and
 * style strings, and two byte arrays of content. Every member is a plain get/set property with no
 * checks.
 */
namespace Brivato.Erp.PrintClient
{
	public class PrintDataInfo
	{
		private int docKey;
		public int DocKey
		{
			get { return docKey; }
			set { docKey = value; }
		}
		private string printer;
		public string Printer
		{
			get { return printer; }
			set { printer = value; }
		}
		private string prnMode;
		public string PrnMode
		{
			get { return prnMode; }
			set { prnMode = value; }
		}
		private string prnStyle;
		public string PrnStyle
		{
			get { return prnStyle; }
			set { prnStyle = value; }
		}
		private byte[] prnStream;
		public byte[] PrnStream
		{
			get { return prnStream; }
			set { prnStream = value; }
		}
		private byte[] prnData;
		public byte[] PrnData
		{
			get { return prnData; }
			set { prnData = value; }
		}
	}
}
