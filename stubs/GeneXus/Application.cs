// Stand-in for the GeneXus runtime's application context: only the members that the program calls.
using GeneXus.Data;
using System;
using System.Collections.Generic;
using System.Linq;
namespace GeneXus.Application {
	public interface IGxContext
	{
		LocalUtil localUtil { get; }
		short Gx_err { get; set; }
		IGxDataStore GetDataStore( string name );
		void SetDefaultTheme( string theme );
		void SetSubmitInitialConfig( IGxContext caller );
		string GetMessage( string id, string language );
		void CommitDataStores( string name );
		void CloseConnections( );
	}

	public class GxContext : IGxContext
	{
		public Dictionary<string, GxDataStore> DataStores = new Dictionary<string, GxDataStore>();
		public LocalUtil localUtil { get; } = new LocalUtil();
		public short Gx_err { get; set; }
		public IGxDataStore GetDataStore( string name ) => DataStores[name];
		public void SetDefaultTheme( string theme ) { }
		public void SetSubmitInitialConfig( IGxContext caller )
		{
			foreach ( var ds in DataStores )
				ds.Value.connectionString = ((GxContext)caller).DataStores[ds.Key].connectionString;
		}
		/// <summary>
		/// Returns the id itself in this stub, whereas the GeneXus runtime returns the message text
		/// for that id in the given language.
		/// </summary>
		public string GetMessage( string id, string language ) => id;
		public void CommitDataStores( string name )
		{
			foreach ( var ds in DataStores.Values )
				ds.Commit();
		}
		public void CloseConnections( )
		{
			foreach ( var ds in DataStores.Values )
				ds.Close();
		}
	}

	public class LocalUtil
	{
		// A date format code picks the order of year, month and day.
		static readonly string[] Orders = { "MDY", "DMY", "YMD" };

		public DateTime YMDToD( int y, int m, int d ) => new DateTime( y, m, d );

		public DateTime CToD( string text, int format )
		{
			var parts = text.Split( '/', '-', '.' );
			int Part( char c ) => int.Parse( parts[Orders[format].IndexOf( c )] );
			try
			{
				return new DateTime( Part( 'Y' ), Part( 'M' ), Part( 'D' ) );
			}
			catch ( Exception )
			{
				return DateTime.MinValue;
			}
		}

		public string DToC( DateTime date, int format, string separator ) => string.Join( separator, Orders[format].Select( c => c == 'Y' ? date.Year.ToString( "0000" ) : (c == 'M' ? date.Month : date.Day).ToString( "00" ) ) );
	}
}
