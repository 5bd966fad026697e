/*
 * Holds a single date-time, serialized as the element Filtro_eFacRUCEmisorAudFchHora; neither
 * constructor assigns it, so it stays DateTime.MinValue until set.
 */
using GeneXus.Application;
using GeneXus.Utils;
using System;
using System.Xml.Serialization;
namespace GeneXus.Programs {
	public class SdtWS_eFactura_ConsultasConsultaRUCEmisores : GxUserType
	{
		public SdtWS_eFactura_ConsultasConsultaRUCEmisores( )
		{
		}

		public SdtWS_eFactura_ConsultasConsultaRUCEmisores( IGxContext context )
		{
		}

		[XmlElement( ElementName = "Filtro_eFacRUCEmisorAudFchHora" )]
		public DateTime gxTpr_Filtro_efacrucemisoraudfchhora { get; set; }
	}

}
