<%@ Control Language="C#" %>
<table class="ds_fnt_dlg">
<tr><td><asp:Label ID="FamilyLabel" runat="server" Text="Font:" /></td><td><select runat="server" id="FamilySelect" size="6"></select></td></tr>
<tr><td><asp:Label ID="SizeLabel" runat="server" Text="Size:" /></td><td><select runat="server" id="SizeSelect"><option>6</option><option>7</option><option>8</option><option>9</option><option>10</option><option>11</option><option>12</option><option>14</option><option>16</option><option>18</option><option>20</option><option>22</option><option>24</option><option>26</option><option>28</option><option>36</option><option>48</option><option>72</option></select></td></tr>
<tr><td><asp:Label ID="StyleLabel" runat="server" Text="Style:" /></td><td>
<input type="checkbox" runat="server" id="BoldCheckBox" /><asp:Label ID="BoldLabel" runat="server" Text="Bold" />
<input type="checkbox" runat="server" id="ItalicCheckBox" /><asp:Label ID="ItalicLabel" runat="server" Text="Italic" />
<input type="checkbox" runat="server" id="UnderlineCheckBox" /><asp:Label ID="UnderlineLabel" runat="server" Text="Underline" />
<input type="checkbox" runat="server" id="StrikeoutCheckBox" />Strikeout
</td></tr>
<tr><td colspan="2"><asp:Panel ID="PreviewPanel" runat="server" CssClass="ds_fnt_preview" /></td></tr>
<tr><td colspan="2" align="right"><input type="button" runat="server" id="OkButton" value="OK" /> <input type="button" runat="server" id="CancelButton" value="Cancel" /></td></tr>
</table>
