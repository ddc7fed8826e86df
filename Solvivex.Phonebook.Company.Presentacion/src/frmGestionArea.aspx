<%@ Page Title="Áreas" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="frmGestionArea.aspx.cs" Inherits="Solvivex.Phonebook.Company.Presentacion.frmGestionArea" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnlGestionArea" runat="server" DefaultButton="btnGuardar">
        <h2>Áreas</h2>
        <p>Código: <asp:Label ID="lblCodigo" runat="server"></asp:Label></p>
        <p>Nombre: <asp:TextBox ID="txbNombre" runat="server"></asp:TextBox></p>
        <asp:Button ID="btnGuardar" runat="server" Text="Guardar" OnClick="btnGuardar_Click" />
        <asp:GridView ID="gvArea" runat="server" AutoGenerateColumns="false"
            OnRowEditing="gvArea_RowEditing" OnRowCancelingEdit="gvArea_RowCancelingEdit" OnRowUpdating="gvArea_RowUpdating">
            <Columns>
                <asp:TemplateField HeaderText="Código">
                    <ItemTemplate><%# Eval("Codigo") %></ItemTemplate>
                    <EditItemTemplate><%# Eval("Codigo") %><asp:HiddenField ID="hfIdArea" runat="server" Value='<%# Bind("IdArea") %>' /><asp:HiddenField ID="hfCodigo" runat="server" Value='<%# Bind("Codigo") %>' /></EditItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Descripcion" HeaderText="Nombre" ConvertEmptyStringToNull="false" />
                <asp:CommandField ShowEditButton="true" EditText="Editar" UpdateText="Actualizar" CancelText="Cancelar" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
