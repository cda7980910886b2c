using System;

namespace Brivato.Erp.PrintClient
{
	/// <summary>
	/// The result of one print job, sent back to the server by DocKey.
	/// </summary>
	public class PrintResultInfo
	{
		private int docKey;
		public int DocKey
		{
			get { return docKey; }
			set { docKey = value; }
		}
		private DateTime prnDate;
		public DateTime PrnDate
		{
			get { return prnDate; }
			set { prnDate = value; }
		}
		private string prnMsg;
		public string PrnMsg
		{
			get { return prnMsg; }
			set { prnMsg = value; }
		}
		/// <summary>
		/// "Y" when the job was printed, "N" when it failed.
		/// </summary>
		private string prnStatus;
		public string PrnStatus
		{
			get { return prnStatus; }
			set { prnStatus = value; }
		}
	}
}
