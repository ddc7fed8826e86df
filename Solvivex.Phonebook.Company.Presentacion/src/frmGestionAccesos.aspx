<%@ Page Title="Accesos" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="frmGestionAccesos.aspx.cs" Inherits="Solvivex.Phonebook.Company.Presentacion.frmGestionAccesos" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnlGestionAcceso" runat="server">
        <h2>Accesos por rol</h2>
        <p>Rol: <asp:DropDownList ID="ddlRol" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlRol_SelectedIndexChanged"></asp:DropDownList></p>
        <table>
            <tr>
                <td>Disponibles<br /><asp:ListBox ID="lbAccesosDisponibles" runat="server" SelectionMode="Multiple" Rows="12"></asp:ListBox></td>
                <td>
                    <asp:Button ID="btnDerecha" runat="server" Text="&gt;&gt;" OnClick="btnDerecha_Click" /><br />
                    <asp:Button ID="btnIzquierda" runat="server" Text="&lt;&lt;" OnClick="btnIzquierda_Click" />
                </td>
                <td>Asociados<br /><asp:ListBox ID="lbAccesosAsociados" runat="server" SelectionMode="Multiple" Rows="12"></asp:ListBox></td>
            </tr>
        </table>
        <asp:Button ID="btnRegistrar" runat="server" Text="Registrar" OnClick="btnRegistrar_Click" />
    </asp:Panel>
</asp:Content>
