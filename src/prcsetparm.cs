/*
 * Writes a named value into Parm, inserting it or, when the name already exists, updating it.
 * execute runs the INSERT cursor first. Only a status of 1 (duplicate key) triggers the UPDATE
 * cursor, with the parameters swapped to match its placeholder order. This class issues no commit,
 * so callers commit the data stores themselves, as the tests do after each setup call.
 */
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Procedure;
using System;
using System.Data;
namespace GeneXus.Programs {
	public class prcsetparm : GXProcedure
	{
		public prcsetparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_ParmNombre , string aP1_ParmValor )
		{
			initialize();
			/* Using cursor P00022 */
			pr_default.execute(0, new Object[] {aP0_ParmNombre, aP1_ParmValor});
			pr_default.close(0);
			// Any other status, success or a different error, ends the call without an update.
			if ( (pr_default.getStatus(0) == 1) )
			{
				/* Using cursor P00023 */
				pr_default.execute(1, new Object[] {aP1_ParmValor, aP0_ParmNombre});
				pr_default.close(1);
			}
		}

		public override void initialize( )
		{
			pr_default = new DataStoreProvider(context, new prcsetparm__default(),
				new Object[][] {
				new Object[] {
				}
				, new Object[] {
				}
				}
			);
		}

		private IDataStoreProvider pr_default ;
	}

	public class prcsetparm__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			return new Cursor[] {
			new UpdateCursor(new CursorDef("P00022", "INSERT INTO [Parm] ([ParmNombre], [ParmValor]) VALUES (@ParmNombre, @ParmValor)", GxErrorMask.GX_NOMASK, new Object[] {new Object[] {"@ParmNombre",SqlDbType.VarChar,40,0}, new Object[] {"@ParmValor",SqlDbType.VarChar,200,0}}))
			,new UpdateCursor(new CursorDef("P00023", "UPDATE [Parm] SET [ParmValor]=@ParmValor WHERE [ParmNombre] = @ParmNombre", GxErrorMask.GX_NOMASK, new Object[] {new Object[] {"@ParmValor",SqlDbType.VarChar,200,0}, new Object[] {"@ParmNombre",SqlDbType.VarChar,40,0}}))
			};
		}

		public void getResults( int cursor , IFieldGetter rslt , Object[] buf )
		{
		}

		public void setParameters( int cursor , IFieldSetter stmt , Object[] parms )
		{
			stmt.SetParameter(1, (string)parms[0]);
			stmt.SetParameter(2, (string)parms[1]);
		}

	}

}
