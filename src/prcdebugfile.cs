/*
 * Appends one line to the file Pgmname.log in the working directory, creating the file if absent;
 * the line holds the local time as yyyy-MM-dd HH:mm:ss, then the text.
 */
using GeneXus.Application;
using GeneXus.Procedure;
using System;
using System.IO;
namespace GeneXus.Programs {
	public class prcdebugfile : GXProcedure
	{
		public prcdebugfile( IGxContext context )
		{
			this.context = context;
		}

		public void execute( string aP0_Pgmname , string aP1_Texto )
		{
			File.AppendAllText( aP0_Pgmname + ".log", DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss " ) + aP1_Texto + Environment.NewLine );
		}

		public override void initialize( )
		{
		}
	}

}
