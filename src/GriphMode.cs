/*
 * Holds one plotted series: its color, a show flag, the timestamped samples that DrawImageTest1
 * maps to pixels, and a count that it divides the canvas width by. ReceiveData pairs an integer
 * value with a time that defaults to when it was created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ModbusRTU
{
    public class GriphMode
    {
        bool isShow = false;
        public bool IsShow { get => isShow; set => isShow = value; }

        System.Drawing.Color myColor = Color.Black;
        public Color MyColor { get => myColor; set => myColor = value; }

        /// <summary>
        /// Must be in ascending time order, because DrawImageTest1 scans it from the end and stops
        /// at the first sample before XMin.
        /// </summary>
        List<ReceiveData> myPoints = new List<ReceiveData>();
        public List<ReceiveData> MyPoints { get => myPoints; set => myPoints = value; }

        List<Point> myLastPoints = new List<Point>();
        public List<Point> MyLastPoints { get => myLastPoints; set => myLastPoints = value; }

        int showCount = 1;
        /// <summary>
        /// Starts at 1; DrawImageTest1 divides the width by it, so 0 throws there.
        /// </summary>
        public int ShowCount { get => showCount; set => showCount = value; }

        DateTime lastPointTime = DateTime.Now;
        public DateTime LastPointTime { get => lastPointTime; set => lastPointTime = value; }
    }
    public class ReceiveData

    {
        public int Data { get => data; set => data = value; }
        public DateTime DataTime { get => dataTime; set => dataTime = value; }

        int data = 0;
        DateTime dataTime = DateTime.Now;

    }
}
