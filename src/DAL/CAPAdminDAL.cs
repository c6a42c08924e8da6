using System.Data;

namespace NsCAPDAL
{
    /// <summary>What the Stores pages read of the administration module's data.</summary>
    public class CAPAdminDAL
    {
        /// <summary>The departments under the given one; 0 gives every department.</summary>
        public DataTable GetDepartments(int DepartmentId)
        {
            return StoresDb.Query("SELECT DepartmentId, DepartmentName, DepartmentCode, ParentDepartmentId FROM Departments"
                + " WHERE @DepartmentId = 0 OR (ParentDepartmentId = @DepartmentId AND DepartmentId <> @DepartmentId) ORDER BY DepartmentName",
                "@DepartmentId", DepartmentId);
        }
    }
}
