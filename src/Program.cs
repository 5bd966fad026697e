/*
 * Entry point: runs prcobtenerlistaemisores with the first argument parsed as a long.
 */
namespace GeneXus.Programs {
	public class Program
	{
		public static void Main( string[] args )
		{
			new prcobtenerlistaemisores().execute( long.Parse( args[0] ) );
		}
	}

}
