<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="login.aspx.cs" Inherits="Solvivex.Phonebook.Company.Presentacion.login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Iniciar sesión</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server"></asp:ScriptManager>
        <h1>Agenda de la empresa</h1>
        <p>Usuario: <asp:TextBox ID="txbUser" runat="server"></asp:TextBox></p>
        <p>Clave: <asp:TextBox ID="txbPassword" runat="server" TextMode="Password"></asp:TextBox></p>
        <asp:Button ID="btnLogin" runat="server" Text="Ingresar" OnClick="btnLogin_Click" />
    </form>
</body>
</html>
