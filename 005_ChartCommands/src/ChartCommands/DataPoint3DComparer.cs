/*
 * Orders 3D data points for drawing by comparing x first and, on equal x, y, then flips or forces
 * the result according to the eye position or, without one, the quadrant of the area's last angle.
 * The constructor fixes the eye position once, so each instance suits one area and view. Compare
 * casts both arguments to DataPoint3D, and the selection flag negates every result.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Dundas.Charting.WebControl;

namespace ChartCommands {
    /// <summary>
    /// Represents the DataPoint3DComparer, a Comparer class that evaluates Z ordering of 3D data points.
    /// </summary>
    internal class DataPoint3DComparer: IComparer {
        private ChartArea m_Area = null;

        // Eye position in some chart area coordinates.
        private Point3D m_Eye = new Point3D(float.NaN, float.NaN, float.NaN);

        // Only selected points
        private bool m_SelectedOnly = false;

        public DataPoint3DComparer(ChartArea area, bool selection, COPCoordinates coord) {
            m_Area = area;
            m_SelectedOnly = selection;
            if (area.IsEyePositionRequired(ref coord)) {
                // X and Y are swapped after retrieval, so Compare tests m_Eye.Y against the y–l
                // span and m_Eye.X against column centres.
                m_Eye = ((ChartArea3D)area).GetEyePosition(coord);
                float t = m_Eye.X;
                m_Eye.X = m_Eye.Y;
                m_Eye.Y = t;
            }
        }

        /// <summary>
        /// Overridden IComparer.Compare function.
        /// </summary>
        /// <param name="o1">First data point</param>
        /// <param name="o2">Second data point</param>
        /// <returns>Comparison result</returns>
        public int Compare(object o1, object o2) {
            int result = 0;
            DataPoint3D p1 = (DataPoint3D)o1;
            DataPoint3D p2 = (DataPoint3D)o2;

            if (p1.x < p2.x) {
                result = -1;
            }
            else if (p1.x > p2.x) {
                result = 1;
            }
            else {
                // On equal x the larger y comes first: p1.y 3 and p2.y 5 gives 1.
                if (p1.y < p2.y) {
                    result = 1;
                }
                else if (p1.y > p2.y) {
                    result = -1;
                }

                if (!float.IsNaN(m_Eye.Y)) {
                    // Each point spans from the smaller to the larger of y and l; these bounds
                    // against eye Y either flip the tie order or force p1 after p2.
                    double p1Min = Math.Min(p1.y, p1.l);
                    double p1Max = Math.Max(p1.y, p1.l);
                    double p2Min = Math.Min(p2.y, p2.l);
                    double p2Max = Math.Max(p2.y, p2.l);

                    if (((ChartArea3D)m_Area).IsLastAngleQuadrantPositiveY()) {
                        if (p1Min <= m_Eye.Y && p2Min <= m_Eye.Y) {
                            result *= -1;
                        }
                        else if (p1Min <= m_Eye.Y) {
                            result = 1;
                        }
                    }
                    else if (p1Max >= m_Eye.Y && p2Max >= m_Eye.Y) {
                        result *= +1;
                    }
                    else if (p1Max >= m_Eye.Y) {
                        result = 1;
                    }
                    else {
                        result *= -1;
                    }
                }
                else if (!((ChartArea3D)m_Area).IsLastAngleQuadrantPositiveX()) {
                    result *= -1;
                }
            }

            // Only different x columns are adjusted here: x 1 and 2, w 1, eye X 0.5 give centres
            // 1.5 and 2.5, both at or past the eye, so -1 becomes 1.
            if (p1.x != p2.x) {
                if (!float.IsNaN(m_Eye.X)) {
                    if (p1.x + p1.w / 2d >= m_Eye.X && p2.x + p2.w / 2d >= m_Eye.X) {
                        result *= -1;
                    }
                }
                else if (((ChartArea3D)m_Area).IsLastAngleQuadrantPositiveY()) {
                    result *= -1;
                }
            }

            // In order not to change sorting of non-selected points we can simply inverse
            // the comparison result when only selected points are sorted.
            return (m_SelectedOnly ? -result : result);
        }
    }
}
