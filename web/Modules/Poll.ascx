<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.Poll" %>
<script type="text/javascript">
function pophtml(id) {
  window.open(id == 0 ? 'PollList.aspx' : 'PollView.aspx?type=view&PollID=' + id, 'poll', 'resizable=yes,scrollbars=yes,width=500,height=400');
}
</script>
<%= GetTitlePic("", "网上调查") %>
<%= GetPoll() %>
