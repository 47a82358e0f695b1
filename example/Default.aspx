<%@ Page Language="C#" %>
<%@ Register Assembly="netPager" Namespace="netPager" TagPrefix="np" %>
<script runat="server">
    // 47 numbered rows, shown ten to a page.
    private const int rowCount = 47;
    protected netPager.lorvoRix bar;
    protected int firstRow;
    protected int lastRow;

    protected void Page_Load(object sender, EventArgs e)
    {
        pager.PageAll = (rowCount + pager.PageSize - 1) / pager.PageSize;
        int pageIndex = pager.CurrentPageIndex;
        firstRow = (pageIndex - 1) * pager.PageSize + 1;
        lastRow = Math.Min(pageIndex * pager.PageSize, rowCount);

        bar = new netPager.lorvoRix { PageAll = pager.PageAll, CssClass = "plain" };
        // Read before rendering, so that the bar follows the request.
        int barIndex = bar.CurrentPageIndex;
    }
</script>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>netPager example</title>
    <style>
        .current { font-weight: bold; }
        a { margin: 0 4px; }
    </style>
    <script>
        // The bars' Go button calls go(): open the page typed into the box beside that button.
        function go() {
            location.href = "?pager=" + event.target.previousElementSibling.value;
        }
    </script>
</head>
<body>
    <ul>
    <% for (int row = firstRow; row <= lastRow; row++) { %>
        <li>Row <%= row %></li>
    <% } %>
    </ul>
    <np:Pager ID="pager" runat="server" PageSize="10" NumberCount="5" CssClass="green" First="First" Last="Last" />
    <%= bar.rendHtml() %>
</body>
</html>
