<%@ Page Title="Cargos" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="frmGestionCargo.aspx.cs" Inherits="Solvivex.Phonebook.Company.Presentacion.frmGestionCargo" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnlGestionCargo" runat="server" DefaultButton="btnGuardar">
        <h2>Cargos</h2>
        <p>Código: <asp:Label ID="lblCodigo" runat="server"></asp:Label></p>
        <p>Área: <asp:DropDownList ID="ddlArea" runat="server"></asp:DropDownList></p>
        <p>Nombre: <asp:TextBox ID="txbNombre" runat="server"></asp:TextBox></p>
        <asp:Button ID="btnGuardar" runat="server" Text="Guardar" OnClick="btnGuardar_Click" />
        <asp:ObjectDataSource ID="odsArea" runat="server" TypeName="Solvivex.Phonebook.Company.Negocios.Area" SelectMethod="GetAll"></asp:ObjectDataSource>
        <asp:GridView ID="gvCargo" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
            OnRowEditing="gvCargo_RowEditing" OnRowCancelingEdit="gvCargo_RowCancelingEdit" OnRowUpdating="gvCargo_RowUpdating" OnPageIndexChanging="gvCargo_PageIndexChanging">
            <Columns>
                <asp:TemplateField HeaderText="Código">
                    <ItemTemplate><%# Eval("Codigo") %></ItemTemplate>
                    <EditItemTemplate><%# Eval("Codigo") %><asp:HiddenField ID="hfIdCargo" runat="server" Value='<%# Bind("IdCargo") %>' /><asp:HiddenField ID="hfCodigo" runat="server" Value='<%# Bind("Codigo") %>' /></EditItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Descripcion" HeaderText="Nombre" ConvertEmptyStringToNull="false" />
                <asp:TemplateField HeaderText="Área">
                    <ItemTemplate><%# Eval("Area.Descripcion") %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:DropDownList ID="ddlAreaEdit" runat="server" DataSourceID="odsArea" DataValueField="IdArea" DataTextField="Descripcion" SelectedValue='<%# Bind("IdArea") %>'></asp:DropDownList>
                    </EditItemTemplate>
                </asp:TemplateField>
                <asp:CommandField ShowEditButton="true" EditText="Editar" UpdateText="Actualizar" CancelText="Cancelar" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Content>
