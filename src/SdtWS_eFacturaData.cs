/*
 * Holds one XML document as a string in the element xmlData, the payload that
 * calldgiwebserviceconsulta sends as Datain and returns as Dataout.
 */
using GeneXus.Application;
using GeneXus.Utils;
using System.Xml.Serialization;
namespace GeneXus.Programs {
	public class SdtWS_eFacturaData : GxUserType
	{
		public SdtWS_eFacturaData( )
		{
		}

		public SdtWS_eFacturaData( IGxContext context )
		{
		}

		[XmlElement( ElementName = "xmlData" )]
		public string gxTpr_Xmldata { get; set; } = "";
	}

}
