/*
 * Checks a username and password pair by passing both to a stored procedure and returning its
 * result rows as JSON, or null after logging any exception.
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
    public class DashboardService : System.Web.Services.WebService
    {
        [System.Web.Services.WebMethod]
        public string CheckLoginCredentials(string lusername, string lpassword)
        {
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@lusername", lusername));
                parameters.Add(new SqlParameter("@lpassword", lpassword));
                DataTable dt = DBAccess.GetData("SP_JA_CheckLoginCredentials", parameters);
                // Whatever rows the procedure returns for the pair come back as JSON; when it
                // returns none the string is "[]", so callers must read the content rather than
                // test for null.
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
