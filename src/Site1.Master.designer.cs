namespace ElraTor
{
    public partial class Site1
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;
    }
}
