<%@ Page Title="Usuarios" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="frmGestionUsuario.aspx.cs" Inherits="Solvivex.Phonebook.Company.Presentacion.frmGestionUsuario" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnlGestionUsuario" runat="server" DefaultButton="btnGuardar">
        <h2>Usuarios</h2>
        <p>Nombre: <asp:TextBox ID="txbNombre" runat="server"></asp:TextBox></p>
        <p>Clave: <asp:TextBox ID="txbClave" runat="server" TextMode="Password"></asp:TextBox></p>
        <p>Rol: <asp:DropDownList ID="ddlRol" runat="server"></asp:DropDownList></p>
        <asp:Button ID="btnGuardar" runat="server" Text="Guardar" OnClick="btnGuardar_Click" />
        <asp:ObjectDataSource ID="odsRol" runat="server" TypeName="Solvivex.Phonebook.Company.Negocios.Rol" SelectMethod="GetAll"></asp:ObjectDataSource>
        <asp:GridView ID="gv" runat="server" AutoGenerateColumns="false"
            OnRowEditing="gv_RowEditing" OnRowCancelingEdit="gv_RowCancelingEdit" OnRowUpdating="gv_RowUpdating">
            <Columns>
                <asp:TemplateField HeaderText="Id">
                    <ItemTemplate><%# Eval("IdUsuario") %></ItemTemplate>
                    <EditItemTemplate><%# Eval("IdUsuario") %><asp:HiddenField ID="hfIdUsuario" runat="server" Value='<%# Bind("IdUsuario") %>' /></EditItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Nombre" HeaderText="Nombre" ConvertEmptyStringToNull="false" />
                <asp:BoundField DataField="Clave" HeaderText="Clave" ConvertEmptyStringToNull="false" />
                <asp:CheckBoxField DataField="Disponible" HeaderText="Disponible" />
                <asp:TemplateField HeaderText="Rol">
                    <ItemTemplate><%# Eval("Rol.Descripcion") %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:DropDownList ID="ddlRolEdit" runat="server" DataSourceID="odsRol" DataValueField="IdRol" DataTextField="Descripcion" SelectedValue='<%# Bind("IdRol") %>'></asp:DropDownList>
                    </EditItemTemplate>
                </asp:TemplateField>
                <asp:CommandField ShowEditButton="true" EditText="Editar" UpdateText="Actualizar" CancelText="Cancelar" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
