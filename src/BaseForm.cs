using System.Windows.Forms;

namespace Brivato.Erp.PrintClient
{
    /// <summary>
    /// The base of the client's windows.
    /// </summary>
    public class BaseForm : Form
    {
    }
}
