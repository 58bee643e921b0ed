/*
 * Computes the straight-line distance between two WPF points, in whatever units the points
 * themselves use.
 */
using System;
using System.Windows;

namespace VideoWallDesigner
{
    public static class DistanceCalculation
    {
        /// <summary>
        /// Euclidean distance between two points.
        /// </summary>
        public static double GetDistanceFrom2Points(Point p1, Point p2)
        {
            // Subtraction order does not matter, since squaring drops the sign: for (0,0) and
            // (3,4), dx is -3, dy is -4 and the result is 5.
            double dx = p1.X - p2.X;
            double dy = p1.Y - p2.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
