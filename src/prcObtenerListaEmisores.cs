/*
 * Pulls the list of issuers from a web service and copies it into the eFacRUTEmisorMailList table.
 * It builds a request filtered by the stored FECHAIMPORTACIONEMISORES date and sends it through
 * calldgiwebserviceconsulta for the given company. It then walks the returned collection,
 * inserting each issuer and falling back to an update by RUC when the insert reports status 1. The
 * companion __default class holds the two SQL statements and binds their parameters in the order
 * that executePrivate passes them. All database work is committed together in cleanup, after the
 * loop ends.
 */
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Procedure;
using GeneXus.Utils;
using System;
using System.Data;
using System.Threading;
namespace GeneXus.Programs {
	public class prcobtenerlistaemisores : GXProcedure {
		/// <summary>
		/// Standalone entry point: it builds its own context and data stores, and IsMain makes
		/// cleanup close the connections.
		/// </summary>
		public prcobtenerlistaemisores( )
		{
			context = new GxContext(  );
			DataStoreUtil.LoadDataStores( context);
			dsDefault = context.GetDataStore("Default");
			IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		/// <summary>
		/// Nested call: it reuses the caller's context and leaves the connections open for the
		/// caller.
		/// </summary>
		public prcobtenerlistaemisores( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsDefault = context.GetDataStore("Default");
		}

		public void release( )
		{
		}

		/// <summary>
		/// Runs synchronously on this instance; initialize must run before executePrivate so the
		/// fields and cursors exist.
		/// </summary>
		public void execute( long aP0_EmpresaID )
		{
			this.AV20EmpresaID = aP0_EmpresaID;
			initialize();
			executePrivate();
		}

		/// <summary>
		/// Runs on a thread-pool thread, using a fresh instance that copies the submit settings
		/// from this context, so the caller does not wait for the import.
		/// </summary>
		public void executeSubmit( long aP0_EmpresaID )
		{
			prcobtenerlistaemisores objprcobtenerlistaemisores;
			objprcobtenerlistaemisores = new prcobtenerlistaemisores();
			objprcobtenerlistaemisores.AV20EmpresaID = aP0_EmpresaID;
			objprcobtenerlistaemisores.context.SetSubmitInitialConfig(context);
			objprcobtenerlistaemisores.initialize();
			ThreadPool.QueueUserWorkItem( executePrivateCatch,objprcobtenerlistaemisores);
		}

		/// <summary>
		/// Logs any failure to the event log before rethrowing it, since no caller is waiting on
		/// the pool thread.
		/// </summary>
		void executePrivateCatch( object stateInfo )
		{
			try
			{
				((prcobtenerlistaemisores)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				throw;
			}
		}

		void executePrivate( )
		{
			/* GeneXus formulas. */
			new prcgetparm(context ).execute(  "FECHAIMPORTACIONEMISORES", out  AV13FechaImportacionStr) ;
			// Format 2 is the same one prcsetparm writes with DToC further down, so the stored
			// date reads back consistently.
			AV14FechaImportacion = context.localUtil.CToD( AV13FechaImportacionStr, 2);
			// A missing or unparseable parameter gives MinValue, so the first import asks for
			// everything changed since 2001-01-01.
			if ( (DateTime.MinValue==AV14FechaImportacion) )
			{
				AV14FechaImportacion = context.localUtil.YMDToD( 2001, 1, 1);
			}
			// Dropping the time part makes the filter a whole day, the day of the last import.
			AV10WS_eFactura_ConsultasConsultaRUCEmisores.gxTpr_Filtro_efacrucemisoraudfchhora = DateTimeUtil.ResetTime( AV14FechaImportacion ) ;
			// The request is serialized under the ConsultaRUCEmisores element in the dgi.gub.uy
			// namespace and sent as raw XML text.
			AV15WS_EfacturaData.gxTpr_Xmldata = AV10WS_eFactura_ConsultasConsultaRUCEmisores.ToXml(false, true, "ConsultaRUCEmisores", "http://dgi.gub.uy");
			// The error flag and message come back here, but the loop below reads only the result
			// XML.
			new calldgiwebserviceconsulta(context ).execute(  AV20EmpresaID,  "LISTAEMISORES",  AV15WS_EfacturaData, out  AV12WS_EfacturaDataResult, out  AV17errormsg, out  AV16error) ;
			new prcdebugfile(context ).execute(  AV23Pgmname,  "el resultado es ") ;
			new prcdebugfile(context ).execute(  AV23Pgmname,  AV12WS_EfacturaDataResult.gxTpr_Xmldata) ;
			// An empty or item-less response leaves the collection empty, so the loop body never
			// runs.
			AV19ColWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.FromXml(AV12WS_EfacturaDataResult.gxTpr_Xmldata, "WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItemCollection");
			// GeneXus collections are 1-based, so the index runs from 1 to Count.
			AV24GXV1 = 1;
			while ( AV24GXV1 <= AV19ColWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.Count )
			{
				AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem = ((SdtWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem)AV19ColWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.Item(AV24GXV1));
				A264eFacRUTEmisorDocNro = AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.gxTpr_Ruc;
				A265eFacRUTEmisorDenominacion = AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.gxTpr_Denominacion;
				A266eFacRUTEmisorFchIni = DateTimeUtil.ResetTime( AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.gxTpr_Fecha_inicio);
				A267eFacRUTEmisorMail = AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.gxTpr_Mail;
				/* Using cursor P004G2 */
				pr_default.execute(0, new Object[] {A264eFacRUTEmisorDocNro, A265eFacRUTEmisorDenominacion, A266eFacRUTEmisorFchIni, A267eFacRUTEmisorMail});
				// Closing right away frees cursor 0 for the next item. SetUpdated marks cached
				// reads of the table as stale.
				pr_default.close(0);
				dsDefault.SmartCacheProvider.SetUpdated("eFacRUTEmisorMailList");
				// A status of 1 from the insert means the row is handled by the UPDATE keyed on
				// the RUC instead. The error message is set first, and the else branch clears it
				// for the next item.
				if ( (pr_default.getStatus(0) == 1) )
				{
					context.Gx_err = 1;
					Gx_emsg = context.GetMessage( "GXM_noupdate", "");
					/* Using cursor P004G3 */
					pr_default.execute(1, new Object[] {AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.gxTpr_Denominacion, AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.gxTpr_Fecha_inicio, AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.gxTpr_Mail, AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem.gxTpr_Ruc});
					pr_default.close(1);
					dsDefault.SmartCacheProvider.SetUpdated("eFacRUTEmisorMailList");
					dsDefault.SmartCacheProvider.SetUpdated("eFacRUTEmisorMailList");
				}
				else
				{
					context.Gx_err = 0;
					Gx_emsg = "";
				}
				// The parameter is rewritten to today's date for each item. With zero items it
				// keeps its old value, so the next run queries the same period again.
				new prcsetparm(context ).execute(  "FECHAIMPORTACIONEMISORES",  context.localUtil.DToC( Gx_date, 2, "/")) ;
				AV24GXV1 = AV24GXV1+1;
			}
			this.cleanup();
		}

		/// <summary>
		/// The commit covers every insert and update from the loop as one unit. exitApplication
		/// ends the procedure whether or not it was the main program.
		/// </summary>
		public void cleanup( )
		{
			context.CommitDataStores("prcObtenerListaEmisores");
			CloseOpenCursors();
			if ( IsMain )
			{
				context.CloseConnections();
			}
			exitApplication();
		}

		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Resets every working field and builds the data store provider. The DataStoreProvider
		/// gets one empty result buffer per cursor, because neither statement returns rows.
		/// </summary>
		public override void initialize( )
		{
			AV13FechaImportacionStr = "";
			AV14FechaImportacion = DateTime.MinValue;
			AV10WS_eFactura_ConsultasConsultaRUCEmisores = new SdtWS_eFactura_ConsultasConsultaRUCEmisores(context);
			AV15WS_EfacturaData = new SdtWS_eFacturaData(context);
			AV12WS_EfacturaDataResult = new SdtWS_eFacturaData(context);
			AV17errormsg = "";
			AV23Pgmname = "";
			AV19ColWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem = new GxObjectCollection( context, "RucEmisoresMail.RucEmisoresMailItem", "http://dgi.gub.uy", "SdtWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem", "GeneXus.Programs");
			AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem = new SdtWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem(context);
			A264eFacRUTEmisorDocNro = "";
			A265eFacRUTEmisorDenominacion = "";
			A266eFacRUTEmisorFchIni = DateTime.MinValue;
			A267eFacRUTEmisorMail = "";
			Gx_emsg = "";
			Gx_date = DateTime.MinValue;
			pr_default = new DataStoreProvider(context, new prcobtenerlistaemisores__default(),
				new Object[][] {
				new Object[] {
				}
				, new Object[] {
				}
				}
			);
			// Gx_date is fixed once per run, so every item in a run stamps the same import date.
			Gx_date = DateTimeUtil.Today( context);
			AV23Pgmname = "prcObtenerListaEmisores";
			Gx_date = DateTimeUtil.Today( context);
			AV23Pgmname = "prcObtenerListaEmisores";
			context.Gx_err = 0;
		}

		private int AV24GXV1 ;
		private int GX_INS44 ;
		private long AV20EmpresaID ;
		private string AV23Pgmname ;
		private string A264eFacRUTEmisorDocNro ;
		private string Gx_emsg ;
		private DateTime AV14FechaImportacion ;
		private DateTime A266eFacRUTEmisorFchIni ;
		private DateTime Gx_date ;
		private bool AV16error ;
		private string AV13FechaImportacionStr ;
		private string AV17errormsg ;
		private string A265eFacRUTEmisorDenominacion ;
		private string A267eFacRUTEmisorMail ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
		[ObjectCollection(ItemType=typeof( SdtWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem ))]
		private IGxCollection AV19ColWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem ;
		private SdtWS_eFactura_ConsultasConsultaRUCEmisores AV10WS_eFactura_ConsultasConsultaRUCEmisores ;
		private SdtWS_eFacturaData AV15WS_EfacturaData ;
		private SdtWS_eFacturaData AV12WS_EfacturaDataResult ;
		private SdtWS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem AV18WS_eFactura_ConsultasRucEmisoresMail_RucEmisoresMailItem ;
	}

	/// <summary>
	/// Supplies the two statements used by executePrivate: index 0 is the insert and index 1 is the
	/// update.
	/// </summary>
	public class prcobtenerlistaemisores__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
			new UpdateCursor(def[0])
			,new UpdateCursor(def[1])
			};
		}

		private static CursorDef[] def;
		private void cursorDefinitions( )
		{
			// def is static, so the definitions are built on the first call and shared by every
			// instance after that.
			if ( def == null )
			{
				Object[] prmP004G2;
				 prmP004G2 = new Object[] {
				new Object[] {"@eFacRUTEmisorDocNro",SqlDbType.Char,12,0} ,
				new Object[] {"@eFacRUTEmisorDenominacion",SqlDbType.VarChar,200,0} ,
				new Object[] {"@eFacRUTEmisorFchIni",SqlDbType.DateTime,8,0} ,
				new Object[] {"@eFacRUTEmisorMail",SqlDbType.VarChar,200,0}
				} ;
				Object[] prmP004G3;
				 prmP004G3 = new Object[] {
				new Object[] {"@eFacRUTEmisorDenominacion",SqlDbType.VarChar,200,0} ,
				new Object[] {"@eFacRUTEmisorFchIni",SqlDbType.DateTime,8,0} ,
				new Object[] {"@eFacRUTEmisorMail",SqlDbType.VarChar,200,0} ,
				new Object[] {"@AV18WS_e_1Ruc",SqlDbType.Char,8000,0}
				} ;
				// The update uses GX_MASKLOOPLOCK in addition to GX_NOMASK, and the insert does
				// not.
				def= new CursorDef[] {
					  new CursorDef("P004G2", "INSERT INTO [eFacRUTEmisorMailList] ([eFacRUTEmisorDocNro], [eFacRUTEmisorDenominacion], [eFacRUTEmisorFchIni], [eFacRUTEmisorMail]) VALUES (@eFacRUTEmisorDocNro, @eFacRUTEmisorDenominacion, @eFacRUTEmisorFchIni, @eFacRUTEmisorMail)", GxErrorMask.GX_NOMASK,prmP004G2)
					 ,new CursorDef("P004G3", "UPDATE [eFacRUTEmisorMailList] SET [eFacRUTEmisorDenominacion]=@eFacRUTEmisorDenominacion, [eFacRUTEmisorFchIni]=@eFacRUTEmisorFchIni, [eFacRUTEmisorMail]=@eFacRUTEmisorMail  WHERE [eFacRUTEmisorDocNro] = @AV18WS_e_1Ruc", GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK,prmP004G3)
				};
			}
		}

		public void getResults( int cursor ,
                              IFieldGetter rslt ,
                              Object[] buf )
		{
		}

		public void setParameters( int cursor ,
                                 IFieldSetter stmt ,
                                 Object[] parms )
		{
			// Positions must follow the placeholders in each SQL string. For the insert that is
			// number, name, start date, mail.
			switch ( cursor )
			{
				case 0 :
					stmt.SetParameter(1, (string)parms[0]);
					stmt.SetParameter(2, (string)parms[1]);
					stmt.SetParameter(3, (DateTime)parms[2]);
					stmt.SetParameter(4, (string)parms[3]);
					return;
				// For the update the RUC comes last, because it binds to the WHERE clause after
				// the three SET values.
				case 1 :
					stmt.SetParameter(1, (string)parms[0]);
					stmt.SetParameter(2, (DateTime)parms[1]);
					stmt.SetParameter(3, (string)parms[2]);
					stmt.SetParameter(4, (string)parms[3]);
					return;
			}
		}

	}

}
