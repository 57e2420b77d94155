<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Back end</title>
</head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="Label2" runat="server" /><br />
    <asp:Button ID="Button2" runat="server" Text="Nhật ký sự kiện" OnClick="Button2_Click" />
    <asp:Button ID="Button3" runat="server" Text="Nhật ký lỗi" OnClick="Button3_Click" />
    <asp:Button ID="Button4" runat="server" Text="Bán hàng" OnClick="Button4_Click" />
    <asp:Button ID="Button1" runat="server" Text="Giá" OnClick="Button1_Click" />
    <asp:Button ID="Button9" runat="server" Text="Bể" OnClick="Button9_Click" />
    <asp:Button ID="Button10" runat="server" Text="Số tổng" OnClick="Button10_Click" />
    <asp:Button ID="Button16" runat="server" Text="POS" OnClick="Button16_Click" />
    <asp:Button ID="Button20" runat="server" Text="Đối chiếu" OnClick="Button20_Click" />
    <asp:Button ID="Button24" runat="server" Text="Nhiệt độ TB" OnClick="Button24_Click" /><br />
    <asp:MultiView ID="MultiView1" runat="server">
        <asp:View ID="View1" runat="server">
            Ngày <asp:TextBox ID="TextBox1" runat="server" />
            <asp:Button ID="Button5" runat="server" Text="Lịch" OnClick="Button5_Click" />
            <asp:Calendar ID="Calendar1" runat="server" Visible="false" OnSelectionChanged="Calendar1_SelectionChanged" />
            <asp:CheckBox ID="CheckBox1" runat="server" Text="Chỉ Flag 4" OnCheckedChanged="CheckBox1_CheckedChanged" />
            <asp:Button ID="Button6" runat="server" Text="Xem" OnClick="Button6_Click" />
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="Time" HeaderText="Time" />
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                    <asp:BoundField DataField="Flag" HeaderText="Flag" />
                </Columns>
            </asp:GridView>
        </asp:View>
        <asp:View ID="View2" runat="server">
            <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="Time" HeaderText="Time" />
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                </Columns>
            </asp:GridView>
        </asp:View>
        <asp:View ID="View3" runat="server">
            Ngày <asp:TextBox ID="TextBox4" runat="server" OnTextChanged="TextBox4_TextChanged" />
            <asp:Button ID="Button11" runat="server" Text="Lịch" OnClick="Button11_Click" />
            <asp:Calendar ID="Calendar2" runat="server" Visible="false" OnSelectionChanged="Calendar2_SelectionChanged" />
            Từ <asp:TextBox ID="TextBox9" runat="server" />
            Đến <asp:TextBox ID="TextBox10" runat="server" />
            Vòi <asp:TextBox ID="TextBox19" runat="server" />
            <asp:CheckBox ID="CheckBox2" runat="server" Text="Chỉ status 1" />
            <asp:Button ID="Button7" runat="server" Text="Xem" OnClick="Button7_Click" />
            <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="Time" HeaderText="Time" />
                    <asp:BoundField DataField="PumpNo" HeaderText="PumpNo" />
                    <asp:BoundField DataField="SalePrice" HeaderText="SalePrice" />
                    <asp:BoundField DataField="Volume" HeaderText="Volume" />
                    <asp:BoundField DataField="Amount" HeaderText="Amount" />
                    <asp:BoundField DataField="trace" HeaderText="trace" />
                </Columns>
            </asp:GridView>
        </asp:View>
        <asp:View ID="View4" runat="server">
            <asp:GridView ID="GridView4" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="PumpId" HeaderText="PumpId" />
                    <asp:BoundField DataField="ProductCode" HeaderText="ProductCode" />
                    <asp:BoundField DataField="NewPrice" HeaderText="NewPrice" />
                    <asp:BoundField DataField="EffectTime" HeaderText="EffectTime" />
                    <asp:BoundField DataField="StatusCode" HeaderText="StatusCode" />
                </Columns>
            </asp:GridView>
            Loại hàng <asp:DropDownList ID="DropDownList2" runat="server">
                <asp:ListItem>A95</asp:ListItem>
                <asp:ListItem>A92</asp:ListItem>
                <asp:ListItem>DO</asp:ListItem>
            </asp:DropDownList>
            Giá mới <asp:TextBox ID="TextBox2" runat="server" />
            Hiệu lực <asp:TextBox ID="TextBox3" runat="server" />
            Mật khẩu <asp:TextBox ID="TextBox5" runat="server" TextMode="Password" />
            <asp:Button ID="Button8" runat="server" Text="Đổi giá" OnClick="Button8_Click" />
            <asp:Button ID="Button19" runat="server" Text="Ngắt truyền thông" OnClick="Button19_Click" />
        </asp:View>
        <asp:View ID="View5" runat="server">
            Ngày <asp:TextBox ID="TextBox6" runat="server" />
            <asp:Button ID="Button12" runat="server" Text="Lịch" OnClick="Button12_Click1" />
            <asp:Calendar ID="Calendar3" runat="server" Visible="false" OnSelectionChanged="Calendar3_SelectionChanged" />
            Bể <asp:DropDownList ID="DropDownList3" runat="server" OnSelectedIndexChanged="DropDownList3_SelectedIndexChanged">
                <asp:ListItem>0</asp:ListItem>
                <asp:ListItem>1</asp:ListItem>
                <asp:ListItem>2</asp:ListItem>
                <asp:ListItem>3</asp:ListItem>
            </asp:DropDownList>
            <asp:Button ID="Button13" runat="server" Text="Xem" OnClick="Button13_Click1" />
            <asp:GridView ID="GridView5" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="Time" HeaderText="Time" />
                    <asp:BoundField DataField="TankNo" HeaderText="TankNo" />
                    <asp:BoundField DataField="WaterLevel" HeaderText="WaterLevel" />
                    <asp:BoundField DataField="TotalLevel" HeaderText="TotalLevel" />
                    <asp:BoundField DataField="WaterVolume" HeaderText="WaterVolume" />
                    <asp:BoundField DataField="TotalVolume" HeaderText="TotalVolume" />
                    <asp:BoundField DataField="Temperature" HeaderText="Temperature" />
                    <asp:BoundField DataField="TankEmpty" HeaderText="TankEmpty" />
                    <asp:BoundField DataField="Type" HeaderText="Type" />
                </Columns>
            </asp:GridView>
        </asp:View>
        <asp:View ID="View6" runat="server">
            Ngày <asp:TextBox ID="TextBox7" runat="server" />
            <asp:Button ID="Button14" runat="server" Text="Lịch" OnClick="Button14_Click1" />
            <asp:Calendar ID="Calendar4" runat="server" Visible="false" OnSelectionChanged="Calendar4_SelectionChanged1" />
            Vòi <asp:DropDownList ID="DropDownList4" runat="server" OnSelectedIndexChanged="DropDownList4_SelectedIndexChanged">
                <asp:ListItem>0</asp:ListItem>
                <asp:ListItem>1</asp:ListItem>
                <asp:ListItem>2</asp:ListItem>
                <asp:ListItem>3</asp:ListItem>
                <asp:ListItem>4</asp:ListItem>
            </asp:DropDownList>
            <asp:Button ID="Button15" runat="server" Text="Xem" OnClick="Button15_Click1" />
            <asp:GridView ID="GridView6" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="Time" HeaderText="Time" />
                    <asp:BoundField DataField="PumpNo" HeaderText="PumpNo" />
                    <asp:BoundField DataField="AYDate" HeaderText="AYDate" />
                    <asp:BoundField DataField="TotalVolume" HeaderText="TotalVolume" />
                </Columns>
            </asp:GridView>
        </asp:View>
        <asp:View ID="View7" runat="server">
            Ngày <asp:TextBox ID="TextBox8" runat="server" />
            <asp:Button ID="Button17" runat="server" Text="Lịch" OnClick="Button17_Click" />
            <asp:Calendar ID="Calendar5" runat="server" Visible="false" OnSelectionChanged="Calendar5_SelectionChanged" />
            Vòi <asp:DropDownList ID="DropDownList5" runat="server" OnSelectedIndexChanged="DropDownList5_SelectedIndexChanged">
                <asp:ListItem>0</asp:ListItem>
                <asp:ListItem>1</asp:ListItem>
                <asp:ListItem>2</asp:ListItem>
                <asp:ListItem>3</asp:ListItem>
                <asp:ListItem>4</asp:ListItem>
            </asp:DropDownList>
            <asp:Button ID="Button18" runat="server" Text="Xem" OnClick="Button18_Click" />
            <asp:GridView ID="GridView7" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="Time" HeaderText="Time" />
                    <asp:BoundField DataField="PumpId" HeaderText="PumpId" />
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                </Columns>
            </asp:GridView>
        </asp:View>
        <asp:View ID="View8" runat="server">
            Ngày <asp:TextBox ID="TextBox11" runat="server" />
            <asp:Button ID="Button21" runat="server" Text="Lịch" OnClick="Button21_Click" />
            <asp:Calendar ID="Calendar6" runat="server" Visible="false" OnSelectionChanged="Calendar6_SelectionChanged" />
            Từ <asp:TextBox ID="TextBox12" runat="server" />
            Đến <asp:TextBox ID="TextBox13" runat="server" />
            Vòi <asp:TextBox ID="TextBox18" runat="server" />
            <asp:Button ID="Button22" runat="server" Text="Đối chiếu" OnClick="Button22_Click" /><br />
            Tổng bán <asp:TextBox ID="TextBox14" runat="server" />
            Số đầu <asp:TextBox ID="TextBox15" runat="server" />
            Số cuối <asp:TextBox ID="TextBox16" runat="server" />
            Chênh lệch <asp:TextBox ID="TextBox17" runat="server" />
        </asp:View>
        <asp:View ID="View9" runat="server">
            Từ <asp:TextBox ID="txtTimeStart" runat="server" OnTextChanged="txtTimeStart_TextChanged" />
            Đến <asp:TextBox ID="txtTimeFinish" runat="server" />
            Bể <asp:TextBox ID="txtTankChoice" runat="server" />
            <asp:Button ID="Button23" runat="server" Text="Xem" OnClick="Button23_Click" />
            Nhiệt độ TB <asp:TextBox ID="txtNhietdoTB" runat="server" />
        </asp:View>
    </asp:MultiView>
</form>
</body>
</html>
