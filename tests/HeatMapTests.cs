/*
 * Checks pointer recording and heat maps. One test clears the easy stage in the Player and reads
 * the CSV and PNG files it leaves in YOUR_RECORD. The other calls Calc on four points in a 200x100
 * image and inspects pixels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class HeatMapTests
    {
        [Fact]
        public void AClearedStageRecordsThePointerAndShowsItsHeatMaps()
        {
            var run = new PlayerRun();
            var cell = StageTests.Mouse(10.7, -5.8).Split(' ');
            var output = run.Run(StageTests.ClearEasy("seconds 1", "show"));
            var date = Path.GetFileNameWithoutExtension(run.Files("YOUR_RECORD", "*.csv").Single());
            var rows = File.ReadAllLines(run.PathOf("YOUR_RECORD/" + date + ".csv"));
            // The header holds the screen size, a count and 30, and the rows that follow start
            // with times 0.020 apart.
            Assert.True(Regex.IsMatch(rows[0], @"^1280,720,\d+,30$"), rows[0]);
            Assert.StartsWith("0.020,", rows[1]);
            Assert.StartsWith("0.040,", rows[2]);
            Assert.Contains(rows, r => r.EndsWith("," + cell[1] + "," + cell[2]));
            Assert.Equal(new[] { "_HM", "_Line", "_Plot", "_SS_HM" }.Select(f => date + f + ".png"), run.Files("YOUR_RECORD", date + "_*.png"));
            Assert.Contains("image HeatMapCanvas: sprite ", output);
            Assert.Contains("image LineCanvas: sprite ", output);
            // The cell is mouse 425 284, and the pointer's y grows upward, so its bitmap row is
            // 719 - 284 = 435.
            int x = int.Parse(cell[1]), y = 719 - int.Parse(cell[2]);
            using (var shot = new Bitmap(run.PathOf("YOUR_RECORD/" + date + ".png")))
            using (var heat = new Bitmap(run.PathOf("YOUR_RECORD/" + date + "_HM.png")))
            using (var both = new Bitmap(run.PathOf("YOUR_RECORD/" + date + "_SS_HM.png")))
            {
                Assert.Equal(new Size(1280, 720), both.Size);
                Assert.NotEqual(0, heat.GetPixel(x, y).A);
                Assert.NotEqual(shot.GetPixel(x, y), both.GetPixel(x, y));
                // Away from the pointer, the overlay leaves the screenshot's pixel unchanged.
                Assert.Equal(shot.GetPixel(5, 5), both.GetPixel(5, 5));
            }
        }

        [Fact]
        public void TheHeatMapIsHotWherePointsCrowdAndTheLineJoinsThem()
        {
            var dir = Path.Combine(Path.GetTempPath(), "heatmap-" + Guid.NewGuid().ToString("N")) + "/";
            var points = new[,] { { 50, 20 }, { 50, 20 }, { 50, 20 }, { 150, 80 } };
            new HeatMap_Calc.Calc_Class().Calc(points, new[] { 200, 100 }, 4, 10, true, true, true, "t", dir);
            using (var heat = new Bitmap(dir + "t_HM.png"))
            using (var line = new Bitmap(dir + "t_Line.png"))
            using (var plot = new Bitmap(dir + "t_Plot.png"))
            {
                // Bitmap rows run top-down, so point (50, 20) on a 100-high image is row 79; its
                // three repeats make it fully red, while row 20 itself stays transparent.
                Assert.Equal(Color.FromArgb(255, 255, 0, 0), heat.GetPixel(50, 79));
                var lone = heat.GetPixel(150, 19);
                Assert.True(lone.A > 0 && lone.B > lone.R, "a lone point is cool: " + lone);
                Assert.Equal(0, heat.GetPixel(50, 20).A);
                // The line joins (50, 20) to (150, 80), passing (100, 50) at row 49, while the
                // plot marks only the points.
                Assert.NotEqual(0, line.GetPixel(100, 49).A);
                Assert.Equal(0, line.GetPixel(100, 79).A);
                Assert.NotEqual(0, plot.GetPixel(150, 19).A);
                Assert.Equal(0, plot.GetPixel(100, 49).A);
            }
            Directory.Delete(dir, true);
        }
    }
}
