/*
 * One list item of four values, Ruc, Denominacion, Fecha_inicio and Mail, each bound by
 * XmlSerializer to the element of the same name. Strings start empty and the date at
 * DateTime.MinValue, so an element missing from the XML leaves that default in place.
 */
using GeneXus.Application;
using GeneXus.Utils;
using System;
using System.Xml.Serialization;
namespace GeneXus.Programs {
	public class SdtWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem : GxUserType
	{
		public SdtWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem( )
		{
		}

		public SdtWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem( IGxContext context )
		{
		}

		[XmlElement( ElementName = "Ruc" )]
		public string gxTpr_Ruc { get; set; } = "";

		[XmlElement( ElementName = "Denominacion" )]
		public string gxTpr_Denominacion { get; set; } = "";

		[XmlElement( ElementName = "Fecha_inicio" )]
		public DateTime gxTpr_Fecha_inicio { get; set; }

		[XmlElement( ElementName = "Mail" )]
		public string gxTpr_Mail { get; set; } = "";
	}

}
