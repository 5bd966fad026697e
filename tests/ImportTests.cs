/*
 * Runs prcobtenerlistaemisores end to end against DgiWebService, which is started once on a
 * background thread at port 18089 and serves issuers.txt. Each test gets a fresh SQLite file named
 * by GX_CONNECTION, with URLWSDGICONSULTAS pointing at that service. Stored condenses the outcome
 * into one string: the stored issuer numbers and names, a space, then the FECHAIMPORTACIONEMISORES
 * parameter.
 */
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Programs;
using Microsoft.Data.Sqlite;
using System;
using System.IO;
using System.Threading;
using Xunit;

public class ImportTests
{
	static string Today = DateTime.Today.ToString( "yyyy'/'MM'/'dd" );
	GxContext context = new GxContext();

	static ImportTests( ) => new Thread( ( ) => DgiWebService.Main( new[] { "http://127.0.0.1:18089/", "issuers.txt" } ) ) { IsBackground = true }.Start();

	public ImportTests( )
	{
		// Must come before LoadDataStores, which reads GX_CONNECTION when it builds the Default
		// data store.
		Environment.SetEnvironmentVariable( "GX_CONNECTION", "Data Source=" + Path.GetTempFileName() );
		DataStoreUtil.LoadDataStores( context );
		new prcsetparm( context ).execute( "URLWSDGICONSULTAS", "http://127.0.0.1:18089/" );
		context.CommitDataStores( "" );
		Issuers( "A", "B", "2010-01-01" );
	}

	/// <summary>
	/// Issuer 0 last changed on 2000-12-31, so its absence from the first import's result shows
	/// that the filter date lies after that day.
	/// </summary>
	static void Issuers( string a, string b, string bChanged ) => File.WriteAllText( "issuers.txt", $"0;X;2000-01-01;x;2000-12-31\n1;{a};2005-01-01;a;2010-01-01\n2;{b};2005-01-01;b;{bChanged}" );

	static string Stored( )
	{
		using var db = new SqliteConnection( Environment.GetEnvironmentVariable( "GX_CONNECTION" ) );
		db.Open();
		// Concatenating the NULL of a missing date parameter gives NULL, which
		// ExecuteSubmitImportsInBackground polls for.
		return new SqliteCommand( "SELECT ifnull((SELECT group_concat(eFacRUTEmisorDocNro || eFacRUTEmisorDenominacion) FROM eFacRUTEmisorMailList), '') || ' ' || (SELECT ParmValor FROM Parm WHERE ParmNombre = 'FECHAIMPORTACIONEMISORES')", db ).ExecuteScalar() as string;
	}

	[Fact]
	public void FirstImportAsksSince2001( )
	{
		new prcobtenerlistaemisores().execute( 1 );
		Assert.Equal( "1A,2B " + Today, Stored() );
		Assert.Contains( "<Ruc>2</Ruc>", File.ReadAllText( "prcObtenerListaEmisores.log" ) );
	}

	[Fact]
	public void NextImportRefreshesOnlyIssuersChangedSince( )
	{
		new prcobtenerlistaemisores().execute( 1 );
		// Only B now carries today's change date; the expected 1A,2B2 shows that the second import
		// picked up only that issuer.
		Issuers( "A2", "B2", DateTime.Today.ToString( "yyyy-MM-dd" ) );
		new prcobtenerlistaemisores().execute( 1 );
		Assert.Equal( "1A,2B2 " + Today, Stored() );
	}

	[Fact]
	public void UnreachableServiceStoresNothing( )
	{
		new prcsetparm( context ).execute( "URLWSDGICONSULTAS", "http://127.0.0.1:1/" );
		new prcsetparm( context ).execute( "FECHAIMPORTACIONEMISORES", "2020/01/01" );
		context.CommitDataStores( "" );
		new prcobtenerlistaemisores().execute( 1 );
		Assert.Equal( " 2020/01/01", Stored() );
	}

	[Fact]
	public void ExecuteSubmitImportsInBackground( )
	{
		new prcobtenerlistaemisores( context ).executeSubmit( 1 );
		// Waits at most 50 × 100 ms, about 5 s, for the background run to store its date.
		for ( int i = 0; i < 50 && Stored() == null; i++ )
			Thread.Sleep( 100 );
		Assert.Equal( "1A,2B " + Today, Stored() );
	}
}
