// Stand-in for the Webdiyer AspNetPager control (namespace Wuqi.Webdiyer, assembly AspNetPager), which NuGet does not serve.
// What the pages use: PageSize, CurrentPageIndex (1-based), RecordCount, all kept across postbacks, and PageChanged,
// raised when a page link posts back, after CurrentPageIndex is set to that page.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public event EventHandler PageChanged;

        public int PageSize
        {
            get { object value = ViewState["PageSize"]; return value == null ? 10 : (int)value; }
            set { ViewState["PageSize"] = value; }
        }

        public int CurrentPageIndex
        {
            get { object value = ViewState["CurrentPageIndex"]; return value == null ? 1 : (int)value; }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public int RecordCount
        {
            get { object value = ViewState["RecordCount"]; return value == null ? 0 : (int)value; }
            set { ViewState["RecordCount"] = value; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.GetPostBackEventReference(this, "");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int pages = (RecordCount + PageSize - 1) / PageSize;
            for (int i = 1; i <= pages; i++)
            {
                if (i == CurrentPageIndex)
                    writer.Write("<span>" + i + "</span> ");
                else
                    writer.Write("<a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString()) + "\">" + i + "</a> ");
            }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            CurrentPageIndex = int.Parse(eventArgument);
            if (PageChanged != null)
                PageChanged(this, EventArgs.Empty);
        }
    }
}
