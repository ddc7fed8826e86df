<%@ Page Title="Ubicaciones" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="frmGestionUbicacion.aspx.cs" Inherits="Solvivex.Phonebook.Company.Presentacion.frmGestionUbicacion" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnlGestionUbicacion" runat="server" DefaultButton="btnGuardar">
        <h2>Ubicaciones</h2>
        <p>Nombre: <asp:TextBox ID="txbNombre" runat="server"></asp:TextBox></p>
        <asp:Button ID="btnGuardar" runat="server" Text="Guardar" OnClick="btnGuardar_Click" />
        <asp:GridView ID="gvUbicacion" runat="server" AutoGenerateColumns="false"
            OnRowEditing="gvUbicacion_RowEditing" OnRowCancelingEdit="gvUbicacion_RowCancelingEdit" OnRowUpdating="gvUbicacion_RowUpdating">
            <Columns>
                <asp:TemplateField HeaderText="Id">
                    <ItemTemplate><%# Eval("IdUbicacion") %></ItemTemplate>
                    <EditItemTemplate><%# Eval("IdUbicacion") %><asp:HiddenField ID="hfIdUbicacion" runat="server" Value='<%# Bind("IdUbicacion") %>' /></EditItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Descripcion" HeaderText="Nombre" ConvertEmptyStringToNull="false" />
                <asp:CommandField ShowEditButton="true" EditText="Editar" UpdateText="Actualizar" CancelText="Cancelar" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
