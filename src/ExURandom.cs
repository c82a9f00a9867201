/*
 * The game's one random number generator, with points and Gaussian draws.
 */
using System;
using System.Drawing;

public class ExURandom : Random
{
	public static ExURandom rand = new ExURandom();

	/// <summary>
	/// X is drawn from 0 to maxX-1 and Y from 0 to maxY-1.
	/// </summary>
	public Point NextPoint(int maxX, int maxY)
	{
		return new Point(Next(maxX), Next(maxY));
	}

	/// <summary>
	/// A normal draw by the Box-Muller method.
	/// </summary>
	public double NextGaussDouble(double mean, double sigma)
	{
		double u1 = 1.0 - NextDouble();
		double u2 = NextDouble();
		return mean + sigma * Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);
	}

	/// <summary>
	/// A normal draw rounded to the nearest whole number.
	/// </summary>
	public int NextGaussInt(int mean, int sigma)
	{
		return (int)Math.Round(NextGaussDouble(mean, sigma));
	}
}
