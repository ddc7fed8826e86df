<%@ Page Title="Contactos" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="frmGestionAgenda.aspx.cs" Inherits="Solvivex.Phonebook.Company.Presentacion.frmGestionAgenda" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnlGestionAgenda" runat="server">
        <h2>Contactos</h2>
        <asp:Panel ID="pnlAgendaHeader" runat="server" DefaultButton="btnBuscar">
            <asp:TextBox ID="txbBuscar" runat="server"></asp:TextBox>
            <asp:Button ID="btnBuscar" runat="server" Text="Buscar" OnClick="btnBuscar_Click" />
            <asp:Button ID="btnNuevo" runat="server" Text="Nuevo" OnClick="btnNuevo_Click" />
        </asp:Panel>
        <asp:Panel ID="pnlAgenda" runat="server" Visible="false">
            <p>Código: <asp:Label ID="lblCodigo" runat="server"></asp:Label></p>
            <p>Nombre: <asp:TextBox ID="txbNombre" runat="server"></asp:TextBox></p>
            <p>Área: <asp:DropDownList ID="ddlArea" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlArea_SelectedIndexChanged"></asp:DropDownList></p>
            <p>Cargo: <asp:DropDownList ID="ddlCargo" runat="server"></asp:DropDownList></p>
            <p>Ubicación: <asp:DropDownList ID="ddlUbicacion" runat="server"></asp:DropDownList></p>
            <p>Email: <asp:TextBox ID="txbEmail" runat="server"></asp:TextBox></p>
            <p>Línea directa: <asp:TextBox ID="txbLineaDirecta" runat="server"></asp:TextBox></p>
            <p>Interno: <asp:TextBox ID="txbInterno" runat="server"></asp:TextBox></p>
            <p>Corporativo: <asp:TextBox ID="txbCorporativo" runat="server"></asp:TextBox></p>
            <p>Acceso directo: <asp:TextBox ID="txbAccesoDirecto" runat="server"></asp:TextBox></p>
            <p>Foto: <asp:FileUpload ID="fuFoto" runat="server" /></p>
            <asp:Button ID="btnGuardar" runat="server" Text="Guardar" OnClick="btnGuardar_Click" />
            <asp:Button ID="btnCancelar" runat="server" Text="Cancelar" OnClick="btnCancelar_Click" />
        </asp:Panel>
        <asp:Panel ID="pnlGvAgenda" runat="server">
            <asp:ObjectDataSource ID="odsArea" runat="server" TypeName="Solvivex.Phonebook.Company.Negocios.Area" SelectMethod="GetAll"></asp:ObjectDataSource>
            <asp:ObjectDataSource ID="odsUbicacion" runat="server" TypeName="Solvivex.Phonebook.Company.Negocios.Ubicacion" SelectMethod="GetAll"></asp:ObjectDataSource>
            <asp:GridView ID="gvAgenda" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
                OnRowEditing="gvAgenda_RowEditing" OnRowCancelingEdit="gvAgenda_RowCancelingEdit" OnRowUpdating="gvAgenda_RowUpdating"
                OnRowDeleting="gvAgenda_RowDeleting" OnRowDataBound="gvAgenda_RowDataBound" OnPageIndexChanging="gvAgenda_PageIndexChanging">
                <Columns>
                    <asp:TemplateField HeaderText="Foto">
                        <ItemTemplate><asp:Image ID="imgFoto" runat="server" ImageUrl='<%# "~/" + Eval("ImagenRuta") %>' Width="48" Height="48" /></ItemTemplate>
                        <EditItemTemplate><asp:FileUpload ID="fuImagenRutaEdit" runat="server" /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Id">
                        <ItemTemplate><%# Eval("IdAgenda") %><asp:HiddenField ID="hfIdAgenda" runat="server" Value='<%# Bind("IdAgenda") %>' /></ItemTemplate>
                        <EditItemTemplate><%# Eval("IdAgenda") %><asp:HiddenField ID="hfIdAgendaEdit" runat="server" Value='<%# Bind("IdAgenda") %>' /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Código">
                        <ItemTemplate><%# Eval("Codigo") %></ItemTemplate>
                        <EditItemTemplate><%# Eval("Codigo") %><asp:HiddenField ID="hfCodigoEdit" runat="server" Value='<%# Bind("Codigo") %>' /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Nombre" HeaderText="Nombre" ConvertEmptyStringToNull="false" />
                    <asp:TemplateField HeaderText="Área / Cargo">
                        <ItemTemplate><%# Eval("Cargo.Area.Descripcion") %> / <%# Eval("Cargo.Descripcion") %></ItemTemplate>
                        <EditItemTemplate>
                            <asp:DropDownList ID="ddlAreaEdit" runat="server" DataSourceID="odsArea" DataValueField="IdArea" DataTextField="Descripcion"
                                SelectedValue='<%# Eval("Cargo.IdArea") %>' AutoPostBack="true" OnSelectedIndexChanged="ddlAreaEdit_SelectedIndexChanged"></asp:DropDownList>
                            <asp:DropDownList ID="ddlCargoEdit" runat="server"></asp:DropDownList>
                            <asp:HiddenField ID="hfIdCargoEdit" runat="server" Value='<%# Eval("IdCargo") %>' />
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Ubicación">
                        <ItemTemplate><%# Eval("Ubicacion.Descripcion") %></ItemTemplate>
                        <EditItemTemplate>
                            <asp:DropDownList ID="ddlUbicacionEdit" runat="server" DataSourceID="odsUbicacion" DataValueField="IdUbicacion" DataTextField="Descripcion"
                                SelectedValue='<%# Bind("IdUbicacion") %>'></asp:DropDownList>
                        </EditItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Email" HeaderText="Email" ConvertEmptyStringToNull="false" />
                    <asp:BoundField DataField="LineaDirecta" HeaderText="Línea directa" ConvertEmptyStringToNull="false" />
                    <asp:BoundField DataField="Interno" HeaderText="Interno" ConvertEmptyStringToNull="false" />
                    <asp:BoundField DataField="Corporativo" HeaderText="Corporativo" ConvertEmptyStringToNull="false" />
                    <asp:BoundField DataField="AccesoDirecto" HeaderText="Acceso directo" ConvertEmptyStringToNull="false" />
                    <asp:CheckBoxField DataField="Habilitado" HeaderText="Habilitado" />
                    <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" EditText="Editar" DeleteText="Eliminar" UpdateText="Actualizar" CancelText="Cancelar" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </asp:Panel>
</asp:Content>
