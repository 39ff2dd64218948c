/*
 * Hosts DrawingVisual children in a private list instead of the Children collection, so WPF
 * renders and hit-tests only what AddVisual registered and RemoveVisual or RemoveVisuals
 * unregisters. The drawing methods build a fresh DrawingVisual and return it without adding it;
 * the caller passes it to AddVisual to show it. DrawImageTest and DrawImageTest1 paint into a GDI+
 * Bitmap the size of the canvas's current ActualWidth and ActualHeight, keep it in mybitmap, and
 * turn it into a WPF ImageSource through ChangeBitmapToImageSource. DrawImageTest1 maps a
 * GriphMode's timestamped samples onto that bitmap between the given time and value ranges.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Drawing;
using System;
using System.Drawing.Imaging;

namespace ModbusRTU
{
    /// <summary>
    /// Canvas不会像Viewbox那样对内容进行放样，如果布局改变，可能会导致内容无法显示在Canvas的可视范围内
    /// </summary>
    public class DrawingCanvas : Canvas
    {
        #region private fields

        //existing visual components 
        private List<Visual> visuals = new List<Visual>();

        /// <summary>
        /// Used only by DrawImageTest to pick the Y of each new point.
        /// </summary>
        Random rm = new Random();


        #endregion

        #region Public Fields
        /// <summary>
        /// 采样缓冲区的BMP对象
        /// </summary>
        public Bitmap mybitmap;
        #endregion

        #region override defaults
        /// <summary>
        /// WPF reads this count and then asks GetVisualChild for indices 0 to Count-1, so only
        /// visuals in this list are rendered; elements placed in Children are not reported here.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return visuals.Count;
            }
        }

        /// <summary>
        /// An index outside 0 to visuals.Count-1 throws from the List indexer.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }
        #endregion

        #region public methods
        //added since Visuals are framework-level elements 
        public void AddVisual(Visual visual)
        {
            // The list entry makes the visual reachable through GetVisualChild, and AddVisualChild
            // links it into the visual tree; a visual that already has another parent cannot be
            // added.
            visuals.Add(visual);

            this.AddVisualChild(visual);
            this.AddLogicalChild(visual);
        }

        //remove a specific visual
        public void RemoveVisual(Visual visual)
        {
            // List.Remove drops only the first matching entry and returns false when the visual is
            // not in the list.
            visuals.Remove(visual);
            this.RemoveVisualChild(visual);
            this.RemoveLogicalChild(visual);
        }

        //remove all visuals
        public void RemoveVisuals()
        {
            if (visuals.Count > 0)
            {
                foreach (Visual Tempvisual in visuals)
                {
                    // Each removal failure is swallowed so the loop goes on to the rest; the list
                    // is cleared after the loop because changing it inside foreach would throw.
                    try
                    {
                        this.RemoveVisualChild(Tempvisual);
                        this.RemoveLogicalChild(Tempvisual);

                    }
                    catch { }
                }
                visuals.Clear();
            }
        }

        //get visual component at a given point
        public DrawingVisual GetVisual(System.Windows.Point point)
        {
            // The point is in canvas coordinates; the as cast gives null when the topmost hit is a
            // Visual that is not a DrawingVisual.
            HitTestResult Tempresult = VisualTreeHelper.HitTest(this, point);
            return Tempresult.VisualHit as DrawingVisual;
        }

        //绘制波形图
        public Visual Polyline(PointCollection points, System.Windows.Media.Brush color, double thickness)
        {
            // Joins each point to the next with a straight segment, so 3 points give 2 segments
            // and fewer than 2 points give an empty visual.
            DrawingVisual TempdrawingVisual = new DrawingVisual();
            DrawingContext drawingContext = TempdrawingVisual.RenderOpen();

            System.Windows.Media.Pen pen = new System.Windows.Media.Pen(color, thickness);
            // A frozen pen cannot be changed afterwards, which lets WPF render it without tracking
            // changes.
            pen.Freeze();

            for (int i = 0; i < points.Count - 1; i++)
            {
                drawingContext.DrawLine(pen, points[i], points[i + 1]);
            }
            drawingContext.Close();

            return TempdrawingVisual;
        }

        //绘制波形图（调试程序）
        public Visual DrawImageTest(System.Drawing.Color color, float Xmax, float Ymax, System.Drawing.Point[] ptlist)
        {
            DrawingVisual TempdrawingVisual = new DrawingVisual();
            DrawingContext drawingContext = TempdrawingVisual.RenderOpen();
            // The previous bitmap is no longer shown (the image source holds a copy), so it is released.
            mybitmap?.Dispose();
            // Sized from the current layout; Bitmap throws for a zero width or height, so this
            // must run after the canvas has been measured and arranged.
            mybitmap = new Bitmap((int)this.ActualWidth, (int)this.ActualHeight);//绘制波形图Bitmap 
            Graphics g = Graphics.FromImage(mybitmap);
            g.Clear(System.Drawing.Color.White);
            Rectangle rect = new Rectangle(0, 0, (int)this.ActualWidth, (int)this.ActualHeight);
            using (SolidBrush brush = new SolidBrush(System.Drawing.Color.White))
            {
                g.FillRectangle(brush, rect);
            }
            System.Windows.Rect r = new Rect(0, 0, (int)this.ActualWidth, (int)this.ActualHeight);
            System.Drawing.Point pt;

            // Scrolls ptlist left in place, so the caller sees the shift: with ActualWidth 400
            // there are 80 slots, slot i takes slot i+1 moved 5 pixels left for i from 0 to 78,
            // and slot 79 gets the new point at X 400. ptlist needs at least ActualWidth/5
            // entries.
            for (int i = 0; i < (int)this.ActualWidth / 5 - 1; i++)
            {
                pt = ptlist[i + 1];
                ptlist[i] = new System.Drawing.Point(pt.X - 5, pt.Y);
            }

            System.Drawing.Point pt1 = new System.Drawing.Point();
            pt1.X = (int)this.ActualWidth;
            // Next(n) returns 0 to n-1, and 0 when n is 0; the modulo keeps the value below the
            // canvas height.
            pt1.Y = rm.Next(DateTime.Now.Millisecond) % (int)this.ActualHeight;
            ptlist[(int)this.ActualWidth / 5 - 1] = pt1;
            using (System.Drawing.Pen pen = new System.Drawing.Pen(color, 1))
            {
                g.DrawLines(pen, ptlist);
            }

            // The same shift and append runs three times per call, each drawn with a different
            // pen, so one call scrolls the trace by 15 pixels.
            for (int i = 0; i < (int)this.ActualWidth / 5 - 1; i++)
            {
                pt = ptlist[i + 1];
                ptlist[i] = new System.Drawing.Point(pt.X - 5, pt.Y);
            }
            System.Drawing.Point pt2 = new System.Drawing.Point();
            pt2.X = (int)this.ActualWidth;
            pt2.Y = rm.Next(DateTime.Now.Millisecond) % (int)this.ActualHeight;
            ptlist[(int)this.ActualWidth / 5 - 1] = pt2;
            using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Red, 1))
            {
                g.DrawLines(pen, ptlist);
            }

            for (int i = 0; i < (int)this.ActualWidth / 5 - 1; i++)
            {
                pt = ptlist[i + 1];
                ptlist[i] = new System.Drawing.Point(pt.X - 5, pt.Y);
            }
            System.Drawing.Point pt3 = new System.Drawing.Point();
            pt3.X = (int)this.ActualWidth;
            pt3.Y = rm.Next(DateTime.Now.Millisecond) % (int)this.ActualHeight;
            ptlist[(int)this.ActualWidth / 5 - 1] = pt3;
            using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1))
            {
                g.DrawLines(pen, ptlist);
            }
            g.Dispose();

            // The bitmap is shown through a converted copy stretched into r, which has the canvas
            // size.
            drawingContext.DrawImage(ChangeBitmapToImageSource(mybitmap), r);
            drawingContext.Close();

            return TempdrawingVisual;
        }

        /// <summary>
        /// 绘制BMP
        /// </summary>
        /// <param name="griph"></param>
        /// <param name="receiveData"></param>
        /// <param name="XMax"></param>
        /// <param name="XMin"></param>
        /// <param name="YMax"></param>
        /// <param name="YMin"></param>
        /// <returns></returns>
        public Visual DrawImageTest1(GriphMode griph, ReceiveData receiveData, DateTime XMax, DateTime XMin, int YMax, int YMin)
        {
            //绘制波形图
            DrawingVisual TempdrawingVisual = new DrawingVisual();
            // Builds one frame for a single series: a black background plus a polyline of those
            // samples of griph that fall at or after XMin.
            DrawingContext drawingContext = TempdrawingVisual.RenderOpen();
            // The previous bitmap is no longer shown (the image source holds a copy), so it is released.
            mybitmap?.Dispose();
            mybitmap = new Bitmap((int)this.ActualWidth, (int)this.ActualHeight);//绘制波形图Bitmap

            Graphics g = Graphics.FromImage(mybitmap);
            g.Clear(System.Drawing.Color.Black);
            Rectangle rect = new Rectangle(0, 0, (int)this.ActualWidth, (int)this.ActualHeight);
            using (SolidBrush brush = new SolidBrush(System.Drawing.Color.Black))
            {
                g.FillRectangle(brush, rect);
            }
            System.Windows.Rect r = new Rect(0, 0, (int)this.ActualWidth, (int)this.ActualHeight);


            int width = (int)this.ActualWidth;
            int perPointWidth = width / griph.ShowCount;
            // Computed from receiveData but not used by the drawing below.
            double heightPercent = (double)(YMax - receiveData.Data) / (YMax - YMin);
            int height = (int)(this.ActualHeight * heightPercent);

            List<System.Drawing.Point> pts = new List<System.Drawing.Point>();
            System.Drawing.Point ptNew;
            // A lone sample is plotted whatever its time; an empty MyPoints goes to the loop below
            // and yields no points.
            if (griph.MyPoints.Count == 1)
            {
                // x scales time linearly: with XMax - XMin of 10 s, a sample 4 s after XMin and
                // width 500, x is 0.4 * 500 = 200.
                int xData = (int)(((griph.MyPoints[0].DataTime - XMin).TotalSeconds / (XMax - XMin).TotalSeconds) * this.ActualWidth);
                // y is flipped so YMax sits at the top: with YMax 100, YMin 0, value 25 and height
                // 200, y is 0.75 * 200 = 150.
                int yData = (int)(((double)(YMax - griph.MyPoints[0].Data) / (YMax - YMin)) * this.ActualHeight);
                ptNew = new System.Drawing.Point(xData, yData);
                pts.Add(ptNew);
            }
            else
            {
                // Walks from the newest sample backwards and stops at the first one older than
                // XMin, which relies on MyPoints being in ascending time order; samples after XMax
                // get x beyond the width and fall outside the bitmap.
                for (int i = griph.MyPoints.Count; i > 0; i--)
                {
                    if (griph.MyPoints[i - 1].DataTime.CompareTo(XMin) < 0)
                    {
                        break;
                    }
                    int xData = (int)(((griph.MyPoints[i - 1].DataTime - XMin).TotalSeconds / (XMax - XMin).TotalSeconds) * this.ActualWidth);
                    int yData = (int)(((double)(YMax - griph.MyPoints[i - 1].Data) / (YMax - YMin)) * this.ActualHeight);
                    ptNew = new System.Drawing.Point(xData, yData);
                    pts.Add(ptNew);
                }
            }

            System.Drawing.Point[] points;
            // DrawLines needs at least two points. A lone point fills both slots and draws as a dot;
            // with no point inside XMin..XMax only the background is drawn.
            if (pts.Count == 1)
            {
                points = new System.Drawing.Point[2];
                points[0] = pts[0];
                points[1] = pts[0];
            }
            else
            {
                points = pts.ToArray();
            }
            // Skips drawing when no sample was in range, leaving only the background.
            if (points.Length > 1)
            {
                using (System.Drawing.Pen pen = new System.Drawing.Pen(griph.MyColor, 1))
                {
                    g.DrawLines(pen, points);
                }
            }
            g.Dispose();

            drawingContext.DrawImage(ChangeBitmapToImageSource(mybitmap), r);
            drawingContext.Close();

            return TempdrawingVisual;
        }



        /// <summary>
        /// 另外一种转换方式（可行）
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static System.Windows.Media.ImageSource ChangeBitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            // GetHbitmap creates a new GDI bitmap handle on each call that the caller owns;
            // IntPtr.Zero means no palette and Int32Rect.Empty takes the whole image.
            IntPtr ptr = bitmap.GetHbitmap();

            System.Windows.Media.ImageSource imgSource =
                System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ptr
                , IntPtr.Zero
                , System.Windows.Int32Rect.Empty
                , System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            // The BitmapSource holds its own copy, so the GDI handle is released here.
            DeleteObject(ptr);
            return imgSource;
        }

        /// <summary>
        /// GDI handles are not tracked by the garbage collector, so each one from GetHbitmap must
        /// be freed through this call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        #region Convert

        /// <summary>
        /// convert(Image->Bitmap)
        /// </summary>
        private Bitmap BitmapImageToBitmap(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {
            // Encodes the WPF image as BMP into memory and loads it with GDI+; the returned copy
            // does not depend on the stream, which a Bitmap read from a stream needs kept open, so
            // the stream can be disposed.
            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                System.Windows.Media.Imaging.BitmapEncoder enc = new System.Windows.Media.Imaging.BmpBitmapEncoder();
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);

                return new System.Drawing.Bitmap(bitmap);
            }
        }
        #endregion


        #endregion
    }
}
