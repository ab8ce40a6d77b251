/*
 * Exposes article reads, inserts and updates as script-callable web methods, each running one
 * stored procedure through DBAccess.GetData and returning its result table as a JSON string built
 * by DataSerializer. Every method takes the same path: it builds a list of SqlParameter objects
 * whose names match the procedure's parameters, fills a DataTable, and serializes it. On any
 * exception it logs through ErrorLogger and returns null instead of throwing, so callers must
 * treat null as failure and an empty JSON array as success with no rows.
 */
using ElraTor.Helper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.UI;

namespace ElraTor
{
    /// <summary>
    /// ScriptService lets browser script call these web methods directly, in addition to SOAP.
    /// </summary>
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    [System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class ArticlesService : System.Web.Services.WebService
    {
        [System.Web.Services.WebMethod]
        public string GetAllArticles()
        {
            try
            {
                // The procedure takes no arguments, so an empty list is passed; GetData still
                // needs a non-null list because it loops over it.
                List<SqlParameter> parameters = new List<SqlParameter>();
                DataTable dt = DBAccess.GetData("SP_JA_GetAllArticles", parameters);
                return DataSerializer.SerializeData(dt);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex);
                return null;
            }
        }

        [System.Web.Services.WebMethod]
        public string InsertNewArticle(string iacompany, string iaimageurl, string iatitle, string ialink, string iacreatedat, string iaarticlecontent)
        {
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@iacompany", iacompany));
                parameters.Add(new SqlParameter("@iaimageurl", iaimageurl));
                parameters.Add(new SqlParameter("@iatitle", iatitle));
                parameters.Add(new SqlParameter("@ialink", ialink));
                // The creation date arrives as a string and is sent unconverted, so parsing it is
                // left to SQL Server and the procedure.
                parameters.Add(new SqlParameter("@iacreatedat", iacreatedat));
                parameters.Add(new SqlParameter("@iaarticlecontent", iaarticlecontent));

                // Any row the procedure selects after inserting comes back as JSON; if it selects
                // nothing, the result is "[]".
                DataTable dt = DBAccess.GetData("SP_JA_InsertNewArticle", parameters);
                return DataSerializer.SerializeData(dt);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex);
                return null;
            }
        }

        [System.Web.Services.WebMethod]
        public string UpdateArticle(int uaid, string uacompany, string uaimageurl, string uatitle, string ualink, string uacreatedat, string uaarticlecontent)
        {
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@uaid", uaid));
                parameters.Add(new SqlParameter("@uacompany", uacompany));
                parameters.Add(new SqlParameter("@uaimageurl", uaimageurl));
                parameters.Add(new SqlParameter("@uatitle", uatitle));
                parameters.Add(new SqlParameter("@ualink", ualink));
                parameters.Add(new SqlParameter("@uacreatedat", uacreatedat));
                parameters.Add(new SqlParameter("@uaarticlecontent", uaarticlecontent));
               
                DataTable dt = DBAccess.GetData("SP_JA_UpdateArticle", parameters);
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
