// Stand-in for the sign-in service's client permissions (see stubs/SignIn.cs): this stand-in has
// no roles, so GetPermissions grants edit, delete and new to every signed-in user.
var CanEdit = false, CanDelete = false, Cannew = false;
function GetPermissions() {
    CanEdit = true;
    CanDelete = true;
    Cannew = true;
}
