using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;

/// <summary>
/// Empty page class; the generated stores_suppliers_aspx handler derives from it, so it must stay
/// public.
/// </summary>
public partial class Suppliers : System.Web.UI.Page
{
    
}
