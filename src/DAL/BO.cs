namespace NsCAPBO
{
    /// <summary>Business objects of the Stores pages; the pages only hold them.</summary>
    public class CAPStoresBO
    {
    }

    public class CAPAdminBO
    {
    }
}
