// Stand-in for the GeneXus runtime's utilities: logging, dates, SDT XML and collections.
using GeneXus.Application;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
namespace GeneXus.Utils {
	public static class GXUtil
	{
		public static void SaveToEventLog( string source, Exception e ) => Console.Error.WriteLine( source + ": " + e );
	}

	public static class DateTimeUtil
	{
		public static DateTime ResetTime( DateTime date ) => date.Date;
		public static DateTime Today( IGxContext context ) => DateTime.Today;
	}

	public class GxUserType
	{
		public static XmlSerializer Serializer( Type type, string name, string ns ) => new XmlSerializer( type, null, null, new XmlRootAttribute( name ) { Namespace = ns }, ns );

		public string ToXml( bool header, bool state, string name, string ns )
		{
			var xml = new StringBuilder();
			using ( var w = XmlWriter.Create( xml, new XmlWriterSettings { OmitXmlDeclaration = !header } ) )
				Serializer( GetType(), name, ns ).Serialize( w, this );
			return xml.ToString();
		}
	}

	public interface IGxCollection
	{
		int Count { get; }
		object Item( int index );
		bool FromXml( string xml, string name );
	}

	public class GxObjectCollection : List<object>, IGxCollection
	{
		Type type;
		public GxObjectCollection( IGxContext context, string xmlName, string ns, string typeName, string assemblyNamespace )
		{
			type = Type.GetType( assemblyNamespace + "." + typeName );
		}

		public object Item( int index ) => this[index - 1];

		public bool FromXml( string xml, string name )
		{
			Clear();
			try
			{
				foreach ( var e in XElement.Parse( xml ).Elements() )
					Add( GxUserType.Serializer( type, e.Name.LocalName, e.Name.NamespaceName ).Deserialize( e.CreateReader() ) );
				return true;
			}
			catch ( Exception )
			{
				Clear();
				return false;
			}
		}
	}

	public class ObjectCollectionAttribute : Attribute
	{
		public Type ItemType;
	}
}
