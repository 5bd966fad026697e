// Stand-in for the GeneXus runtime's data layer: runs each cursor's SQL unchanged on SQLite,
// in one transaction per data store.
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier.ADO;
using Microsoft.Data.Sqlite;
using System;
using System.IO;
namespace GeneXus.Data {
	public interface IGxDataStore
	{
		GxDataStore SmartCacheProvider { get; }
	}

	public class GxDataStore : IGxDataStore
	{
		public string connectionString;
		SqliteConnection connection;
		SqliteTransaction transaction;
		// Nothing is cached, so there is nothing to invalidate.
		public GxDataStore SmartCacheProvider => this;
		public void SetUpdated( string table ) { }

		public SqliteCommand Command( string sql )
		{
			if ( connection == null )
			{
				connection = new SqliteConnection( connectionString );
				connection.Open();
				if ( new SqliteCommand( "SELECT count(*) FROM sqlite_master", connection ).ExecuteScalar() is 0L )
					new SqliteCommand( File.ReadAllText( AppContext.BaseDirectory + "schema.sql" ), connection ).ExecuteNonQuery();
			}
			transaction ??= connection.BeginTransaction();
			return new SqliteCommand( sql, connection, transaction );
		}

		public void Commit( )
		{
			transaction?.Commit();
			transaction = null;
		}

		public void Close( )
		{
			connection?.Dispose();
			connection = null;
			transaction = null;
		}
	}
}
namespace GeneXus.Data.NTier {
	public static class DataStoreUtil
	{
		public static void LoadDataStores( IGxContext context )
		{
			((GxContext)context).DataStores["Default"] = new GxDataStore { connectionString = Environment.GetEnvironmentVariable( "GX_CONNECTION" ) ?? "Data Source=Program.db" };
		}
	}

	public enum GxErrorMask { GX_NOMASK, GX_MASKLOOPLOCK }

	public class CursorDef
	{
		public string sql;
		public Object[] parms;
		public CursorDef( string name, string sql, GxErrorMask mask, Object[] parms )
		{
			this.sql = sql;
			this.parms = parms;
		}
	}

	public interface ICursor { }

	public interface IFieldSetter
	{
		void SetParameter( int index, object value );
	}

	public interface IFieldGetter
	{
		string getVarchar( int index );
	}

	public interface IDataStoreHelper
	{
		ICursor[] getCursors( );
		void getResults( int cursor, IFieldGetter rslt, Object[] buf );
		void setParameters( int cursor, IFieldSetter stmt, Object[] parms );
	}

	public class DataStoreHelperBase { }

	public interface IDataStoreProvider
	{
		void execute( int cursor, Object[] parms );
		void close( int cursor );
		int getStatus( int cursor );
	}

	public class DataStoreProvider : IDataStoreProvider
	{
		GxDataStore ds;
		IDataStoreHelper helper;
		ICursor[] cursors;
		Object[][] buffers;

		public DataStoreProvider( IGxContext context, IDataStoreHelper helper, Object[][] buffers )
		{
			ds = (GxDataStore)context.GetDataStore( "Default" );
			this.helper = helper;
			this.buffers = buffers;
			cursors = helper.getCursors();
		}

		public void execute( int cursor, Object[] parms )
		{
			var c = (Cursor)cursors[cursor];
			c.command = ds.Command( c.def.sql );
			helper.setParameters( cursor, c, parms );
			c.execute( helper, cursor, buffers[cursor] );
		}

		public void close( int cursor ) => ((Cursor)cursors[cursor]).command.Dispose();

		// 0 done, 1 duplicate key, 101 no row found.
		public int getStatus( int cursor ) => ((Cursor)cursors[cursor]).status;
	}
}
namespace GeneXus.Data.NTier.ADO {
	public abstract class Cursor : ICursor, IFieldSetter, IFieldGetter
	{
		public CursorDef def;
		public SqliteCommand command;
		protected SqliteDataReader reader;
		public int status;
		public Cursor( CursorDef def ) { this.def = def; }
		public abstract void execute( IDataStoreHelper helper, int cursor, Object[] buf );
		// Each value goes to the parameter that the cursor definition names at that position.
		public void SetParameter( int index, object value ) => command.Parameters.AddWithValue( (string)((Object[])def.parms[index - 1])[0], value );
		public string getVarchar( int index ) => reader.GetString( index - 1 );
	}

	public class UpdateCursor : Cursor
	{
		public UpdateCursor( CursorDef def ) : base( def ) { }
		public override void execute( IDataStoreHelper helper, int cursor, Object[] buf )
		{
			try
			{
				command.ExecuteNonQuery();
				status = 0;
			}
			catch ( SqliteException e ) when ( e.SqliteErrorCode == 19 )
			{
				// Status 1 here follows any SQLite constraint failure (error code 19), such as a
				// NOT NULL or unique violation, while the GeneXus runtime uses 1 for a duplicate
				// key.
				status = 1;
			}
		}
	}

	public class ForEachCursor : Cursor
	{
		public ForEachCursor( CursorDef def ) : base( def ) { }
		public override void execute( IDataStoreHelper helper, int cursor, Object[] buf )
		{
			using ( reader = command.ExecuteReader() )
			{
				// Only the first row is read in this stub; the GeneXus runtime keeps the cursor
				// open so readNext can fetch the following rows.
				status = reader.Read() ? 0 : 101;
				if ( status == 0 )
					helper.getResults( cursor, this, buf );
			}
		}
	}
}
