/*
 * Drives the ASP.NET WebForms site over HTTP for end-to-end tests. One HttpClient with a cookie
 * container keeps the login session. Every response is stored in Url and Html, and later calls
 * parse that Html with regular expressions to find field names, buttons, postback links and the
 * form action. A postback rebuilds the form a browser would send, applies the requested changes by
 * field name, adds the button value or __EVENTTARGET, and posts it as multipart data. So each step
 * depends on the page read before it, and any non-success status throws InvalidOperationException
 * with the page text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;

namespace Phonebook.Tests
{
    /// <summary>
    /// Recorre el sitio como un navegador: guarda la cookie, lee los campos del formulario de la
    /// pagina y los envia de nuevo con los cambios pedidos, como hace el postback.
    /// </summary>
    public class Navegador
    {
        /// <summary>
        /// Read once per test run: PHONEBOOK_URL when set, otherwise the local address.
        /// </summary>
        public static readonly string Sitio = Environment.GetEnvironmentVariable("PHONEBOOK_URL") ?? "http://127.0.0.1:8080";

        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public string Url { get; private set; }
        public string Html { get; private set; }

        public static Navegador Ingresar(string usuario, string clave)
        {
            // Fills both login fields and presses btnLogin. Ids are matched by suffix through
            // Nombre, so the container prefix of the rendered names does not matter.
            return new Navegador().Get("/login.aspx").Enviar(new Dictionary<string, string> { { "txbUser", usuario }, { "txbPassword", clave } }, "btnLogin");
        }

        public Navegador Get(string ruta)
        {
            return Leer(client.GetAsync(Sitio + ruta).Result);
        }

        /// <summary>Pulsa el boton cuyo id termina en boton, con los cambios dados a los campos.</summary>
        public Navegador Enviar(Dictionary<string, string> cambios, string boton, string campoArchivo = null, byte[] archivo = null)
        {
            var nombre = Nombre(boton);
            // WebForms raises a button's Click only when its name and value are posted. The
            // lookahead finds the input carrying that name, and the value attribute may appear
            // before or after it.
            var m = Regex.Match(Html, "<input(?=[^>]*name=\"" + Regex.Escape(nombre) + "\")[^>]*value=\"([^\"]*)\"");
            Assert(m.Success, "No hay boton " + boton);
            // The copy leaves the caller's dictionary unchanged; Add throws if the caller already
            // set the button's full name.
            cambios = new Dictionary<string, string>(cambios) { { nombre, m.Groups[1].Value } };
            return Postback(cambios, campoArchivo, archivo);
        }

        /// <summary>Sigue el enlace __doPostBack que muestra texto.</summary>
        public Navegador Enlace(string texto, Dictionary<string, string> cambios = null, string campoArchivo = null, byte[] archivo = null)
        {
            // Matches the HTML-encoded __doPostBack('target','argument') of an anchor whose text
            // is exactly texto.
            var m = Regex.Match(Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\\)\"[^>]*>" + Regex.Escape(texto) + "<");
            Assert(m.Success, "No hay enlace " + texto);
            return Evento(m.Groups[1].Value, m.Groups[2].Value, cambios, campoArchivo, archivo);
        }

        /// <summary>El postback de un control con AutoPostBack o de un comando de GridView.</summary>
        public Navegador Evento(string control, string argumento, Dictionary<string, string> cambios = null, string campoArchivo = null, byte[] archivo = null)
        {
            // WebForms raises the event of the control named in __EVENTTARGET, passing
            // __EVENTARGUMENT, e.g. "Select$0" for a GridView row command.
            cambios = new Dictionary<string, string>(cambios ?? new Dictionary<string, string>()) { { "__EVENTTARGET", Nombre(control) }, { "__EVENTARGUMENT", argumento } };
            return Postback(cambios, campoArchivo, archivo);
        }

        /// <summary>El nombre completo del campo cuyo id termina en id.</summary>
        public string Nombre(string id)
        {
            // Collects both form field names and __doPostBack targets. The first that equals id or
            // ends in "$" plus id wins, so "txbUser" finds a name like "ctl00$x$txbUser". An id
            // that is not found is returned unchanged.
            var nombres = Regex.Matches(Html, "name=\"([^\"]*)\"|__doPostBack\\(&#39;([^&]*)&#39;").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value + m.Groups[2].Value));
            return nombres.FirstOrDefault(n => n == id || n.EndsWith("$" + id)) ?? id;
        }

        public string Alerta
        {
            // Takes the first alert('...') in the page with backslash escapes undone, or null when
            // there is none.
            get { var m = Regex.Match(Html, "alert\\('((?:[^'\\\\]|\\\\.)*)'\\)"); return m.Success ? Regex.Unescape(m.Groups[1].Value) : null; }
        }

        public string Texto
        {
            // Drops scripts, turns tags into spaces, collapses whitespace and decodes entities,
            // leaving the visible text to search.
            get { return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Regex.Replace(Html, "<script.*?</script>", "", RegexOptions.Singleline), "<[^>]+>", " "), "\\s+", " ")); }
        }

        public byte[] Bytes(string ruta)
        {
            return client.GetByteArrayAsync(Sitio + ruta).Result;
        }

        private Navegador Postback(Dictionary<string, string> cambios, string campoArchivo, byte[] archivo)
        {
            var campos = Campos();
            foreach (var cambio in cambios)
            {
                var nombre = Nombre(cambio.Key);
                // Every existing value of the field goes first. A null change removes the field,
                // and a value containing \n posts one entry per line, as a multi-select list
                // would.
                campos.RemoveAll(c => c.Key == nombre);
                if (cambio.Value != null)
                    campos.AddRange(cambio.Value.Split('\n').Select(v => new KeyValuePair<string, string>(nombre, v)));
            }
            var form = new MultipartFormDataContent();
            foreach (var campo in campos)
                form.Add(new StringContent(campo.Value, Encoding.UTF8), "\"" + campo.Key + "\"");
            if (campoArchivo != null)
                form.Add(new ByteArrayContent(archivo), "\"" + Nombre(campoArchivo) + "\"", "\"foto.png\"");
            var accion = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            // The action may be relative, so it is resolved against the current page's Url.
            return Leer(client.PostAsync(new Uri(new Uri(Url), accion), form).Result);
        }

        /// <summary>Los campos que el navegador enviaria: ocultos, textos, casillas marcadas y listas.</summary>
        private List<KeyValuePair<string, string>> Campos()
        {
            var campos = new List<KeyValuePair<string, string>>();
            foreach (Match input in Regex.Matches(Html, "<input([^>]*)>"))
            {
                var a = Regex.Matches(input.Groups[1].Value, "(\\w+)=\"([^\"]*)\"").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
                var tipo = a.ContainsKey("type") ? a["type"] : "text";
                // Skipped like a browser would: unnamed, disabled, button, file, and unchecked
                // checkbox or radio inputs. A checked box without a value posts "on".
                if (!a.ContainsKey("name") || a.ContainsKey("disabled") || new[] { "submit", "button", "image", "file" }.Contains(tipo)
                    || ((tipo == "checkbox" || tipo == "radio") && !a.ContainsKey("checked")))
                    continue;
                campos.Add(new KeyValuePair<string, string>(a["name"], a.ContainsKey("value") ? a["value"] : tipo == "checkbox" || tipo == "radio" ? "on" : ""));
            }
            foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                var opciones = Regex.Matches(select.Groups[2].Value, "<option([^>]*)value=\"([^\"]*)\"").Cast<Match>().ToList();
                // Takes the option marked selected, otherwise the first one for a single list. A
                // multiple list with nothing selected posts nothing, and at most one option is
                // ever sent.
                var elegida = opciones.FirstOrDefault(o => o.Groups[1].Value.Contains("selected")) ?? (select.Value.Contains("multiple") ? null : opciones.FirstOrDefault());
                if (elegida != null)
                    campos.Add(new KeyValuePair<string, string>(WebUtility.HtmlDecode(select.Groups[1].Value), WebUtility.HtmlDecode(elegida.Groups[2].Value)));
            }
            return campos;
        }

        private Navegador Leer(HttpResponseMessage respuesta)
        {
            // After redirects RequestMessage is the last request, so Url is the page actually
            // shown.
            Url = respuesta.RequestMessage.RequestUri.ToString();
            // The body is decoded as UTF-8 whatever charset the response names, and it is stored
            // before the status check so the error message can quote its text.
            Html = Encoding.UTF8.GetString(respuesta.Content.ReadAsByteArrayAsync().Result);
            Assert(respuesta.IsSuccessStatusCode, (int)respuesta.StatusCode + " en " + Url + ": " + Texto);
            return this;
        }

        private static void Assert(bool condicion, string mensaje)
        {
            if (!condicion)
                throw new InvalidOperationException(mensaje);
        }
    }
}
