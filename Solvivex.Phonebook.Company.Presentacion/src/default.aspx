<%@ Page Title="Directorio" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="default.aspx.cs" Inherits="Solvivex.Phonebook.Company.Presentacion._default" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Directorio</h2>
    <asp:Panel ID="pnlRadioButton" runat="server">
        Buscar por:
        <asp:RadioButton ID="rbtnNombre" runat="server" GroupName="rbtnBusqueda" Text="Nombre" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnNombre_CheckedChanged" />
        <asp:RadioButton ID="rbtnArea" runat="server" GroupName="rbtnBusqueda" Text="Área" AutoPostBack="true" OnCheckedChanged="rbtnArea_CheckedChanged" />
        <asp:RadioButton ID="rbtnCargo" runat="server" GroupName="rbtnBusqueda" Text="Cargo" AutoPostBack="true" OnCheckedChanged="rbtnCargo_CheckedChanged" />
        <asp:RadioButton ID="rbtnUbicacion" runat="server" GroupName="rbtnBusqueda" Text="Ubicación" AutoPostBack="true" OnCheckedChanged="rbtnUbicacion_CheckedChanged" />
        <asp:LinkButton ID="lbtnMostrarTodos" runat="server" OnClick="lbtnMostrarTodos_Click">Mostrar todos</asp:LinkButton>
        <asp:LinkButton ID="lbtnLimpiar" runat="server" OnClick="lbtnLimpiar_Click">Limpiar</asp:LinkButton>
    </asp:Panel>
    <asp:Panel ID="pnlNombre" runat="server" DefaultButton="btnBuscar">
        <asp:TextBox ID="txbCriterio" runat="server"></asp:TextBox>
        <asp:Button ID="btnBuscar" runat="server" Text="Buscar" OnClick="btnBuscar_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlArea" runat="server" Visible="false">
        <asp:DropDownList ID="ddlArea" runat="server"></asp:DropDownList>
        <asp:Button ID="btnBuscarArea" runat="server" Text="Buscar" OnClick="btnBuscarArea_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlCargo" runat="server" Visible="false">
        <asp:DropDownList ID="ddlCargo" runat="server"></asp:DropDownList>
        <asp:Button ID="bntBuscarCargo" runat="server" Text="Buscar" OnClick="bntBuscarCargo_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlUbicacion" runat="server" Visible="false">
        <asp:DropDownList ID="ddlUbicacion" runat="server"></asp:DropDownList>
        <asp:Button ID="btnBuscarUbicacion" runat="server" Text="Buscar" OnClick="btnBuscarUbicacion_Click" />
    </asp:Panel>
    <asp:DataList ID="dlAgenda" runat="server" RepeatColumns="3" OnItemDataBound="dlAgenda_ItemDataBound">
        <ItemTemplate>
            <asp:Image ID="imgFoto" runat="server" ImageUrl='<%# "~/" + Eval("ImagenRuta") %>' Width="80" Height="80" /><br />
            <b><%# Eval("Nombre") %></b><br />
            <%# Eval("Cargo.Descripcion") %><br />
            <%# Eval("Ubicacion.Descripcion") %><br />
            Email: <%# Eval("Email") %><br />
            Interno: <%# Eval("Interno") %><br />
            Corporativo: <%# Eval("Corporativo") %><br />
            Acceso directo: <%# Eval("AccesoDirecto") %><br />
            <asp:Label ID="lblLineaDirectaLabel" runat="server" Text="Línea directa: "></asp:Label><asp:Label ID="lblLineaDirecta" runat="server" Text='<%# Eval("LineaDirecta") %>'></asp:Label>
        </ItemTemplate>
    </asp:DataList>
</asp:Content>
