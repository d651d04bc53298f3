using System.Collections.Generic;

namespace CoordinateTransformation
{
	/// <summary>
	/// The points that a run converted, in the order they were read; each holds X and Y.
	/// </summary>
	public class MultiPoint
	{
		private List<double[]> m_Points;

		public MultiPoint( int Capacity )
		{
			m_Points = new List<double[]>( Capacity );
		}

		public void Add( double X, double Y )
		{
			m_Points.Add( new double[] { X, Y } );
		}

		public int Count
		{
			get { return( m_Points.Count ); }
		}
	}
}
