/*
 * Reads one value from the Parm table by its name. Each execute calls initialize, which binds a
 * one-element string array as the result buffer of cursor 0. When a row is found, running the
 * cursor with the name fills that buffer through prcgetparm__default.getResults. A missing name
 * gives status 101 and leaves the output as an empty string rather than raising an error.
 */
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Procedure;
using System;
using System.Data;
namespace GeneXus.Programs {
	public class prcgetparm : GXProcedure
	{
		public prcgetparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_ParmNombre , out string aP1_ParmValor )
		{
			aP1_ParmValor = "";
			initialize();
			/* Using cursor P00012 */
			pr_default.execute(0, new Object[] {aP0_ParmNombre});
			if ( pr_default.getStatus(0) != 101 )
			{
				aP1_ParmValor = P00012_A2ParmValor[0];
			}
			pr_default.close(0);
		}

		public override void initialize( )
		{
			P00012_A2ParmValor = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new prcgetparm__default(),
				new Object[][] {
				new Object[] {
				P00012_A2ParmValor
				}
				}
			);
		}

		private IDataStoreProvider pr_default ;
		private string[] P00012_A2ParmValor ;
	}

	public class prcgetparm__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			return new Cursor[] {
			new ForEachCursor(new CursorDef("P00012", "SELECT [ParmValor] FROM [Parm] WHERE [ParmNombre] = @AV8ParmNombre", GxErrorMask.GX_NOMASK, new Object[] {new Object[] {"@AV8ParmNombre",SqlDbType.VarChar,40,0}}))
			};
		}

		/// <summary>
		/// Copies the first result column, ParmValor, into slot 0 of the buffer array that
		/// initialize bound to cursor 0.
		/// </summary>
		public void getResults( int cursor , IFieldGetter rslt , Object[] buf )
		{
			((string[]) buf[0])[0] = rslt.getVarchar(1) ;
		}

		public void setParameters( int cursor , IFieldSetter stmt , Object[] parms )
		{
			stmt.SetParameter(1, (string)parms[0]);
		}

	}

}
