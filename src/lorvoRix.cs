/*
 * Builds the same kind of paging markup as a plain class rather than a server control, with every
 * setting held in an ordinary field. The current page lives in session under one fixed key, so all
 * instances within a session share it. Reading CurrentPageIndex interprets the "pager" or "flag"
 * query parameter, brings the result into range where needed, and stores it. rendHtml then reads
 * the stored page and returns the markup string, which the caller writes out itself. PageAll is
 * not persisted and defaults to 1, so it has to be set on each request before either call.
 */
using System;
using System.Text;

namespace netPager
{
  public  class lorvoRix
    {
        public int PageSize
        {
            // These settings are plain fields, so they last only as long as this object, typically
            // one request.
            get { return pageSize; }
            set { pageSize = value; }
        }
        public int CurrentPageIndex
        {
            get
            {
                // Each read re-runs getPageIndex and may move the session page; two reads on a
                // flag=next request advance two pages.
                return getPageIndex();
            }
        }
        public int NumberCount
        {
            get { return numberCount; }
            set { numberCount = value; }
        }
        private int pageSize = 10;
        private int numberCount = 5;
        /// <summary>
        /// While this stays at 1, "next" and "last" both lead to page 1, and any pager number above
        /// 1 is lowered to 1.
        /// </summary>
        private int pageAll = 1;
        private string flag = "first";
        private string cssClass = "green";
        private string cssCurrent = "current";
        private string first = "首页";
        private string pre = "上一页";
        private string next = "下一页";
        private string last = "末页";
        /// <summary>
        /// Kept in each visitor's session; "pre" and "next" step from the value it last held.
        /// </summary>
        private int pageIndex
        {
            get
            {
                // The key has no per-instance part, so every lorvoRix in the same session reads
                // and writes one shared page number.
                object value = System.Web.HttpContext.Current.Session["lorvoRix.pageIndex"];
                return value == null ? 1 : (int)value;
            }
            set { System.Web.HttpContext.Current.Session["lorvoRix.pageIndex"] = value; }
        }
        public int PageAll
        {
            get { return pageAll; }
            set { pageAll = value; }
        }
     
        private  System.Web.HttpRequest Request
        {
            get { return System.Web.HttpContext.Current.Request; }
        }

        public  string CssClass
        {
            get { return cssClass; }
            set { cssClass = value; }
        }

        public  string CssCurrent
        {
            get { return cssCurrent; }
            set { cssCurrent = value; }
        }

        public  string First
        {
            get { return first; }
            set { first = value; }
        }
        public string Pre
        {
            get { return pre; }
            set { pre = value; }
        }
        public string Next
        {
            get { return next; }
            set { next = value; }
        }
        public string Last
        {
            get { return last; }
            set { last = value; }
        }
        //页数索引
        private int getPageIndex()
        {
            if (Request.QueryString["pager"] == null && Request.QueryString["flag"] == null)
            {
                pageIndex = 1;
                return pageIndex;
            }
            if (Request.QueryString["pager"] == null && Request.QueryString["flag"] != null)
            {
                // Comparisons are case-sensitive, and an unrecognised flag falls through to the
                // final return, leaving the stored page as it was.
                flag = Request.QueryString["flag"];
                if (flag == "first")
                {

                    pageIndex = 1;
                    return pageIndex;
                }
                if (flag == "pre")
                {
                    pageIndex--;
                    if (pageIndex > 0)
                    {
                        return pageIndex;
                    }
                    if (pageIndex <= 0)
                    {
                        // From page 1, "pre" gives 0, which is raised back to 1.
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
                        // With the default pageAll of 1, "next" from page 1 gives 2, which is
                        // lowered back to 1.
                        pageIndex = pageAll;
                        return pageIndex;
                    }
                }
                if (flag == "last")
                {
                    pageIndex = pageAll;
                    return pageIndex;
                }

            }
            if (Request.QueryString["pager"] != null && Request.QueryString["flag"] == null)
            {
                // Throws FormatException or OverflowException for text that is not a valid int.
                pageIndex = Convert.ToInt32(Request.QueryString["pager"]);
                if (pageIndex == 1)
                {
                    return pageIndex;
                }
                if (pageIndex > 1 && pageIndex <= pageAll)//有个先决条件
                {
                    return pageIndex;
                }
                // A number outside 1 to pageAll is brought to the nearest end.
                pageIndex = Math.Max(Math.Min(pageIndex, pageAll), 1);
                return pageIndex;
            }
            // Also reached when both "pager" and "flag" are present, returning the stored page
            // unchanged.
            return pageIndex;
        }

        public string rendHtml()
        {
            System.Text.StringBuilder builder = new StringBuilder();
           
            // There are no show or hide switches here: the first, previous, next and last links
            // and the Go box are always emitted.
            builder.Append("<div class="+cssClass+">");
           
            builder.Append(" <a href=\"?flag=first\"><span >" + first + "</span></a>");

            builder.Append("<a href=\"?flag=pre\"><span>" + pre + "</span></a>");



            // Exactly one number block runs; none links a page outside 1 to pageAll.
            if (pageIndex == 1)
            {
                builder.Append("<a href=\"?pager=1\"><span class=" + cssCurrent + ">1</span></a>");

                // With numberCount 5 and pageAll 3, this shows 1 as current, then 2 and 3.
                for (int i = 1; i < Math.Min(numberCount, pageAll); i++)
                {
                    builder.Append("<a href=\"?pager=" + (i + 1) + "\"><span>" + (i + 1) + "</span></a>");

                }
                builder.Append("  <a href=\"#\"><span>……</span></a>");
            }
            if (pageIndex > 1 && pageIndex < pageAll)
            {
                int pageTempIndex = pageIndex;
                builder.Append("<a href=\"?pager=" + pageTempIndex + "\"><span class=" + cssCurrent + ">" + pageTempIndex +
                     "</span></a>");

                // Page 4 of 6 with numberCount 5 shows 4 as current, then 5 and 6.
                for (int i = pageTempIndex + 1; i < Math.Min(pageTempIndex + numberCount, pageAll + 1); i++)
                {
                    builder.Append("<a href=\"?pager=" + i + "\"><span>" + i + "</span></a>");
                }
                builder.Append("  <a href=\"#\"><span>……</span></a>");
            }
            if (pageIndex == pageAll && pageIndex > 1)
            {
                // The window is the numberCount pages that end at the current page, which carries
                // the current style, starting at page 1 at the earliest.
                int pageTempIndex = Math.Max(pageIndex - numberCount + 1, 1);
                for (int i = pageTempIndex; i < pageIndex; i++)
                {
                    builder.Append("<a href=\"?pager=" + i + "\"><span>" + i + "</span></a>");

                }
                builder.Append("<a href=\"?pager=" + pageIndex + "\"><span class=" + cssCurrent + ">" + pageIndex +
                     "</span></a>");
                builder.Append("  <a href=\"#\"><span>……</span></a>");

            }

            builder.Append(" <a href=\"?flag=next\"><span>" + next + "</span></a>");
          
            builder.Append(" <a href=\"?flag=last\"><span>" + last + "</span></a>");
          

            builder.Append("<input type=\"text\" value=\"1\"/>");
            // Nothing rendHtml emits defines go(), so the page that writes this markup has to
            // provide it.
            builder.Append("<input  type=\"button\" value=\"Go\" onclick=\"go()\"/>");

            builder.Append("</div>");


            return builder.ToString();

        }
    }
}
