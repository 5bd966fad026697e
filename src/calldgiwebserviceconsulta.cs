/*
 * Posts one query to a SOAP service and returns the payload of its reply. The URL is the Parm
 * value URLWSDGICONSULTAS, read through prcgetparm. The query name in Consulta becomes the element
 * that wraps the serialized Datain inside the envelope body. Failures inside the try block are
 * caught and reported through errormsg and error, leaving Dataout with an empty xmlData. Such
 * failures include an unreachable host, a non-success status, an unparsable reply or a reply
 * without xmlData.
 */
using GeneXus.Application;
using GeneXus.Procedure;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
namespace GeneXus.Programs {
	public class calldgiwebserviceconsulta : GXProcedure
	{
		public calldgiwebserviceconsulta( IGxContext context )
		{
			this.context = context;
		}

		public void execute( long aP0_EmpresaID , string aP1_Consulta , SdtWS_eFacturaData aP2_Datain , out SdtWS_eFacturaData aP3_Dataout , out string aP4_errormsg , out bool aP5_error )
		{
			aP3_Dataout = new SdtWS_eFacturaData(context);
			aP4_errormsg = "";
			aP5_error = false;
			new prcgetparm(context ).execute(  "URLWSDGICONSULTAS", out  AV8Url) ;
			// Posts Datain in a SOAP envelope; the answer's xmlData becomes Dataout.
			try
			{
				var body = "<Envelope xmlns=\"http://schemas.xmlsoap.org/soap/envelope/\"><Body><" + aP1_Consulta + " xmlns=\"http://dgi.gub.uy\">" + aP2_Datain.ToXml(false, true, "Datain", "http://dgi.gub.uy") + "</" + aP1_Consulta + "></Body></Envelope>";
				var answer = new HttpClient().PostAsync( AV8Url, new StringContent( body, Encoding.UTF8, "text/xml" ) ).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
				// Takes the first xmlData element at any depth, matched by local name whatever its
				// namespace.
				aP3_Dataout.gxTpr_Xmldata = XElement.Parse( answer ).Descendants().First( e => e.Name.LocalName == "xmlData" ).Value;
			}
			catch ( Exception e )
			{
				aP4_errormsg = e.Message;
				aP5_error = true;
			}
		}

		public override void initialize( )
		{
		}

		private string AV8Url ;
	}

}
