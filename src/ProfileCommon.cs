using System.Web;

/// <summary>
/// The signed-in user's profile as the pages use it: UserName is the user id the sign-in put in
/// the session, and SaveProfile() stores it back there.
/// </summary>
public class ProfileCommon
{
    public string UserName { get; set; }

    public ProfileCommon()
    {
        object userId = HttpContext.Current.Session["UserId"];
        UserName = userId == null ? null : userId.ToString();
    }

    public void SaveProfile()
    {
        HttpContext.Current.Session["UserId"] = UserName;
    }
}
