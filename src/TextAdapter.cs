using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace CoordinateTransformation
{
	/// <summary>
	/// Runs a coordinate transformation on a text file of points, with the two coordinate systems
	/// read from an XML configuration file.
	/// </summary>
	public class TextAdapter
	{
		private static readonly char[] m_Separators = { ' ', '\t', ',' };

		/// <summary>
		/// Converts every point of InputFileName and writes the results to OutputFileName.
		/// "forward" goes from the global coordinate system to the local one, "inverse" from local
		/// to global. On success Msg holds the output text and Messages an HTML report of the
		/// configuration; on failure Msg holds the error text.
		/// </summary>
		public static bool RunWithTextSource(
			out string Msg,
			out MultiPoint pts,
			out int NumPoints,
			out string Messages,
			string Direction,
			string ConfigurationFileName,
			string InputFileName,
			string OutputFileName )
		{
			Msg = "";
			pts = new MultiPoint( 1024 );
			NumPoints = 0;
			Messages = "";
			bool ok = true;

			try
			{
				if( Direction != "forward" && Direction != "inverse" )
				{
					Msg = "Unknown direction [" + Direction + "]: it must be 'forward' or 'inverse'";
					return( false );
				}

				XmlDocument xmldocument = new XmlDocument();
				xmldocument.XmlResolver = null;
				xmldocument.Load( ConfigurationFileName );

				CoordinateSystemFactory csf = new CoordinateSystemFactory();
				CoordinateSystem Global = csf.CreateFromWkt( GetElementText( xmldocument, "GlobalCoordinateSystem", ConfigurationFileName ) );
				CoordinateSystem Local = csf.CreateFromWkt( GetElementText( xmldocument, "LocalCoordinateSystem", ConfigurationFileName ) );
				CoordinateSystem Source = Direction == "forward" ? Global : Local;
				CoordinateSystem Target = Direction == "forward" ? Local : Global;
				ICoordinateTransformation ct = new CoordinateTransformationFactory().CreateFromCoordinateSystems( Source, Target );

				string[] Lines = File.ReadAllLines( InputFileName );
				StringBuilder Output = new StringBuilder();
				for( int i = 0; i < Lines.Length; i++ )
				{
					string[] Fields = Lines[i].Split( m_Separators, StringSplitOptions.RemoveEmptyEntries );
					if( Fields.Length == 0 )
						continue;

					double X = 0;
					double Y = 0;
					if( Fields.Length != 2
						|| !double.TryParse( Fields[0], NumberStyles.Float, CultureInfo.InvariantCulture, out X )
						|| !double.TryParse( Fields[1], NumberStyles.Float, CultureInfo.InvariantCulture, out Y ) )
					{
						Msg = "Line " + ( i + 1 ) + " of [" + InputFileName + "] does not hold two numbers: [" + Lines[i] + "]";
						return( false );
					}

					double[] xy = ct.MathTransform.Transform( new double[] { X, Y } );
					pts.Add( xy[0], xy[1] );
					Output.Append( xy[0].ToString( "R", CultureInfo.InvariantCulture ) + " " + xy[1].ToString( "R", CultureInfo.InvariantCulture ) + "\n" );
				}
				NumPoints = pts.Count;
				File.WriteAllText( OutputFileName, Output.ToString() );

				Messages = "<html><head><title>Configuration report</title></head><body>\n"
					+ "<h1>Configuration report: " + Direction + "</h1>\n"
					+ "<p>Configuration file: " + WebUtility.HtmlEncode( ConfigurationFileName ) + "</p>\n"
					+ "<h2>Source coordinate system: " + WebUtility.HtmlEncode( Source.Name ) + "</h2>\n"
					+ "<pre>" + WebUtility.HtmlEncode( Source.WKT ) + "</pre>\n"
					+ "<h2>Target coordinate system: " + WebUtility.HtmlEncode( Target.Name ) + "</h2>\n"
					+ "<pre>" + WebUtility.HtmlEncode( Target.WKT ) + "</pre>\n"
					+ "<p>Input file: " + WebUtility.HtmlEncode( InputFileName ) + "</p>\n"
					+ "<p>Output file: " + WebUtility.HtmlEncode( OutputFileName ) + "</p>\n"
					+ "<p>Number of points: " + NumPoints + "</p>\n"
					+ "</body></html>\n";
				Msg = Output.ToString();
			}
			catch( Exception except )
			{
				Msg = except.ToString();
				ok = false;
			}
			return( ok );
		}

		/// <summary>
		/// The text of the named child of the configuration's root element.
		/// </summary>
		private static string GetElementText( XmlDocument Config, string ElementName, string ConfigurationFileName )
		{
			XmlNode node = Config.SelectSingleNode( "/CoordinateTransformation/" + ElementName );
			if( node == null )
				throw new ApplicationException( "The configuration file [" + ConfigurationFileName + "] has no element " + ElementName );
			return( node.InnerText.Trim() );
		}
	}
}
