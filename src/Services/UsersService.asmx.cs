/*
 * Exposes script-callable web methods to list, create and update users, each running a single
 * stored procedure through DBAccess.GetData. Each method names its parameters after its arguments
 * and returns the resulting rows as a JSON string from DataSerializer. Failures of any kind, from
 * connection errors to procedure errors, are caught, written to the error log by ErrorLogger, and
 * reported to the caller only as a null return.
 */
using ElraTor.Helper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.UI;

namespace ElraTor.Services
{
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    [System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class UsersService : System.Web.Services.WebService
    {
        [System.Web.Services.WebMethod]
        public string GetAllUsers()
        {
            try
            {
                // An empty, non-null list is required because GetData loops over it.
                List<SqlParameter> parameters = new List<SqlParameter>();
                DataTable dt = DBAccess.GetData("SP_JA_GetAllUsers", parameters);
                return DataSerializer.SerializeData(dt);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex);
                return null;
            }
        }

        [System.Web.Services.WebMethod]
        public string InsertNewUser(string iufirstname, string iulastname, string iuusertype, string iustatus, string iuusername, string iupassword)
        {
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@iufirstname", iufirstname));
                parameters.Add(new SqlParameter("@iulastname", iulastname));
                parameters.Add(new SqlParameter("@iuusertype", iuusertype));
                parameters.Add(new SqlParameter("@iustatus", iustatus));
                parameters.Add(new SqlParameter("@iuusername", iuusername));
                // All six values are passed exactly as received; any validation or conversion of
                // the type and status strings is left to the procedure.
                parameters.Add(new SqlParameter("@iupassword", iupassword));
                DataTable dt = DBAccess.GetData("SP_JA_InsertNewUser", parameters);
                return DataSerializer.SerializeData(dt);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex);
                return null;
            }
        }

        [System.Web.Services.WebMethod]
        public string UpdateUsers(int uuid, string uufirstname, string uulastname, string uuusertype, string uustatus, string uuusername, string uupassword)
        {
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                // uuid is an int, so a non-numeric value from the client fails during web-method
                // argument binding before this method runs, and no log entry is written.
                parameters.Add(new SqlParameter("@uuid", uuid));
                parameters.Add(new SqlParameter("@uufirstname", uufirstname));
                parameters.Add(new SqlParameter("@uulastname", uulastname));
                parameters.Add(new SqlParameter("@uuusertype", uuusertype));
                parameters.Add(new SqlParameter("@uustatus", uustatus));
                parameters.Add(new SqlParameter("@uuusername", uuusername));
                parameters.Add(new SqlParameter("@uupassword", uupassword));
                DataTable dt = DBAccess.GetData("SP_JA_UpdateUser", parameters);
                return DataSerializer.SerializeData(dt);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex);
                return null;
            }
        }
    }
}
