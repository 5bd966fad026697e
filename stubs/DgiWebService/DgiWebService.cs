// Stand-in for the tax office's query web service: answers ConsultaRUCEmisores with the issuers of
// a file (tax number;name;start date;mail;date last changed) changed since the filter date.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
public class DgiWebService
{
	public static void Main( string[] args )
	{
		XNamespace dgi = "http://dgi.gub.uy", soap = "http://schemas.xmlsoap.org/soap/envelope/";
		var listener = new HttpListener();
		listener.Prefixes.Add( args[0] );
		listener.Start();
		while ( true )
		{
			var http = listener.GetContext();
			var filter = XElement.Parse( XElement.Load( http.Request.InputStream ).Descendants( dgi + "xmlData" ).First().Value );
			var since = (DateTime)filter.Element( dgi + "Filtro_eFacRUCEmisorAudFchHora" );
			var items = new XElement( dgi + "RucEmisoresMail",
				from line in File.ReadAllLines( args[1] )
				let field = line.Split( ';' )
				where DateTime.Parse( field[4] ) >= since
				select new XElement( dgi + "RucEmisoresMailItem", new[] { "Ruc", "Denominacion", "Fecha_inicio", "Mail" }.Select( ( name, i ) => new XElement( dgi + name, field[i] ) ) ) );
			using ( var answer = new StreamWriter( http.Response.OutputStream ) )
				answer.Write( new XElement( soap + "Envelope", new XElement( soap + "Body", new XElement( dgi + "ConsultaRUCEmisoresResponse", new XElement( dgi + "Dataout", new XElement( dgi + "xmlData", items.ToString() ) ) ) ) ) );
		}
	}
}
