using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace HeatMap_Calc
{
    /// <summary>
    /// Draws recorded gaze points as images: a heat map, the gaze path and the points.
    /// </summary>
    public class Calc_Class
    {
        // pos holds datacount points (x, y) in pixels with y from the bottom; each image is
        // resolution[0] by resolution[1]. Each flag set writes one PNG named after name into
        // folder, .\YOUR_RECORD\ when folder is empty.
        public void Calc(int[,] pos, int[] resolution, int datacount, int spread, bool heatmap, bool line, bool plot, string name, string folder)
        {
            if (folder == "") folder = @".\YOUR_RECORD\";
            Directory.CreateDirectory(folder);
            int width = resolution[0];
            int height = resolution[1];
            // Image rows run top-down, so y from the bottom becomes row height - 1 - y.
            Point[] points = new Point[datacount];
            for (int i = 0; i < datacount; i++)
            {
                points[i] = new Point(pos[i, 0], height - 1 - pos[i, 1]);
            }
            if (heatmap) Save(HeatMap(points, width, height, spread), folder + name + "_HM.png");
            if (line) Save(Draw(points, width, height, true), folder + name + "_Line.png");
            if (plot) Save(Draw(points, width, height, false), folder + name + "_Plot.png");
        }

        // Each point adds a cone that falls from 1 at its pixel to 0 at spread pixels away; the
        // sums are scaled by the highest and coloured from blue (low) to red (high), with alpha 0
        // where no point reaches.
        Bitmap HeatMap(Point[] points, int width, int height, int spread)
        {
            float[] sum = new float[width * height];
            float max = 0;
            foreach (Point p in points)
            {
                for (int y = Math.Max(0, p.Y - spread); y <= Math.Min(height - 1, p.Y + spread); y++)
                {
                    for (int x = Math.Max(0, p.X - spread); x <= Math.Min(width - 1, p.X + spread); x++)
                    {
                        float d = (float)Math.Sqrt((x - p.X) * (x - p.X) + (y - p.Y) * (y - p.Y));
                        if (d >= spread) continue;
                        sum[y * width + x] += 1 - d / spread;
                        max = Math.Max(max, sum[y * width + x]);
                    }
                }
            }
            int[] argb = new int[width * height];
            for (int i = 0; i < argb.Length; i++)
            {
                if (sum[i] == 0) continue;
                float t = sum[i] / max;
                int r = Level(4 * t - 2);
                int g = Level(Math.Min(4 * t, 4 - 4 * t));
                int b = Level(2 - 4 * t);
                int a = Level(2 * t);
                argb[i] = a << 24 | r << 16 | g << 8 | b;
            }
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bmp.PixelFormat);
            Marshal.Copy(argb, 0, data.Scan0, argb.Length);
            bmp.UnlockBits(data);
            return bmp;
        }

        // The points on a transparent image, each joined to the next by a line, or each as a dot.
        Bitmap Draw(Point[] points, int width, int height, bool join)
        {
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(Color.Red, 2))
            {
                g.Clear(Color.Transparent);
                for (int i = 0; i < points.Length; i++)
                {
                    if (!join) g.FillEllipse(Brushes.Blue, points[i].X - 3, points[i].Y - 3, 7, 7);
                    else if (i > 0) g.DrawLine(pen, points[i - 1], points[i]);
                }
            }
            return bmp;
        }

        // A colour level from 0 to 255 for a value from 0 to 1, clamped.
        static int Level(float v)
        {
            return (int)(255 * Math.Max(0, Math.Min(1, v)));
        }

        // Saved through a managed stream, which MONO_IOMAP maps; libgdiplus takes a path as it is.
        static void Save(Bitmap bmp, string path)
        {
            using (Stream stream = File.Create(path))
            {
                bmp.Save(stream, ImageFormat.Png);
            }
            bmp.Dispose();
        }
    }
}
