<%@ Application Language="C#" Inherits="Solvivex.Phonebook.Company.Presentacion.Global" %>
