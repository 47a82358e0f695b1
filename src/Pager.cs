/*
 * Renders a row of paging links as an ASP.NET server control and keeps each visitor's current page
 * in session state. The display settings (page size, how many numbered links to show, link labels,
 * CSS class names and which parts to show) live in ViewState and fall back to defaults. The total
 * page count is a plain field instead. Reading CurrentPageIndex turns the "pager" or "flag" query
 * parameter into a page number and stores it in session. Render then calls rendHtml, which reads
 * that stored page to choose the numbered links and the one that gets the current style. A hosting
 * page should therefore set PageAll, read CurrentPageIndex to load its data, and let the control
 * render afterwards.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace netPager
{
    /// <summary>
    /// The designer fills {0} with the tag prefix registered for this assembly, producing markup
    /// such as &lt;cc1:Pager runat="server"&gt;&lt;/cc1:Pager&gt;.
    /// </summary>
    [ToolboxData("<{0}:Pager runat=\"server\"></{0}:Pager>")]
    public class Pager : System.Web.UI.Control
    {
        /// <summary>
        /// These are backing fields for the ViewState properties below. Each getter first resets
        /// its field to the default and then checks ViewState, so these initial values only matter
        /// until the first read or write.
        /// </summary>
        private int pageSize = 10;
        private int numberCount = 5;
        /// <summary>
        /// Unlike the other settings, the total page count is kept neither in ViewState nor in
        /// session, so it returns to 5 on every request. getPageIndex and rendHtml read this field
        /// directly, so PageAll has to be assigned before CurrentPageIndex is read and before
        /// rendering.
        /// </summary>
        private int pageAll =5;
           
        /// <summary>
        /// Holds the last "flag" query value seen by getPageIndex; within this class only that
        /// method reads it.
        /// </summary>
        private string flag = "first";
        //css样式
        private string cssClass="green";
        private string cssCurrent="current";

        private string first = "首页";
        private string pre = "<上一页";
        private string next = "下一页>";
        private string last = "末页";

        private bool isShowFirst = true;
        private bool isShowLast = true;
        private bool isShowNumber = true;
        private bool isShowGo = true;

        // The current page, kept in each visitor's session under this pager's UniqueID.
        private int pageIndex
        {
            get
            {
                // A missing key means this visitor has not used this pager yet in the session, so
                // page 1 is assumed. The setter stores an int, which is the type the cast expects.
                object value = HttpContext.Current.Session["pageIndex" + UniqueID];
                return value == null ? 1 : (int)value;
            }
            set { HttpContext.Current.Session["pageIndex" + UniqueID] = value; }
        }

        
        #region 属性
        [DefaultValue(10), Category("Appearance"), PersistenceMode(PersistenceMode.Attribute), Description("每页显示数量")]
      
        public int PageSize
        {
            get
            {
                // The ViewState entry is the real store, so a value set in markup or code survives
                // postbacks. int.Parse reads back the string form of the int that the setter
                // stored.
                pageSize = 10;
                if (ViewState["pageSize"]!=null)
                {
                    pageSize = int.Parse(ViewState["pageSize"].ToString());
                }
                return pageSize;
            }
            set 
            {
                ViewState["pageSize"] = value;
                pageSize = value;
            }
        }
        [DefaultValue(1), Category("Appearance"), PersistenceMode(PersistenceMode.Attribute), Browsable(false)]
        public int CurrentPageIndex
        {
            get 
            {             
                // This is not a plain read. Each access re-parses the query string and may change
                // the session page, so reading it twice on a "next" request moves two pages: from
                // page 2, the reads give 3 and then 4.
                return getPageIndex();
            }
        }

        [DefaultValue(5), Category("Appearance"), PersistenceMode(PersistenceMode.Attribute), Description("显示的数字个数")]
        public int NumberCount
        {
            get
            {
                numberCount = 5;
                if (ViewState["numberCount"] != null)
                {
                    numberCount = int.Parse(ViewState["numberCount"].ToString());
                }
                return numberCount;
            }           
            
            set { 
               ViewState["numberCount"] = value;
               numberCount = value; 
            }
        }

        [Browsable(false), Category("Appearance"), PersistenceMode(PersistenceMode.Attribute)]
        public int PageAll
        {
            get { return pageAll; }
            set { pageAll = value; }
        }
        [Browsable(false), Category("Appearance"), PersistenceMode(PersistenceMode.Attribute)]
        private HttpRequest Request
        {
            get { return HttpContext.Current.Request; }
        }

        [DefaultValue("green"), Category("Appearance"), Description("div样式类名"), PersistenceMode(PersistenceMode.Attribute)]
        public string CssClass
        {
            get
            {
                cssClass = "green";
                if (ViewState["cssClass"]!=null)
                {
                    cssClass = ViewState["cssClass"].ToString();
                }
                return cssClass;
            }
            
            set 
            {
                cssClass = value;
                ViewState["cssClass"] = value;
            }
        }
        [DefaultValue("current"), Category("Appearance"), Description("当前显示的样式类名"), PersistenceMode(PersistenceMode.Attribute)]
        public string CssCurrent
        {
            get 
            {
                cssCurrent = "current";
                // This setting is stored under the ViewState key "current", not "cssCurrent", so
                // code reading ViewState directly has to use that key.
                if (ViewState["current"]!=null)
                {
                    cssCurrent = ViewState["current"].ToString();
                }
                return cssCurrent;
            }
            set
            {
                cssCurrent = value;
                ViewState["current"] = value;
            }
        }

        [DefaultValue("首页"), Category("Appearance"), Description("首页按钮显示的内容"), PersistenceMode(PersistenceMode.Attribute)]
        public string First
        {
            get 
            {
                first = "首页";
                if (ViewState["first"]!=null)
                {
                    first = ViewState["first"].ToString();
                }
                    
                return first; 
            }
            set
            {
                first = value;
                ViewState["first"] = value;
            }
        }

        [DefaultValue("<上一页"), Category("Appearance"), Description("上一页按钮显示的内容"), PersistenceMode(PersistenceMode.Attribute)]
        public string Pre
        {
            get 
            {
                pre = "<上一页";
                if (ViewState["pre"]!=null)
                {
                    pre = ViewState["pre"].ToString();
                }
                return pre; 
            
            }
            set
            {
                pre = value;
                ViewState["pre"] = value;
            }
        }
        [DefaultValue("下一页>"), Category("Appearance"), Description("下一页按钮显示的内容"), PersistenceMode(PersistenceMode.Attribute)]
        public string Next
        {
            get
            {
                next = "下一页>";
                if (ViewState["next"]!=null)
                {
                    next = ViewState["next"].ToString();
                }
                return next; 
            
            }
            set
            {
                next = value;
                ViewState["next"] = value;
            }
        }
        [DefaultValue("末页"), Category("Appearance"), Description("末页显示的内容"), PersistenceMode(PersistenceMode.Attribute)]
        public string Last
        {
            get
            {
                last = "末页";
                if (ViewState["last"]!=null)
                {
                    last = ViewState["last"].ToString();
                }
                return last; 
            
            }
            set
            {
                last = value;
                ViewState["last"] = value;
            }
        }
         [DefaultValue(true), Category("Appearance"), Description("是否显示首页"), PersistenceMode(PersistenceMode.Attribute)]
        public bool IsShowFirst
        {
            get
            {
                isShowFirst = true;
                if (ViewState["isShowFirst"]!=null)
                {
                    // bool.Parse reads back the "True" or "False" text that a stored bool produces
                    // from ToString.
                    isShowFirst = bool.Parse(ViewState["isShowFirst"].ToString());
                }
                return isShowFirst;
            }
            set
            {
                isShowFirst = value;
                ViewState["isShowFirst"] = value;
            }
        }
        [DefaultValue(true), Category("Appearance"), Description("是否显示末页"), PersistenceMode(PersistenceMode.Attribute)]
        public bool IsShowLast
        {
            get
            {
                isShowLast = true;
                if (ViewState["isShowLast"] != null)
                {
                    isShowLast = bool.Parse(ViewState["isShowLast"].ToString());
                }
                return isShowLast;
            }
            set
            {
                isShowLast = value;
                ViewState["isShowLast"] = value;
            }
        }

        [DefaultValue(true), Category("Appearance"), Description("是否显示数字"), PersistenceMode(PersistenceMode.Attribute)]
        public bool IsShowNumber
        {
            get
            {
                isShowNumber = true;
                if (ViewState["isShowNumber"]!=null)
                {
                    isShowNumber = bool.Parse(ViewState["isShowNumber"].ToString());
                }
                return isShowNumber;
            }
            
            set
            {
                ViewState["isShowNumber"] = value;
                isShowNumber = value;
            }
        }
        [DefaultValue(true), Category("Appearance"), Description("是否显示跳转"), PersistenceMode(PersistenceMode.Attribute)]
        public bool IsShowGo
        {
            get
            {
                isShowGo = true;
                if (ViewState["isShowGo"]!=null)
                {
                    isShowGo = bool.Parse(ViewState["isShowGo"].ToString());
                }
                return isShowGo;
            }
            set
            {
                isShowGo = value;
                ViewState["isShowGo"] = value;
            }
        }
        #endregion
       
        //页数索引
        private int getPageIndex()
        {
            // Each branch also stores its result in pageIndex, which rendHtml reads afterwards,
            // so CurrentPageIndex must be read before rendering for the links to follow the
            // request.
            if (Request.QueryString["pager"]==null&&Request.QueryString["flag"]==null)
            {
                // With neither parameter present, as on a first visit, the page resets to 1
                // instead of keeping the session value.
                pageIndex = 1;
                return pageIndex;
            }
            if (Request.QueryString["pager"] == null && Request.QueryString["flag"] != null)
            {
                // Flag values are compared case-sensitively, so "Next" or any other unknown value
                // matches no branch and falls through to the final return.
                flag = Request.QueryString["flag"];
                if (flag == "first")
                {

                    pageIndex = 1;
                    return pageIndex;
                }
                if (flag == "pre")
                {
                    // "pre" and "next" step from the page this visitor last had on this pager.
                    pageIndex--;
                    if (pageIndex > 0)
                    {
                        return pageIndex;
                    }
                    if (pageIndex <= 0)
                    {
                        // From page 1, "pre" gives 0, which is raised back to 1. The two tests
                        // cover every value, so this branch always returns.
                        pageIndex = 1;
                        return pageIndex;
                    
                    }
                }
                if (flag == "next")
                {
                    pageIndex++;
                    if (pageIndex <= pageAll)
                    {
                        return pageIndex;
                    }
                    if (pageIndex > pageAll)
                    {
                        // For example, with pageAll 5 and a stored page of 5, "next" gives 6,
                        // which is lowered back to 5.
                        pageIndex = pageAll;
                        return pageIndex;
                    }
                }
                if (flag == "last")
                {
                    // Uses pageAll as assigned on this request, or the default of 5 if it was not
                    // set.
                    pageIndex = pageAll;
                    return pageIndex;
                }

            }
            if ( Request.QueryString["pager"] != null && Request.QueryString["flag"] == null)
            {
                // Convert.ToInt32 throws FormatException or OverflowException when the text is not
                // a valid int, as with pager=abc.
                pageIndex = Convert.ToInt32(Request.QueryString["pager"]);
                // This test comes before the range check, so page 1 is accepted even when pageAll
                // is below 1.
                if (pageIndex == 1)
                {
                    return pageIndex;
                }
                if (pageIndex > 1&&pageIndex<=pageAll)//有个先决条件
                {
                    return pageIndex;
                }
                // A number outside 1 to pageAll is brought to the nearest end.
                pageIndex = Math.Max(Math.Min(pageIndex, pageAll), 1);
                // With pageAll 5, pager=9 becomes 5, and pager=0 or pager=-3 becomes 1.
                return pageIndex;
            }
            // Reached when both parameters are present or the flag is unknown; the stored page is
            // returned unchanged.
            return pageIndex;
       }
       

        /// <summary>
        /// Builds the markup from the properties, so a value restored only into ViewState
        /// appears as well.
        /// </summary>
        public string rendHtml()
        {
            StringBuilder builder = new StringBuilder();
            // Read once from ViewState; the number loops below test it on every pass.
            int numberCount = NumberCount;
          
            // Each href below is only a query string, which the browser resolves against the
            // current page's path while replacing its whole query. Other parameters on the page
            // URL are therefore not carried along.
            builder.Append("<div class="+CssClass+">");
            if (IsShowFirst)
            {
                builder.Append(" <a href=\"?flag=first\"><span >"+First+"</span></a>");
            }
            
      
            // The Pre and Next links are emitted whatever the IsShow settings say; those settings
            // cover only the first and last links, the numbers and the Go box.
            builder.Append("<a href=\"?flag=pre\"><span>"+Pre+"</span></a>");
           

            if (IsShowNumber)
            {
                // Exactly one of the three number blocks runs, chosen by pageIndex; each links
                // no page outside 1 to pageAll.
                if (pageIndex==1)
                {
                    // With numberCount 5 and pageAll 12, this shows 1 as current and then 2 to 5.
                    // With pageAll 3, only 2 and 3 follow. With pageAll 1, the loop does not run.
                    builder.Append("<a href=\"?pager=1\"><span class="+CssCurrent+">1</span></a>");

                    for (int i = 1; i < Math.Min(numberCount, pageAll); i++)
                    {
                        builder.Append("<a href=\"?pager=" + (i + 1) + "\"><span>" + (i + 1) + "</span></a>");

                    }
                    // A placeholder link to "#" follows each number window and does not load
                    // another page.
                    builder.Append("  <a href=\"#\"><span>……</span></a>");
                }
                if (pageIndex>1&&pageIndex<pageAll)
                {
                    int pageTempIndex = pageIndex;
                    builder.Append("<a href=\"?pager=" + pageTempIndex + "\"><span class="+CssCurrent+">" + pageTempIndex +
                         "</span></a>");
               
                    // The window starts at the current page and runs numberCount pages forward,
                    // ending at pageAll at the latest.
                    for (int i = pageTempIndex+1; i < Math.Min(pageTempIndex + numberCount, pageAll + 1); i++)
                    {
                        // Page 7 of 12 with numberCount 5 shows 7 as current, then 8 to 11. Page
                        // 10 shows 10, 11 and 12.
                        builder.Append("<a href=\"?pager=" + i + "\"><span>" + i + "</span></a>");
                    }
                    builder.Append("  <a href=\"#\"><span>……</span></a>");
                }
                if (pageIndex==pageAll&&pageIndex>1)
                {
                    // The window is the numberCount pages that end at the current page, which
                    // carries the current style, starting at page 1 at the earliest.
                    int pageTempIndex = Math.Max(pageIndex-numberCount+1, 1);
                    // Page 12 of 12 with numberCount 5 starts at 8, giving 8 to 11 and then 12 as
                    // current. Page 3 of 3 starts at 1.
                    for (int i = pageTempIndex; i < pageIndex; i++)
                    {
                        builder.Append("<a href=\"?pager=" + i + "\"><span>" + i + "</span></a>");
                       
                    }
                    builder.Append("<a href=\"?pager=" + pageIndex + "\"><span class="+CssCurrent+">" + pageIndex +
                         "</span></a>");
                    builder.Append("  <a href=\"#\"><span>……</span></a>");
                
                }
               
            
            }
        
           
            
            builder.Append(" <a href=\"?flag=next\"><span>"+Next+"</span></a>");
            if (IsShowLast)
            {
                builder.Append(" <a href=\"?flag=last\"><span>" + Last + "</span></a>");
            }
            
            if (IsShowGo)
            {
                // The text box always starts at 1 and has no id or name. The button calls a
                // client-side go() function that nothing rendHtml emits defines, so the hosting
                // page has to supply it.
                builder.Append("<input type=\"text\" value=\"1\"/>");
                builder.Append("<input  type=\"button\" value=\"Go\" onclick=\"go()\"/>");
            }
            
            builder.Append("</div>");
          

            return builder.ToString();

        }
       

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {

            // Writes the markup directly instead of calling base.Render, so any child controls are
            // not rendered. rendHtml can also be called on its own to get the same string.
            writer.Write(rendHtml());
        
        }
        
    }
   


   
}
