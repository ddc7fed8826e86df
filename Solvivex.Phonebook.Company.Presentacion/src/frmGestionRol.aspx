<%@ Page Title="Roles" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="frmGestionRol.aspx.cs" Inherits="Solvivex.Phonebook.Company.Presentacion.frmGestionRol" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnlGestionRol" runat="server" DefaultButton="btnGuardar">
        <h2>Roles</h2>
        <p>Nombre: <asp:TextBox ID="txbNombre" runat="server"></asp:TextBox></p>
        <asp:Button ID="btnGuardar" runat="server" Text="Guardar" OnClick="btnGuardar_Click" />
        <asp:GridView ID="gv" runat="server" AutoGenerateColumns="false"
            OnRowEditing="gv_RowEditing" OnRowCancelingEdit="gv_RowCancelingEdit" OnRowUpdating="gv_RowUpdating">
            <Columns>
                <asp:TemplateField HeaderText="Id">
                    <ItemTemplate><%# Eval("IdRol") %></ItemTemplate>
                    <EditItemTemplate><%# Eval("IdRol") %><asp:HiddenField ID="hfIdRol" runat="server" Value='<%# Bind("IdRol") %>' /></EditItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Descripcion" HeaderText="Nombre" ConvertEmptyStringToNull="false" />
                <asp:CommandField ShowEditButton="true" EditText="Editar" UpdateText="Actualizar" CancelText="Cancelar" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
