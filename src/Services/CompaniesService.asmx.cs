/*
 * Provides script-callable web methods to list, insert and update companies. Each one passes its
 * arguments as named SqlParameters to a stored procedure via DBAccess.GetData, serializes the
 * returned table to JSON with DataSerializer, and on any exception logs it through ErrorLogger and
 * returns null. Results are whatever rows each procedure selects, so an insert or update that
 * selects nothing yields "[]", which callers must tell apart from the null returned on failure.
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
    public class CompaniesService : System.Web.Services.WebService
    {
        [System.Web.Services.WebMethod]
        public string GetAllCompanies()
        {
            try
            {
                // No procedure arguments are needed, but GetData iterates the list, so it must be
                // empty rather than null.
                List<SqlParameter> parameters = new List<SqlParameter>();
                DataTable dt = DBAccess.GetData("SP_JA_GetAllCompanies", parameters);
                return DataSerializer.SerializeData(dt);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex);
                return null;
            }
        }

        [System.Web.Services.WebMethod]
        public string InsertNewCompany(string iclogo, string icname, string icstatus)
        {
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@iclogo", iclogo));
                parameters.Add(new SqlParameter("@icname", icname));
                // Status is sent as a string; any check of allowed values is left to the
                // procedure.
                parameters.Add(new SqlParameter("@icstatus", icstatus));
                DataTable dt = DBAccess.GetData("SP_JA_InsertNewCompany", parameters);
                return DataSerializer.SerializeData(dt);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex);
                return null;
            }
        }

        [System.Web.Services.WebMethod]
        public string UpdateCompany(int ucid, string uclogo, string ucname, string ucstatus)
        {
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                // The integer id is added first, but stored-procedure parameters bind by name, so
                // the order of this list does not matter.
                parameters.Add(new SqlParameter("@ucid", ucid));
                parameters.Add(new SqlParameter("@uclogo", uclogo));
                parameters.Add(new SqlParameter("@ucname", ucname));
                parameters.Add(new SqlParameter("@ucstatus", ucstatus));
                DataTable dt = DBAccess.GetData("SP_JA_UpdateCompany", parameters);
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
